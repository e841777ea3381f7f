/*
 * Decides when tutorial and help text may appear and sends it to the HUD manager for display.
 * Normal tutorial blocks are shown once each: ShowTutorialTextBlock checks and sets a per-block
 * completed flag in SavedSettings and saves at once. Tobii blocks, by contrast, are shown on every
 * call while the Tobii tutorial is on. The PlayerHas methods mark tutorial actions as done in
 * SavedSettings, and the ISaveDataContainer methods carry the single mv_tutorialTextOn flag
 * through the Serializer.
 */
using UnityEngine;

public class TutorialTextRemindersManager : MonoBehaviour, ISaveDataContainer
{
	public float m_tutorialSafeDelay = 5.0f;	// Minimum delay after tutorial for other tips

	public float m_delayBeforeFirstTutorialText = 15.0f;	// Delay before first tutorial text of the level
	public float m_timeBtwnTutorialText = 10.0f;			// all the time between individual sets of tutorial text
	public float m_timeBtwnTutorialTextSet = 20.0f;			// all the time between individual sets of tutorial text

	public float m_tutorialAimTime = 1.0f;
	public float m_tutorialSprintTime = 2.0f;
	public float m_tutorialSightConeTime = 1.0f;

	public float m_tutorialTextBlockDuration = 15.0f;		// How long the text prompt stays on the screen

	/// <summary>
	/// Public to scripts but hidden in the inspector. Its value travels through CreateSaveData and
	/// RestoreFromSave.
	/// </summary>
	[HideInInspector]
	public bool mv_tutorialTextOn = true;

	private HUDManager m_hudManager;
	private DebugCheats m_debugCheats;
	private SavedSettings m_savedSettings;
	private DifficultyLevelManager m_difficultyLevel;
	private PPStrings m_strings;
	private TobiiManager m_tobiiManager;

	/// <summary>
	/// References here come from CentralSystems (the HUD manager from UISystem), but m_debugCheats and m_savedSettings are only set
	/// in Start, so DoTutorialText and the Show methods need Start to have run.
	/// </summary>
	void Awake()
	{
		m_hudManager = HUDManager.GetHudManager();
		GameObject centralSystems = GameObject.FindGameObjectWithTag("CentralSystems");
		m_difficultyLevel = centralSystems.GetComponent<DifficultyLevelManager>();
		m_strings = centralSystems.GetComponent<PPStrings>();
		m_tobiiManager = centralSystems.GetComponent<TobiiManager>();
	}


	// Use this for initialization
	void Start () 
	{
		GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
		m_debugCheats = gameController.GetComponent<DebugCheats>();
		m_savedSettings = gameController.GetComponent<SavedSettings>();
	}
	
	public void StartTimer()
	{}
	

	/// <summary>
	/// Searches for the CentralSystems-tagged object on every call; nothing is cached.
	/// </summary>
	public static TutorialTextRemindersManager GetTutorialTextReminderManager()
	{
		GameObject theGameObject = GameObject.FindGameObjectWithTag("CentralSystems");
		TutorialTextRemindersManager answerManager = theGameObject.GetComponent<TutorialTextRemindersManager>();
		
		return(answerManager);
	}
	
	/// <summary>
	/// On difficulties without sight cones, the sight-cone tutorial is recorded as already
	/// completed.
	/// </summary>
	public void SetupTutorialTextRemindersForDifficulty()
	{
		if (!m_difficultyLevel.DoSightCones())
		{
			PlayerHasUsedSightCones();
		}
	}




	public bool DoTutorialText()
	{
		bool answer = false;

		// The debug cheat overrides the player's setting, so either one can turn tutorial text
		// off.
		if (!m_debugCheats.m_dontDoTutorialText && m_savedSettings.m_tutorialTextOn)
		{
			answer = true;
		}

		return(answer);
	}


	public void LevelScriptDisplayHelpTextPrompt(eHelpTextPrompt displayThisHelpText)
	{
		bool canShowPrompt = true;

		// Don't display text icon for basic difficulty - we're still counting on them looking into the icon easily.
		if (displayThisHelpText == eHelpTextPrompt.ViewMode)
		{
			if (!(m_difficultyLevel.DoSightCones()))
			{
				canShowPrompt = false;
			}
		}

		if (canShowPrompt)
		{
			m_hudManager.SetHelpTextPrompt(displayThisHelpText);
		}
	}

	public bool DoTobiiTutorial()
	{
		bool answer = false;

		// Relies on TobiiManager.IsEnabled, so a disconnected tracker or a stale gaze sample
		// suppresses these prompts.
		answer = m_tobiiManager.IsEnabled() && m_savedSettings.m_tobiiTutorialOn;

		return(answer);
	}


