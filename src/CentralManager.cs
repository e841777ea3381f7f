using UnityEngine;

/// <summary>
/// Level-wide state and the volume settings. The volumes are stored in SavedSettings; the players
/// of each kind of sound read them from there (music: MusicManager, conversation: BTEnemyCore,
/// PA: AlarmSystem).
/// </summary>
public class CentralManager : MonoBehaviour
{
	[HideInInspector]
	public bool mv_levelScriptsGo = false;	// true once the level scripts have initialized

	private AlarmSystem m_alarmSystem;
	private SavedSettings m_savedSettings;

	void Awake()
	{
		m_alarmSystem = GetComponent<AlarmSystem>();
	}

	void Start()
	{
		// Every Awake and Start of the scene has run before the first Update, so the level
		// scripts are initialized from here on.
		mv_levelScriptsGo = true;
	}

	/// <summary>
	/// The PA is the game's narrator: this cuts the line it is playing.
	/// </summary>
	public void StopNarrationVoice()
	{
		m_alarmSystem.StopPAVoice();
	}

	// The setters can be called by SavedSettings before this component's Awake, so they find the
	// settings themselves.
	SavedSettings GetSavedSettings()
	{
		if (m_savedSettings == null)
		{
			m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
		}
		return m_savedSettings;
	}

	public void SetMusicVolume(float volume)
	{
		GetSavedSettings().m_musicVolume = volume;
	}

	public void SetSFXVolume(float volume)
	{
		GetSavedSettings().m_sfxVolume = volume;
	}

	public void SetConversationVolume(float volume)
	{
		GetSavedSettings().m_conversationVolume = volume;
	}
}
