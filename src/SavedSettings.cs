/*
 * Holds the game's options (volumes, subtitles, camera and mouse choices, the m_tobii options,
 * vsync, language, key bindings) together with the player's progress and play statistics, and
 * moves both to and from the PPPlayerPrefs store. On Awake, ResetPrefs fills every field from
 * inspector defaults and fixed starting values. Unless a debug cheat blocks it, Awake then asks
 * PPPlayerPrefs to load, and the loaded callback runs GetPrefValues, which overwrites only the
 * fields whose keys existed at the stored settings version. SaveSettings writes every field back
 * through SetPrefValues and stamps the current version, so the next load reads every key. Awake
 * also chooses the achievement platform that AwardAchievement reports to.
 */
using UnityEngine;
using System;


///  Stores things like whether the tutorial text is on or off, the last data the player saved and volume settings
public class SavedSettings : MonoBehaviour {

    ///  game settings version number.  In case we need to upgrade something we can change this number, or later come up with a system for knowing incompatibility
    private static int m_currentBuildSettingsVersion = 28;

    
    ///  Current Save game version.   If I add anything that I want defaulted need to increment.
    public static int m_currentSaveGameVersion = 12;  // GLOBAL


    ///////Public Variables/////////
    /// these are settings defaults.   They can be changed here in inspector and then the default settings are assigned to the player
    [Header("These are the settings defaults for the game.")]
    public bool m_defaultTutorialTextOn = true;
    /// <summary>
    /// Each default here is copied into its matching current field by SetToDefaultSettings. The
    /// master volume default is instead handed to MusicManager.SetMasterVolume. The mouse tank
    /// movement default is forced to false when the debug cheat disables mouse control.
    /// </summary>
    public bool m_defaultTobiiOn = false;
    public bool m_defaultSubtitlesOn = false;
    public float m_defaultMasterVolume = 1.0f;
    public float m_defaultMusicVolume = 0.4f;
    public float m_defaultConversationVolume = 1.0f;
    public float m_defaultSFXVolume = 0.5f;
    public float m_defaultPAVolume = 1.0f;
    public bool m_defaultMusicOn = true;
    public bool m_defaultAutoZoomOn = true;
    public bool m_defaultMouseMovementOn = true;
    public bool m_defaultMouseTankMovementOn = false;



    // current setting states!
    [HideInInspector]
    public bool m_tutorialTextOn = true;
    /// <summary>
    /// SetPrefValues writes this field to prefs. SetToDefaultSettings and GetPrefValues never
    /// assign it; both send the master volume through MusicManager.SetMasterVolume.
    /// </summary>
    [HideInInspector]
    public float m_masterVolume = 1.0f;
    [HideInInspector]
    public float m_conversationVolume = 1.0f;
    [HideInInspector]
    public float m_sfxVolume = 0.5f;
    /// <summary>
    /// The initializers on these current-state fields only matter until Awake, where ResetPrefs
    /// replaces them. Loaded prefs may replace them again after that.
    /// </summary>
    [HideInInspector]
    public float m_paVolume = 0.5f;
    [HideInInspector]
    public float m_musicVolume = 0.5f;
    [HideInInspector]
    public bool m_musicOn = true;
    [HideInInspector]
    public bool m_tobiiOn = false;
    /// <summary>
    /// The m_tobii sub-options have no inspector default. SetToDefaultSettings sets all seven to
    /// true. GetPrefValues reads six of them at settings version 10 or higher, and
    /// m_tobiiTutorialOn only at 22 or higher.
    /// </summary>
    [HideInInspector]
    public bool m_tobiiAiming = true;
    [HideInInspector]
    public bool m_tobiiCeilings = true;
    [HideInInspector]
    public bool m_tobiiCleanUI = true;
    [HideInInspector]
    public bool m_tobiiLookAround = true;
    [HideInInspector]
    public bool m_tobiiSightCones = true;
    [HideInInspector]
    public bool m_tobiiUseableGlow = true;
    [HideInInspector]
    public bool m_tobiiTutorialOn = true;
    [HideInInspector]
    public bool m_doAutoZoom = true;
    [HideInInspector]
    public bool m_subtitlesOn = true;
    [HideInInspector]
    public bool m_orientToMouseMovementOn = false;
    [HideInInspector]
    public bool m_orientToMouseMovementTankOn = false;
    /// <summary>
    /// SetToDefaultSettings defaults this to false directly rather than from an inspector field. It
    /// is read back only from settings version 20.
    /// </summary>
    [HideInInspector]
    public bool m_traditionalViewAndSprintButtons = false;


    //system continue informatoin  //note that a player starting a game has one continue data store.   replacing that wipes out save games.
    [HideInInspector]
    public eNarrativeScenario m_lastPlayedScenario = eNarrativeScenario.Count;
    /// <summary>
    /// Starts as four false entries. A version 3 or newer load replaces it with the stored array,
    /// at whatever length was stored.
    /// </summary>
    [HideInInspector]
    public bool[] m_scenarioFinished;
    /// <summary>
    /// DefaultPlayerSavedData sets this to -1. It is stored and read (from version 15) as a plain
    /// int.
    /// </summary>
    [HideInInspector]
    public int m_savedGameAvailableID;//0-3 for accessing the finished scenario array

