using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The alarm state and the PA speakers: PA lines play on the AudioSource of this object.
/// </summary>
public class AlarmSystem : MonoBehaviour
{
	public int m_recentlyPlayedLinesToRemember = 20;	// at most the length of SavedSettings.mv_lineRecentlyPlayed

	[HideInInspector]
	public bool mv_alarmOn = false;
	[HideInInspector]
	public bool mv_deadBodyFound = false;
	/// <summary>
	/// Names of the PA lines played with repeat avoidance, oldest first. Lines in it are skipped by
	/// players that avoid repeats. Kept in SavedSettings.mv_lineRecentlyPlayed across games.
	/// </summary>
	[HideInInspector]
	public List<string> mv_lineRecentlyPlayedList = new List<string>();

	private AudioSource m_PAAudioSource;
	private SavedSettings m_savedSettings;
	private HUDManager m_hudManager;
	private bool mv_PADialogPaused = false;
	private bool mv_PAPlayingMusic = false;

	void Awake()
	{
		m_PAAudioSource = GetComponent<AudioSource>();
		m_hudManager = HUDManager.GetHudManager();
	}

	// SavedSettings calls in here while it loads, which can be before this component's Awake.
	SavedSettings GetSavedSettings()
	{
		if (m_savedSettings == null)
		{
			m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
		}
		return m_savedSettings;
	}

	public bool AlarmOn()
	{
		return mv_alarmOn;
	}

	/// <summary>
	/// Plays a clip on the PA, cutting the one playing. With subtitles on, a spoken line shows on
	/// the HUD, its tags in brackets before its name.
	/// </summary>
	public void PlayPAVoice(AudioClip clip, string[] tags = null, bool isMusic = false, bool avoidRepeatingLines = false)
	{
		SavedSettings savedSettings = GetSavedSettings();
		m_PAAudioSource.clip = clip;
		m_PAAudioSource.volume = savedSettings.m_paVolume * savedSettings.m_masterVolume;
		m_PAAudioSource.Play();
		mv_PAPlayingMusic = isMusic;

		if (avoidRepeatingLines)
		{
			AddRecentlyPlayedLine(clip.name);
		}

		if (savedSettings.m_subtitlesOn && !isMusic)
		{
			string subtitle = clip.name;
			if (tags != null && tags.Length > 0)
			{
				subtitle = "[" + string.Join(", ", tags) + "] " + subtitle;
			}
			m_hudManager.DisplayScriptText(subtitle, clip.length, false);
		}
	}

	void AddRecentlyPlayedLine(string lineName)
	{
		mv_lineRecentlyPlayedList.Remove(lineName);
		mv_lineRecentlyPlayedList.Add(lineName);
		while (mv_lineRecentlyPlayedList.Count > m_recentlyPlayedLinesToRemember)
		{
			mv_lineRecentlyPlayedList.RemoveAt(0);
		}

		// The settings keep the names in a fixed-size array, padded with empty strings.
		string[] savedLines = GetSavedSettings().mv_lineRecentlyPlayed;
		for (int i = 0; i < savedLines.Length; i++)
		{
			savedLines[i] = (i < mv_lineRecentlyPlayedList.Count) ? mv_lineRecentlyPlayedList[i] : string.Empty;
		}
	}

	public void StopPAVoice()
	{
		m_PAAudioSource.Stop();
		mv_PAPlayingMusic = false;
	}

	/// <summary>
	/// True while a music line plays on the PA (MusicManager holds its next track back).
	/// </summary>
	public bool PAMusicPlaying()
	{
		return mv_PAPlayingMusic && m_PAAudioSource.isPlaying;
	}

	/// <summary>
	/// While paused, PA players that honour the pause start no new line.
	/// </summary>
	public bool PADialogPaused()
	{
		return mv_PADialogPaused;
	}

	public void ConversationStartHandlePADialog()
	{
		mv_PADialogPaused = true;
	}

	public void ConversationEndHandlePADialog()
	{
		mv_PADialogPaused = false;
	}

	public void CopyRecentlyPlayedFromSettings()
	{
		mv_lineRecentlyPlayedList.Clear();
		string[] savedLines = GetSavedSettings().mv_lineRecentlyPlayed;
		for (int i = 0; i < savedLines.Length; i++)
		{
			if (!string.IsNullOrEmpty(savedLines[i]))
			{
				mv_lineRecentlyPlayedList.Add(savedLines[i]);
			}
		}
	}

	public void SetPAVoicesVolume(float volume)
	{
		SavedSettings savedSettings = GetSavedSettings();
		savedSettings.m_paVolume = volume;
		GetComponent<AudioSource>().volume = volume * savedSettings.m_masterVolume;
	}
}
