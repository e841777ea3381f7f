using UnityEngine;

/// <summary>
/// Plays the music tracks in turn on this object's AudioSource, with a silence between tracks.
/// A music line on the PA (a special dialog line) may only play while no track is playing; this
/// tells the PA's voice manager when that is.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public AudioClip[] m_musicTracks;
	public float m_delayBetweenTracks = 60f;

	private AudioSource m_musicSource;
	private SavedSettings m_savedSettings;
	private AlarmSystem m_alarmSystem;
	private BTVoiceManager m_PAVoiceManager;
	private int mv_currentTrack = -1;
	private float mv_nextTrackTime = 0f;

	void Awake()
	{
		m_musicSource = GetComponent<AudioSource>();
		m_savedSettings = GetComponent<SavedSettings>();
	}

	void Start()
	{
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_alarmSystem = centralSystems.GetComponent<AlarmSystem>();
		m_PAVoiceManager = centralSystems.GetComponent<BTVoiceManager>();
	}

	void Update()
	{
		if (!m_savedSettings.m_musicOn)
		{
			if (m_musicSource.isPlaying)
			{
				m_musicSource.Stop();
			}
		}
		// The next track waits for its time and for any music line on the PA to finish.
		else if (!m_musicSource.isPlaying && m_musicTracks.Length > 0 && Time.time >= mv_nextTrackTime && !m_alarmSystem.PAMusicPlaying())
		{
			mv_currentTrack = (mv_currentTrack + 1) % m_musicTracks.Length;
			m_musicSource.clip = m_musicTracks[mv_currentTrack];
			m_musicSource.Play();
			mv_nextTrackTime = Time.time + m_musicSource.clip.length + m_delayBetweenTracks;
		}

		m_musicSource.volume = m_savedSettings.m_musicVolume * m_savedSettings.m_masterVolume;

		m_PAVoiceManager.mv_specialDialogMusicClearedToPlay = !m_musicSource.isPlaying;
	}

	/// <summary>
	/// Called by SavedSettings, also from its Awake before this component's, so it finds its
	/// components itself.
	/// </summary>
	public void SetMasterVolume(float volume)
	{
		SavedSettings savedSettings = GetComponent<SavedSettings>();
		savedSettings.m_masterVolume = volume;
		GetComponent<AudioSource>().volume = savedSettings.m_musicVolume * volume;
	}
}