    [HideInInspector]
    public bool m_completedTutorialSection = false;
    /// <summary>
    /// Sized 5 by DefaultPlayerSavedData. InitTutorialTextReminders clears exactly five entries by
    /// fixed count.
    /// </summary>
    [HideInInspector]
    public bool[] m_tutorialCompleted;
    /// <summary>
    /// Sized 8 by DefaultPlayerSavedData and cleared by fixed count in InitTutorialTextReminders. A
    /// load replaces it with the stored array from version 11.
    /// </summary>
    [HideInInspector]
    public bool[] mv_tutorialBlockCompleted;
    /// <summary>
    /// This array and the max difficulty array below start parallel, each sized
    /// MoralitySystem.staticEndingChapterTitleCount. They are loaded separately, at versions 7 and
    /// 21, so an older file keeps the defaulted difficulty array.
    /// </summary>
    [HideInInspector]
    public bool[] m_endingChapterTitleAchieved;
    [HideInInspector]
    public eDifficultyLevels[] m_endingChapterTitleAchievedMaxDifficulty;
    [HideInInspector]
    public bool m_loadGameWarningDisplayed = false;
    /// <summary>
    /// Sized from the Player object's PlayerInventory.m_playerChosenInventorySets, with every entry
    /// false. A version 8 or newer load replaces it with the stored array.
    /// </summary>
    [HideInInspector]
    public bool[] mv_inventoryPlayerSelectablesUnlocked;
    /// <summary>
    /// ResetPrefs sets this to 0. After that, only SetVsync changes it, and only with a value from
    /// 0 to 2.
    /// </summary>
    [HideInInspector]
    public int m_savedVsyncLevel = 0;
    [HideInInspector]
    public int m_endingsAchievedCount = 0;
    /// <summary>
    /// Play statistics. All are zeroed by DefaultPlayerSavedData and loaded in groups at versions
    /// 17, 18 and 27.
    /// </summary>
    [HideInInspector]
    public int mv_takedownCount = 0;
    [HideInInspector]
    public int mv_rocksDistractionCount = 0;
    [HideInInspector]
    public int mv_stickUpSearchCount = 0;
    [HideInInspector]
    public int mv_gotCapturedCount = 0;
    [HideInInspector]
    public int mv_hidBodyCount = 0;
    [HideInInspector]
    public int mv_alarmSetOffs = 0;
    [HideInInspector]
    public int mv_gamesStarted = 0;
    [HideInInspector]
    public float mv_totalGameplayTime = 0f;

    /// <summary>
    /// -1 after a reset. A version 9 or newer load falls back to 0 when the key is missing.
    /// </summary>
    [HideInInspector]
    public int m_lastLevelStartNoteShown = -1;
    [HideInInspector]
    public eLanguages mv_currentLanguage;


    /// <summary>
    /// Opaque bindings text. In this class only GetPrefValues assigns it, and RestoreBindings hands
    /// it to the input action set.
    /// </summary>
    [HideInInspector]
    public string mv_bindingsSaveData;

    /// <summary>
    /// Fifteen slots, with -1 meaning not yet played. Both SetPrefValues and GetPrefValues check
    /// for exactly 15 entries.
    /// </summary>
    [HideInInspector]
    public int[] mv_dialogSetLastPlayed;
    [HideInInspector]
    public float[] mv_dialogSetLastPlayedTime;
    /// <summary>
    /// Fifty slots, each starting as string.Empty. A load replaces the array with no length check.
    /// </summary>
    [HideInInspector]
    public string[] mv_lineRecentlyPlayed;

    // Temporary backwards compatible hack field
    [HideInInspector]
    public bool m_rockThrowButtonsChangedMessageDisplayed = false;

    ////////Protected Variables///// 
    //for setting up prefs
    private static string m_settingsVersionNumberString = "settingsVersion";
    /// <summary>
    /// These strings are the keys in the prefs store. Renaming one leaves any stored value under
    /// the old name unread, so that field keeps its default.
    /// </summary>
    private static string m_tutorialTextOnString = "tutorialTextOn";
    private static string m_autoZoomOnString = "autoZoomOn";
    private static string m_mouseMovementOnString = "mouseMovementOn";
    private static string m_mouseMovementTankOnString = "mouseMovementTankOn";
    private static string m_subtitlesOnString = "subtitlesOn";
    private static string m_tobiiOnString = "tobiiOn";//serialized in v5
    private static string m_traditionalViewAndSprintButtonsString = "traditionalViewSprintButtons";
    private static string m_tobiiAimingString = "tobiiAiming";
    private static string m_tobiiCeilingsString = "tobiiCeilings";
    private static string m_tobiiCleanUIString = "tobiiCleanUI";
    private static string m_tobiiLookAroundString = "tobiiLookAround";
    private static string m_tobiiSightConesString = "tobiiSightCones";
    private static string m_tobiiUseableGlowString = "tobiiUseableGlow";
    private static string m_tobiiTutorialOnString = "tobiiTutorialOn";
    private static string m_spawnSetUsedLastTimeString = "spawnLast";
    private static string m_npcObjectiveLastTimeString = "npcObjectiveLast";
    /// <summary>
    /// Master volume and music volume use two separate keys, taken from m_masterVolumeString and
    /// m_musicVolumeString.
    /// </summary>
    private static string m_masterVolumeString = "musicVolume";
    private static string m_paVolumeString = "paVolume";
    private static string m_sfxVolumeString = "sfxVolume";
    private static string m_conversationVolumeString = "conversationVolume";
    private static string m_musicVolumeString = "actualMusicVolume";
    private static string m_vsyncSettingString = "vsyncSetting";

