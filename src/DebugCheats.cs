using UnityEngine;

/// <summary>
/// Development switches set in the inspector, and the random seed of this run.
/// </summary>
public class DebugCheats : MonoBehaviour
{
	public bool m_PAVoiceOn = true;
	public bool m_doSpecialDialogNow = false;	// plays the next PA special line now (cleared once used)
	public bool m_playNextDialogNow = false;	// plays the next voice line now (cleared once used)
	public bool m_debugForceSneak = false;
	public bool m_disableMouseControlOption = false;
	public bool m_forceFirstTimePlayerExperience = false;
	public bool m_showDemoEndScreen = false;
	public bool m_disableTobii = false;
	public bool m_displayFramerate = false;
	public bool m_dontDoTutorialText = false;

	// Remembered in the settings from the last game
	public int m_spawnSetUsedLastTime = -1;
	public NPCName m_npcObjectiveLastTime = NPCName.unset;

	int mv_storedRandomSeed;

	void Awake()
	{
		// Picks this run's seed and seeds the game's random numbers with it, so a save can record it.
		mv_storedRandomSeed = System.Environment.TickCount;
		RandomPP.SetSeed(mv_storedRandomSeed);
	}

	public int GetStoredRandomSeed()
	{
		return mv_storedRandomSeed;
	}
}