	public void ShowTobiiTutorialTextBlock(eTobiiTutorialTextBlocks blockToShow, float duration = 0.0f)
	{
		if (DoTobiiTutorial())
		{
			string theString = null;
			float theDuration = duration;

			// A duration of 0, the default, means m_tutorialTextBlockDuration, which is 15 unless
			// changed in the inspector. Any other value, such as 4, is used directly.
			if (theDuration == 0.0f)
			{
				theDuration = m_tutorialTextBlockDuration;
			}

			// The texts are fixed English strings, not PPStrings lookups. An enum value with no
			// case leaves theString null when it is passed to the HUD.
			switch (blockToShow)
			{
			case eTobiiTutorialTextBlocks.ExtendedView:	
				{
					theString = "Tobii Feature - Extended View:  Gaze at the edge of the screen and the game will shift the camera in that direction.";
				}; break;

			case eTobiiTutorialTextBlocks.RevealBuilding:	
				{
					theString = "Tobii Feature - Reveal Building at Gaze:  You can see inside a building simply by gazing at its roof.";
				}; break;

			case eTobiiTutorialTextBlocks.Highlight:	
				{
					theString = "Tobii Feature - Highlight at Gaze:  Any interactive object will glow when you gaze at it.";
				}; break;

			case eTobiiTutorialTextBlocks.SightCones:	
				{
					theString = "Tobii Feature - Reveal Sight Cones at Gaze:  Gazing at the NPC ahead of you will reveal their sight cones.";
				}; break;

			case eTobiiTutorialTextBlocks.Aim:	
				{
					theString = "Tobii Feature - Aim at Gaze:  Hold down a controller's left trigger - then you can target an NPC just by gazing at them.";
				}; break;
			}

			m_hudManager.DisplayScriptText(theString, theDuration, true);
		}
	}




	public void ShowTutorialTextBlock(eTutorialTextBlocks blockToShow, float duration = 0.0f)
	{
		bool displayTips = true;

		// The completed array is indexed by the block's enum value, so it needs an entry for every
		// value used.
		if (displayTips && DoTutorialText() && !m_savedSettings.mv_tutorialBlockCompleted[(int)blockToShow])
		{
			string theString = null;
			float theDuration = duration;

			if (theDuration == 0.0f)
			{
				theDuration = m_tutorialTextBlockDuration;
			}

			theString = m_strings.GetTutorialBlockString(blockToShow);
			m_hudManager.DisplayScriptText(theString, theDuration, true);

			// Marking the block after display means each block appears at most once while this
			// flag stays set. SaveSettings is called at once so the flag is stored with the
			// settings.
			m_savedSettings.mv_tutorialBlockCompleted[(int)blockToShow] = true;
			m_savedSettings.SaveSettings();

		}
	}




	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// These methods set m_tutorialCompleted, a different array from the mv_tutorialBlockCompleted
	/// checked by ShowTutorialTextBlock.
	/// </summary>
	public void	PlayerHasAimed()
	{
		m_savedSettings.m_tutorialCompleted[(int)eTutorialTextBlocks.Aim] = true;
	}
	public void	PlayerHasSprinted()
	{
		m_savedSettings.m_tutorialCompleted[(int)eTutorialTextBlocks.Sprint] = true;
	}
	public void	PlayerHasUsedSightCones()
	{
		m_savedSettings.m_tutorialCompleted[(int)eTutorialTextBlocks.SightCones] = true;
	}
	public void	PlayerHasLookedAtMap()
	{
		m_savedSettings.m_tutorialCompleted[(int)eTutorialTextBlocks.LookAtMap] = true;
	}

	public void	PlayerHasThrownARock()
	{
		m_savedSettings.m_tutorialCompleted[(int)eTutorialTextBlocks.ThrowRock] = true;
	}
	public void	PlayerHasSearchedAChest()
	{
	}

	/// <summary>
	/// Builds a snapshot with CreateSaveData and lets the Serializer convert it to the caller's
	/// format T.
	/// </summary>
	public T GetSaveData<T> ()
	{
		return Serializer.singleton.GetSerializedData<T> (CreateSaveData () );
	}

	protected TutorialTextRemindersManagerSaveData CreateSaveData()
	{
		return new TutorialTextRemindersManagerSaveData(mv_tutorialTextOn);
	}

	public void RestoreFromSave<T>(T data)
	{
		TutorialTextRemindersManagerSaveData myData = Serializer.singleton.GetDeserializedData<TutorialTextRemindersManagerSaveData,T>(data);
		
		// Null means the data could not be converted to this type, and the current flag is left as
		// it is.
		if (myData == null)
		{
			Debug.Log("TutorialTextRemindersManager.RestoreFromSave: Error, save data passed in cannot cast to TutorialTextRemindersManagerSaveData.  Cannot restore. ");
			return;
		}
		
		// A NullReferenceException here is logged and swallowed, keeping the current value.
		try
		{
			mv_tutorialTextOn = myData.m_tutorialTextOn;
		}
		
		catch (System.NullReferenceException ex)
		{
			Debug.Log ("TutorialTextRemindersManager.RestoreFromSave: Error, tried to restore but some data was null. " + ex.Message);
		}
	}
}



/// <summary>
/// A serializable snapshot holding only the tutorial-text flag. The parameterless constructor
/// allows an empty instance to be created and filled.
/// </summary>
[System.Serializable]
public class TutorialTextRemindersManagerSaveData
{
	public bool m_tutorialTextOn;

	public TutorialTextRemindersManagerSaveData()
	{}
	
	public TutorialTextRemindersManagerSaveData(bool tutorialTextOn)
	{
		m_tutorialTextOn = tutorialTextOn;
	}
}