    ///save game data
    private static string m_lastPlayedScenarioString = "lastPlayedScenario";
    /// <summary>
    /// Progress keys. SetPrefValues writes them in the same call as the option keys above.
    /// </summary>
    private static string m_scenarioFinishedString = "scenarioFinished";
    private static string m_chapterTitleAchievedString = "chapterTitleAchieved";
    private static string m_chapterTitleAchievedMaxDifficultyString = "chapterMaxDifficulty";
    private static string m_tutorialCompletedString = "tutorialCompleted";
    private static string m_tutorialBlockCompletedString = "tutorialBlockCompletedString";
    private static string m_loadGameWarningDisplayedString = "loadGameWarningDisplayed";
    private static string m_completedTutorialSectionString = "tutorialSectionFinished";
    private static string m_lastLevelStartNoteShownString = "lastLevelStartNoteShown";
    private static string m_inventoryPlayerSelectablesUnlockedString = "inventoryUnlocks";
    private static string m_savedGameAvailableString = "savedGameAvailable";
    private static string m_endingsAchievedCountString = "endingsAchievedCount";
    private static string m_takedownCountString = "takedownCount";
    private static string m_rockDistractionCountString = "rockDistractionCount";
    private static string m_stickUpSearchCountString = "stickUpSearchCount";
    private static string m_gotCapturedCountString = "gotCapturedCount";
    private static string m_hidBodyCountString = "hidBodyCount";
    private static string m_alarmSetOffsString = "alarmSetOffsString";
    private static string m_gamesStartedString = "gamesStartedString";
    private static string m_totalGameplayTimeString = "totalGameplayTimeString";
    private static string m_lineRecentlyPlayedString = "lineRecentlyPlayedString";
    private static string m_dialogSetLastPlayedString =  "dialogSetLastPlayedString";
    private static string m_dialogSetLastPlayedTimeString = "dialogSetLastPlayedTimeString";
    private static string m_currentLanguageString = "currentLanguageString";
    private static string m_bindingsString = "bindingsString";
    private static string m_rockThrowButtonsChangedMessageDisplayedString = "rockThrowButtonsChangedMessageDisplayed";

    /// <summary>
    /// Found on the GameController object in Awake and used by SetToDefaultSettings to apply the
    /// master volume.
    /// </summary>
    private MusicManager m_musicManager;
    /// <summary>
    /// Debug switches read by Awake, SetToDefaultSettings and GetPrefValues. Two of its fields are
    /// also saved and restored as prefs.
    /// </summary>
    private DebugCheats m_debugCheats;

    /// <summary>
    /// Chosen once in SetupAchievementPlatform. AwardAchievement logs an error instead of awarding
    /// while it is null.
    /// </summary>
    private BaseAchievementPlatform m_achievementPlatform;


    /// runs on game load.  Checks for existing saved game data.  If none exists we need to create one.
    void Awake() {

        //get debugcheats
        GameObject GC = GameObject.FindGameObjectWithTag("GameController");
        // Both references must be set before ResetPrefs, because SetToDefaultSettings calls
        // m_musicManager and reads m_debugCheats.
        m_debugCheats = GC.GetComponent<DebugCheats>();
        m_musicManager = GC.GetComponent<MusicManager>();        

        // setup achievements
        SetupAchievementPlatform();

        //start from the default settings and saved data
        ResetPrefs();
        // ResetPrefs has just set mv_currentLanguage from PPStrings.DetectLanguage. A non-English
        // result is pushed to PPStrings here, and English is left as is.
        if (mv_currentLanguage != eLanguages.english) {
            ChangeLanguage( mv_currentLanguage );
        }

        //if debug cheeks say we're in endgame don't load prefs because it will overrite the demo screen
        if (!m_debugCheats.m_showDemoEndScreen && !m_debugCheats.m_forceFirstTimePlayerExperience) {
            // Subscribing before Load means a load that completes inside Load still reaches
            // OnPrefsLoaded. When either cheat is set, nothing loads and the reset defaults stay.
            PPPlayerPrefs.singleton.d_PlayerPrefsLoaded += OnPrefsLoaded;
            // Asks to be told when SaveLoad deletes corrupt prefs. OnPrefsDeleted removes this
            // handler after its first run.
            SaveLoad.singleton.d_DeleteCorruptPrefsSucceeded += OnPrefsDeleted;
            PPPlayerPrefs.singleton.Load();
        }
    }

    /// <summary>
    /// Puts options and progress back to starting values in memory only. Nothing is written to
    /// prefs until SaveSettings runs.
    /// </summary>
    public void ResetPrefs() {
        Debug.Log("prefs reset");

        // Only the stored level is reset here; QualitySettings.vSyncCount is left as it is.
        m_savedVsyncLevel = 0;

        // SetToDefaultSettings needs m_musicManager and m_debugCheats. DefaultPlayerSavedData
        // needs a GameObject tagged Player carrying a PlayerInventory.
        SetToDefaultSettings();
        DefaultPlayerSavedData();
    }



    /// <summary>
    /// Removes the loaded handler. The corrupt-prefs handler removes itself in OnPrefsDeleted.
    /// </summary>
    protected void OnDestroy() {
        PPPlayerPrefs.singleton.d_PlayerPrefsLoaded -= OnPrefsLoaded;
    }


    /// <summary>
    /// Runs when PPPlayerPrefs reports a finished load and copies the stored values into the
    /// fields.
    /// </summary>
    protected void OnPrefsLoaded() {
        LoadSettings();
    }


