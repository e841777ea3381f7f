// Stand-in for the Unity engine's AudioClip and AudioSource (not the real engine): no sound; a source plays for its clip's length in game time.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }

		public float length
		{
			get { return (float)samples / frequency; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.mv_name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public int priority = 128;
		[NonSerialized] bool mv_playing;
		[NonSerialized] float mv_playStartTime;
		[NonSerialized] float mv_oneShotsEndTime = -1f;

		// From Play until the clip's length has passed, or while a one-shot lasts.
		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled)
				{
					return false;
				}
				bool clipPlaying = mv_playing && (clip != null) && (Time.time < mv_playStartTime + clip.length);
				return clipPlaying || (Time.time < mv_oneShotsEndTime);
			}
		}

		public void Play()
		{
			mv_playing = true;
			mv_playStartTime = Time.time;
		}

		// Leaves clip alone; plays alongside whatever else plays.
		public void PlayOneShot(AudioClip oneShotClip, float volumeScale = 1f)
		{
			mv_oneShotsEndTime = Math.Max(mv_oneShotsEndTime, Time.time + oneShotClip.length);
		}

		public void Stop()
		{
			mv_playing = false;
			mv_oneShotsEndTime = -1f;
		}
	}
}