    ///  This sets the game settings. 
    public void SetToDefaultSettings() {

        //make sure to get default language
        mv_currentLanguage = PPStrings.DetectLanguage();

        //audio settings to default
        m_tutorialTextOn = m_defaultTutorialTextOn;
        // The volume fields are set directly, except master volume, which goes through the music
        // manager.
        m_musicOn = m_defaultMusicOn;
        m_musicManager.SetMasterVolume( m_defaultMasterVolume );
        m_musicVolume = m_defaultMusicVolume;
        m_conversationVolume = m_defaultConversationVolume;
        m_sfxVolume = m_defaultSFXVolume;
        m_paVolume = m_defaultPAVolume;

        //camera setings to default
        m_subtitlesOn = m_defaultSubtitlesOn;
        m_doAutoZoom = m_defaultAutoZoomOn;
        m_orientToMouseMovementOn = m_defaultMouseMovementOn;
        // Hard-coded false; no inspector default exists for this option.
        m_traditionalViewAndSprintButtons = false;

        m_orientToMouseMovementTankOn = m_defaultMouseTankMovementOn;
        // With the cheat set, tank movement is always off after a reset, whatever its inspector
        // default.
        if (m_debugCheats.m_disableMouseControlOption) {
            m_orientToMouseMovementTankOn = false;
        }

        //camera settings to default
        m_tobiiOn = m_defaultTobiiOn;
        // These sub-options reset to true whatever m_defaultTobiiOn is.
        m_tobiiAiming = true;
        m_tobiiCeilings = true;
        m_tobiiCleanUI = true;
        m_tobiiLookAround = true;
        m_tobiiSightCones = true;
        m_tobiiUseableGlow = true;
        m_tobiiTutorialOn = true;   
    }
    ///  This resets the player's saved data to its defaults. 
    public void DefaultPlayerSavedData() {

        //////  Modify start values here if you add a new variable, these defaults are for new runs////
        //level completion state
        m_lastPlayedScenario = eNarrativeScenario.Count; //zero int value could be to many things, since this increments back to the 0 ending space this works out
        // for each of the scenarios killed, fired, robbed, misplaced we will begin by lettting the player select the first option
        m_scenarioFinished = new bool[] { false, false, false, false };

        // For example, with staticEndingChapterTitleCount = 6, both arrays get 6 entries: false
        // and Easy.
        m_endingChapterTitleAchieved = new bool[MoralitySystem.staticEndingChapterTitleCount];
        m_endingChapterTitleAchievedMaxDifficulty = new eDifficultyLevels[MoralitySystem.staticEndingChapterTitleCount];
        for (int i=0; i < MoralitySystem.staticEndingChapterTitleCount; i++) {
            m_endingChapterTitleAchieved[i] = false;
            m_endingChapterTitleAchievedMaxDifficulty[i] = eDifficultyLevels.Easy;            
        }

        // A separate counter from m_endingChapterTitleAchieved; AnyEndingAchieved reads only the
        // array.
        m_endingsAchievedCount = 0;

        mv_takedownCount = 0;
        mv_rocksDistractionCount = 0;
        mv_stickUpSearchCount = 0;
        mv_gotCapturedCount = 0;
        mv_hidBodyCount = 0;
        mv_alarmSetOffs = 0;
        mv_gamesStarted = 0;
        mv_totalGameplayTime = 0f;

        m_loadGameWarningDisplayed = false;
        // -1 here rather than the 0 used for the other counters.
        m_savedGameAvailableID = -1;

        // did player finish the tutorial
        m_completedTutorialSection = false;

        m_lastLevelStartNoteShown = -1;

        //player inventory selectables data
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // FindGameObjectWithTag gives null when no Player-tagged object exists, so a Player must
        // be in the scene whenever saved data is defaulted.
        PlayerInventory inv = player.GetComponent<PlayerInventory>();
        mv_inventoryPlayerSelectablesUnlocked = new bool[inv.m_playerChosenInventorySets.Length];
         for (int i = 0; i < inv.m_playerChosenInventorySets.Length; ++i) {
             mv_inventoryPlayerSelectablesUnlocked[i] = false;
         }

        //tutorial completion state
        mv_tutorialBlockCompleted = new bool[8];
        // Both tutorial arrays must be allocated before InitTutorialTextReminders, which writes
        // into them by fixed counts.
        m_tutorialCompleted = new bool[5];
        InitTutorialTextReminders();

        //Dialog Data
        mv_dialogSetLastPlayed = new int[15];
        // Parallel arrays of 15. Each slot starts at -1 for the set and -1f for the time.
        mv_dialogSetLastPlayedTime = new float[15];
        for(int i = 0; i < mv_dialogSetLastPlayed.Length; ++i) {
            mv_dialogSetLastPlayed[i] = -1;
            mv_dialogSetLastPlayedTime[i] = -1f;
        }
        // Fifty empty strings. After a version 27 load, AlarmSystem.CopyRecentlyPlayedFromSettings
        // reads this array.
        mv_lineRecentlyPlayed = new string[50];
        for (int i = 0; i < mv_lineRecentlyPlayed.Length; ++i) {
            mv_lineRecentlyPlayed[i] = string.Empty;
        }
    }

    /// <summary>
    /// Scans every entry without stopping early. An empty array gives false, and one true entry
    /// anywhere gives true.
    /// </summary>
    public bool AnyEndingAchieved() {
        bool achieved = false;
        for (int i = 0; i < m_endingChapterTitleAchieved.Length; ++i) {
            if (m_endingChapterTitleAchieved[i]) {
                achieved = true;
            }
        }
        return achieved;
    }

    /// <summary>
    /// Resets progress in memory and then calls SaveLoad.EraseCurrentSaveGame(false). This method
    /// does not call SetPrefValues itself.
    /// </summary>
    public void ErasePlayerSavedData() {
        DefaultPlayerSavedData();

        SaveLoad save = SaveLoad.singleton;
        save.EraseCurrentSaveGame(false);
    }


    /// <summary>
    /// Clears the first five tutorial flags and the first eight block flags. It expects arrays at
    /// least that long, as DefaultPlayerSavedData allocates them.
    /// </summary>
    public void InitTutorialTextReminders() {
        for (int i = 0; i < 5; ++i) {
            m_tutorialCompleted[i] = false;
        }

        for (int i = 0; i < 8; ++i) {
            mv_tutorialBlockCompleted[i] = false;
        }
    }



    /// Call this to save new game settings.  MAKE SURE YOU ONLY SET VALUES IN THIS FUNCTION, OR YOU CREATE CROSSTALK WITH SAVE GAME DATA
    protected void SetPrefValues() {

        // Always stamps the current build's version, so the next GetPrefValues runs every block up
        // to 28.
        PPPlayerPrefs.singleton.SetInt( m_settingsVersionNumberString, m_currentBuildSettingsVersion);


        //user menu settings
        PPPlayerPrefs.singleton.SetInt(m_tutorialTextOnString, m_tutorialTextOn ? 1 : 0);
        // Booleans are stored as 1 or 0. GetPrefValues treats only 1 as true, so any other stored
        // number reads as false.
        PPPlayerPrefs.singleton.SetInt(m_autoZoomOnString, m_doAutoZoom ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_mouseMovementOnString, m_orientToMouseMovementOn ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_mouseMovementTankOnString, m_orientToMouseMovementTankOn ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_traditionalViewAndSprintButtonsString, m_traditionalViewAndSprintButtons ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_subtitlesOnString, m_subtitlesOn ? 1 : 0);        
        // The fields are written as they stand. For master volume that is m_masterVolume, which
        // SetToDefaultSettings never assigns.
        PPPlayerPrefs.singleton.SetFloat( m_masterVolumeString, m_masterVolume );        
        PPPlayerPrefs.singleton.SetFloat( m_sfxVolumeString, m_sfxVolume );        
        PPPlayerPrefs.singleton.SetFloat( m_conversationVolumeString, m_conversationVolume );        
        PPPlayerPrefs.singleton.SetFloat( m_paVolumeString, m_paVolume );        
        PPPlayerPrefs.singleton.SetFloat( m_musicVolumeString, m_musicVolume );
        // Debug cheat state is saved alongside the player options and restored from version 25.
        // The NPC value is stored as its enum's int.
        PPPlayerPrefs.singleton.SetInt(m_spawnSetUsedLastTimeString, m_debugCheats.m_spawnSetUsedLastTime);
        PPPlayerPrefs.singleton.SetInt(m_npcObjectiveLastTimeString, (int)m_debugCheats.m_npcObjectiveLastTime);
        // Saves the level last accepted by SetVsync, or 0 after a reset.
        PPPlayerPrefs.singleton.SetInt(m_vsyncSettingString, m_savedVsyncLevel );

        //camera settings
        PPPlayerPrefs.singleton.SetInt(m_tobiiOnString, m_tobiiOn ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiAimingString, m_tobiiAiming ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiCeilingsString, m_tobiiCeilings ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiCleanUIString, m_tobiiCleanUI ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiLookAroundString, m_tobiiLookAround ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiSightConesString, m_tobiiSightCones ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiUseableGlowString, m_tobiiUseableGlow ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_tobiiTutorialOnString, m_tobiiTutorialOn ? 1 : 0);

        //save games data
        PPPlayerPrefs.singleton.SetInt(m_lastPlayedScenarioString, (int)m_lastPlayedScenario );
        // Arrays are written at their current length. The loads of these keys take back whatever
        // length was written.
        PPPlayerPrefs.singleton.SetArray<bool>(m_scenarioFinishedString, m_scenarioFinished );
        PPPlayerPrefs.singleton.SetArray<bool>(m_chapterTitleAchievedString, m_endingChapterTitleAchieved);
        PPPlayerPrefs.singleton.SetArray<eDifficultyLevels>(m_chapterTitleAchievedMaxDifficultyString, m_endingChapterTitleAchievedMaxDifficulty);
        PPPlayerPrefs.singleton.SetInt(m_completedTutorialSectionString, m_completedTutorialSection ? 1 : 0);
        PPPlayerPrefs.singleton.SetInt(m_lastLevelStartNoteShownString, m_lastLevelStartNoteShown);
        PPPlayerPrefs.singleton.SetArray<bool>(m_tutorialCompletedString, m_tutorialCompleted);
        PPPlayerPrefs.singleton.SetArray<bool>(m_tutorialBlockCompletedString, mv_tutorialBlockCompleted);
        PPPlayerPrefs.singleton.SetInt(m_loadGameWarningDisplayedString, m_loadGameWarningDisplayed ? 1 : 0);
        PPPlayerPrefs.singleton.SetArray<bool>(m_inventoryPlayerSelectablesUnlockedString, mv_inventoryPlayerSelectablesUnlocked);
        // May be -1 after a reset; GetPrefValues reads it back unchanged.
        PPPlayerPrefs.singleton.SetInt(m_savedGameAvailableString, m_savedGameAvailableID);
        PPPlayerPrefs.singleton.SetInt(m_endingsAchievedCountString, m_endingsAchievedCount);

        //stats
        PPPlayerPrefs.singleton.SetInt(m_takedownCountString, mv_takedownCount);
        PPPlayerPrefs.singleton.SetInt(m_rockDistractionCountString, mv_rocksDistractionCount);
        PPPlayerPrefs.singleton.SetInt(m_stickUpSearchCountString, mv_stickUpSearchCount);
        PPPlayerPrefs.singleton.SetInt(m_gotCapturedCountString, mv_gotCapturedCount);
        PPPlayerPrefs.singleton.SetInt(m_hidBodyCountString, mv_hidBodyCount);
        PPPlayerPrefs.singleton.SetInt(m_alarmSetOffsString, mv_alarmSetOffs);
        PPPlayerPrefs.singleton.SetInt(m_gamesStartedString, mv_gamesStarted);
        PPPlayerPrefs.singleton.SetFloat(m_totalGameplayTimeString, mv_totalGameplayTime);

        //LOC
        PPPlayerPrefs.singleton.SetInt(m_currentLanguageString, (int)mv_currentLanguage);

        //bindings
        PPPlayerPrefs.singleton.SetString(m_bindingsString, mv_bindingsSaveData);

        //Dialog
        Debug.Assert(mv_dialogSetLastPlayed.Length == 15, "Length of dialog set last played array is wrong! Ensure set to 15.");
        // The assert above catches a wrong-length array in development before it is stored. On
        // load, a stored array that isn't 15 long is rejected.
        PPPlayerPrefs.singleton.SetArray<int>(m_dialogSetLastPlayedString, mv_dialogSetLastPlayed);
        PPPlayerPrefs.singleton.SetArray<float>(m_dialogSetLastPlayedTimeString, mv_dialogSetLastPlayedTime);
        PPPlayerPrefs.singleton.SetArray<string>(m_lineRecentlyPlayedString, mv_lineRecentlyPlayed);

        // Temp
        PPPlayerPrefs.singleton.SetInt(m_rockThrowButtonsChangedMessageDisplayedString, m_rockThrowButtonsChangedMessageDisplayed ? 1 : 0);
    }    



    /// <summary>
    /// Accepts 0, 1 or 2. The value is applied to Unity's QualitySettings.vSyncCount and remembered
    /// for saving.
    /// </summary>
    public void SetVsync( int vsyncLevel ) {
        // Out-of-range values, such as 3 or -1, only log an error; both the current vsync and the
        // saved level stay as they were.
        if (vsyncLevel >= 0 && vsyncLevel <= 2) {
            QualitySettings.vSyncCount = vsyncLevel;
            m_savedVsyncLevel = vsyncLevel;
        } else {
            Debug.LogError("Vsync value out of range! " + vsyncLevel);
        }
    }



    /// <summary>
    /// Each block reads only keys that existed at that settings version. An older file leaves newer
    /// fields at the defaults set by ResetPrefs. No block exists for version 2.
    /// </summary>
    protected void GetPrefValues() {

        // The blocks below run in ascending order. For example, a stored version of 12 runs blocks
        // 1 and 3 to 12, so mouse movement, statistics, volumes and dialog data keep their reset
        // values. A version of 0 or less runs no block.
        int settingsVersion = PPPlayerPrefs.singleton.GetInt(m_settingsVersionNumberString);

        ///version one controls for old versions of the game
        if (settingsVersion >= 1) {
            // Only a stored 1 turns tutorial text on.
            m_tutorialTextOn = ( PPPlayerPrefs.singleton.GetInt(m_tutorialTextOnString) == 1 ) ? true : false;            
            // The master volume is applied and stored in m_masterVolume through the music manager.
            m_musicManager.SetMasterVolume( PPPlayerPrefs.singleton.GetFloat(m_masterVolumeString ) );
        } //end version 1

        ///version 3 should carry the settings for saved game version
        if (settingsVersion >= 3) {
            // The stored int is cast straight to eNarrativeScenario, with no range check here.
            m_lastPlayedScenario = (eNarrativeScenario)PPPlayerPrefs.singleton.GetInt(m_lastPlayedScenarioString);
            m_scenarioFinished = PPPlayerPrefs.singleton.GetArray<bool>( m_scenarioFinishedString ); 
        }//end version 3

        ///version 4 should record if you finished the tutorial!
        if (settingsVersion >= 4) {
            m_completedTutorialSection = ( PPPlayerPrefs.singleton.GetInt(m_completedTutorialSectionString) == 1 ) ? true : false;
        }//end version 4

        if (settingsVersion >= 5) {
            m_tobiiOn = (PPPlayerPrefs.singleton.GetInt(m_tobiiOnString) == 1) ? true : false;
        }

        if (settingsVersion >= 6) {
            // The stored array replaces the 5-entry default outright, whatever its length.
            m_tutorialCompleted = PPPlayerPrefs.singleton.GetArray<bool>(m_tutorialCompletedString);
        }

        if (settingsVersion >= 7) {
            // Loaded separately from the max difficulty array, which is only read from version 21.
            m_endingChapterTitleAchieved = PPPlayerPrefs.singleton.GetArray<bool>(m_chapterTitleAchievedString);
        }


        if (settingsVersion >= 8) {
            mv_inventoryPlayerSelectablesUnlocked = PPPlayerPrefs.singleton.GetArray<bool>(m_inventoryPlayerSelectablesUnlockedString);
        }


        if (settingsVersion >= 9) {
            // When the key is missing, this read returns 0, not the -1 set by the reset.
            m_lastLevelStartNoteShown = PPPlayerPrefs.singleton.GetInt(m_lastLevelStartNoteShownString, 0);
        }


        if (settingsVersion >= 10) {
            m_tobiiAiming = (PPPlayerPrefs.singleton.GetInt(m_tobiiAimingString) == 1) ? true : false;
            m_tobiiCeilings = (PPPlayerPrefs.singleton.GetInt(m_tobiiCeilingsString) == 1) ? true : false;
            m_tobiiCleanUI = (PPPlayerPrefs.singleton.GetInt(m_tobiiCleanUIString) == 1) ? true : false;
            m_tobiiLookAround = (PPPlayerPrefs.singleton.GetInt(m_tobiiLookAroundString) == 1) ? true : false;
            m_tobiiSightCones = (PPPlayerPrefs.singleton.GetInt(m_tobiiSightConesString) == 1) ? true : false;
            m_tobiiUseableGlow = (PPPlayerPrefs.singleton.GetInt(m_tobiiUseableGlowString) == 1) ? true : false;
        }

        if (settingsVersion >= 11) {
            mv_tutorialBlockCompleted = PPPlayerPrefs.singleton.GetArray<bool>(m_tutorialBlockCompletedString);
        }

        if (settingsVersion >= 12) {
            m_subtitlesOn = (PPPlayerPrefs.singleton.GetInt(m_subtitlesOnString) == 1) ? true : false;
            m_doAutoZoom = (PPPlayerPrefs.singleton.GetInt(m_autoZoomOnString) == 1) ? true : false;
        }


        if (settingsVersion >= 13) {
            m_orientToMouseMovementOn = (PPPlayerPrefs.singleton.GetInt(m_mouseMovementOnString) == 1) ? true : false;
        }

        if (settingsVersion >= 14) {
            m_orientToMouseMovementTankOn = (PPPlayerPrefs.singleton.GetInt(m_mouseMovementTankOnString) == 1) ? true : false;
        }


        if (settingsVersion >= 15) {
            // The stored int replaces the -1 reset value.
            m_savedGameAvailableID = PPPlayerPrefs.singleton.GetInt(m_savedGameAvailableString);
        }


        if (settingsVersion >= 16) {
            m_endingsAchievedCount = PPPlayerPrefs.singleton.GetInt(m_endingsAchievedCountString);
        }


        if (settingsVersion >= 17) {
            mv_takedownCount = PPPlayerPrefs.singleton.GetInt(m_takedownCountString);
            mv_rocksDistractionCount = PPPlayerPrefs.singleton.GetInt(m_rockDistractionCountString);
            mv_stickUpSearchCount = PPPlayerPrefs.singleton.GetInt(m_stickUpSearchCountString);
            mv_gotCapturedCount = PPPlayerPrefs.singleton.GetInt(m_gotCapturedCountString);
            mv_hidBodyCount = PPPlayerPrefs.singleton.GetInt(m_hidBodyCountString);            
        }


        if (settingsVersion >= 18) {
            mv_alarmSetOffs = PPPlayerPrefs.singleton.GetInt( m_alarmSetOffsString);
            mv_gamesStarted = PPPlayerPrefs.singleton.GetInt(m_gamesStartedString);
        }


        if (settingsVersion >= 19) {
            // ChangeLanguage both applies the language to PPStrings and records it in
            // mv_currentLanguage.
            eLanguages loadLanguage = (eLanguages)PPPlayerPrefs.singleton.GetInt(m_currentLanguageString);
            ChangeLanguage(loadLanguage);
        }


        if (settingsVersion >= 20) {
            m_traditionalViewAndSprintButtons = (PPPlayerPrefs.singleton.GetInt(m_traditionalViewAndSprintButtonsString) == 1) ? true : false;
        }


        if (settingsVersion >= 21) {
            m_endingChapterTitleAchievedMaxDifficulty = PPPlayerPrefs.singleton.GetArray<eDifficultyLevels>(m_chapterTitleAchievedMaxDifficultyString);
            m_loadGameWarningDisplayed = (PPPlayerPrefs.singleton.GetInt(m_loadGameWarningDisplayedString) == 1) ? true : false;
        }

        if (settingsVersion >= 22) {
            m_tobiiTutorialOn = (PPPlayerPrefs.singleton.GetInt(m_tobiiTutorialOnString) == 1) ? true : false;
        }

        if (settingsVersion >= 23) {
            // A missing key gives string.Empty, so nothing is restored and the current bindings
            // stay.
            mv_bindingsSaveData = PPPlayerPrefs.singleton.GetString(m_bindingsString, string.Empty);
            if (mv_bindingsSaveData != string.Empty) {
                RestoreBindings();
            } else {
                Debug.Log("Bindings string is empty quote!  This is OK if the controls screen has never been visisted since settings were last reset.");
            }
        }

        // Fetched outside the version blocks because both the version 24 and version 27 blocks use
        // AlarmSystem.
        GameObject CS = GameObject.FindGameObjectWithTag("CentralSystems");
        AlarmSystem alarmSystem = CS.GetComponent<AlarmSystem>();

        if (settingsVersion >= 24) {
            CentralManager cManager = CS.GetComponent<CentralManager>();
            // These loaded volumes go to the CentralManager and AlarmSystem setters. This block
            // does not assign m_musicVolume, m_sfxVolume, m_conversationVolume or m_paVolume
            // itself.
            cManager.SetMusicVolume(PPPlayerPrefs.singleton.GetFloat(m_musicVolumeString) );
            cManager.SetSFXVolume(PPPlayerPrefs.singleton.GetFloat(m_sfxVolumeString) );
            cManager.SetConversationVolume(PPPlayerPrefs.singleton.GetFloat(m_conversationVolumeString) );
            alarmSystem.SetPAVoicesVolume(PPPlayerPrefs.singleton.GetFloat(m_paVolumeString) );
        }

        if (settingsVersion >= 25) {
            // Restores the debug cheat state saved by SetPrefValues.
            m_debugCheats.m_spawnSetUsedLastTime = PPPlayerPrefs.singleton.GetInt(m_spawnSetUsedLastTimeString);
            m_debugCheats.m_npcObjectiveLastTime = (NPCName)(PPPlayerPrefs.singleton.GetInt(m_npcObjectiveLastTimeString));
        }

        if (settingsVersion >= 26) {
            // Going through SetVsync means a stored value outside 0 to 2 is logged and ignored,
            // leaving vsync at the reset level.
            SetVsync( PPPlayerPrefs.singleton.GetInt(m_vsyncSettingString) );
        }

        if (settingsVersion >= 27) {
            mv_totalGameplayTime = PPPlayerPrefs.singleton.GetFloat(m_totalGameplayTimeString);
            // Temp hack for handling backwards compatibility in the event we change the dialog array size in development
            if (mv_dialogSetLastPlayed.Length != 15) {
                // Only logs an error; the load below still runs.
                Debug.LogError("Dialog Set Last Played length is wrong BEFORE load!");
            }
            int[] loadedDialogSetLastPlayed = PPPlayerPrefs.singleton.GetArray<int>(m_dialogSetLastPlayedString);
            // A stored array of any other length is rejected, leaving the 15-slot array from
            // DefaultPlayerSavedData in place.
            if (loadedDialogSetLastPlayed.Length == 15) {
                mv_dialogSetLastPlayed = loadedDialogSetLastPlayed;
            } else {
                Debug.LogError("Loaded int array for dialogsetlast played did not match desired length!");
            }
            if (mv_dialogSetLastPlayed.Length != 15 ) {
                Debug.LogError("Dialog Set Last Played length is wrong after load!");
            }
            float[] loadedDialogSetLastPlayedTime = PPPlayerPrefs.singleton.GetArray<float>(m_dialogSetLastPlayedTimeString);
            // Same 15-entry rule for the times, checked on its own. One array can therefore load
            // while the other keeps its defaults.
            if (loadedDialogSetLastPlayedTime.Length == 15) {
                mv_dialogSetLastPlayedTime = loadedDialogSetLastPlayedTime;
            } else {
                Debug.LogError("Loaded float array for dialogsetlast played time did not match desired length!");
            }
            // Unlike the two arrays above, this array is taken at any length. It is then copied
            // into the alarm system.
            mv_lineRecentlyPlayed = PPPlayerPrefs.singleton.GetArray<string>(m_lineRecentlyPlayedString);
            alarmSystem.CopyRecentlyPlayedFromSettings();
        }

        if(settingsVersion >= 28){
            // Falls back to 0 (false) when the key is missing.
            m_rockThrowButtonsChangedMessageDisplayed = PPPlayerPrefs.singleton.GetInt(m_rockThrowButtonsChangedMessageDisplayedString, 0) == 1;
        }

        // Applied after every block so that it wins over any loaded value. This cheat forces
        // m_orientToMouseMovementOn on, while SetToDefaultSettings forces tank movement off under
        // the same cheat.
        if (m_debugCheats.m_disableMouseControlOption) {
            m_orientToMouseMovementOn = true;
        }
    }

    /// <summary>
    /// When no CentralSystems object is found, the language is only recorded here and no
    /// localization switch happens.
    /// </summary>
    private void ChangeLanguage( eLanguages languageToSet ) {
        GameObject CS = GameObject.FindGameObjectWithTag("CentralSystems");
        if (CS != null) {
            PPStrings m_PPStrings = CS.GetComponent<PPStrings>();            
            m_PPStrings.SetLocalizationLanguage( languageToSet, false );
        }
        mv_currentLanguage = languageToSet;
    }


    /// <summary>
    /// Does nothing when the action set is null or the bindings string is empty. Otherwise the
    /// action set loads the string and refreshes its remapped controller controls.
    /// </summary>
    public void RestoreBindings() {
        GameInput gi = GameInput.GetGameInput();
        if (gi.m_actionSet != null && mv_bindingsSaveData != string.Empty) {
            gi.m_actionSet.Load( mv_bindingsSaveData);
            gi.m_actionSet.UpdateRemappedControllerControls();
        }
    }

    /// <summary>
    /// Prints values straight from the prefs store, not from these fields, and covers only the
    /// version and five keys.
    /// </summary>
    protected void DebugPrefValues() {        
        Debug.Log("SAVED SETTINGS VERSION = " + PPPlayerPrefs.singleton.GetInt(m_settingsVersionNumberString));

        Debug.Log("m_tutorialTextOn = " + (PPPlayerPrefs.singleton.GetInt(m_tutorialTextOnString) == 1));
        Debug.Log("m_masterVolume = " + PPPlayerPrefs.singleton.GetFloat(m_masterVolumeString));
        Debug.Log("m_tobiicOn = " + (PPPlayerPrefs.singleton.GetInt(m_tobiiOnString) == 1));

        Debug.Log("m_lastPlayedScenario = " + PPPlayerPrefs.singleton.GetInt(m_lastPlayedScenarioString));
        Debug.Log("m_completedTutorialSection = " + (PPPlayerPrefs.singleton.GetInt(m_completedTutorialSectionString) == 1));
        Debug.Log("Not printing everything!  DEV2 stopped updating this.");
    }


    /// This action is called from the options screen to save settings.  
    public void SaveSettings() {
        // SetPrefValues writes options and progress together, and Save then persists the store.
        // Every save therefore rewrites both.
        Debug.Log("Save settings called!");        
        SetPrefValues();
        PPPlayerPrefs.singleton.Save();
    }

    protected void OnPrefsDeleted() {
        // Unsubscribes first so it runs once per deletion. It calls Save without calling
        // SetPrefValues first.
        SaveLoad.singleton.d_DeleteCorruptPrefsSucceeded -= OnPrefsDeleted;
        PPPlayerPrefs.singleton.Save();
    }


    /// assigns settings according to player prefs once they are loaded
    public void LoadSettings() {
        // Called from OnPrefsLoaded. Calling it again re-reads the store over any unsaved changes
        // in memory.
        GetPrefValues();        
    }

    /// call when player finishes tutorial to save that data
    public void SetTutorialSectionCompleted( ) {
        // Saves at once, so every other option and progress value in memory is written to prefs as
        // well.
        m_completedTutorialSection = true;

        //shut off tobii for the tutorial if it's still on
        m_tobiiTutorialOn = false;

        SaveSettings();
    }

    /// <summary>
    /// The index is passed through unchanged, with a fixed progress value of 100.
    /// </summary>
    public void AwardAchievement(int iAchIndex)
    {
        if (m_achievementPlatform != null)
        {
            m_achievementPlatform.AwardAchievement(iAchIndex, 100.0f);
        }
        else
        {
            Debug.LogError("Achievement award attempted but achievement platform was null.");
        }
    }

    private void SetupAchievementPlatform()
    {
        // GOG Galaxy is used when its manager is already initialized; otherwise the choice falls
        // back to Steam. This runs once, from Awake.
        if (GogGalaxyManager.IsInitialized())
        {
            Debug.Log("Achievement platform is GOG Galaxy");
            m_achievementPlatform = new GOGAchievementPlatform();
        }
        else
        {
            Debug.Log("Achievement platform is Steam");
            m_achievementPlatform = new SteamAchievementPlatform();
        }

        if (m_achievementPlatform != null)
        {
            m_achievementPlatform.Initialize();
        }
    }
}
