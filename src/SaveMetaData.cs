/*
 * Collects save-slot metadata from scene objects into a list of string key/value pairs and reads
 * it back as typed values. CreateSaveData rebuilds the list from the random seed, clock,
 * difficulty, tutorial flag, spawn index, narrative scenario, endings count, spawn save id and
 * player appearance. It then stores the object manager's own metadata. Each getter finds the first
 * pair with its key and converts the string back. A missing key yields a null value, which Convert
 * turns into 0 or false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class SaveMetaData
{
  /// <summary>
  /// All values are strings, and enums are written as their integer value.
  /// </summary>
  private List<KeyValuePair<string, string>> m_metaData;
  private PPObjectManagerSaveData m_ppObjectSaveData;

  /// <summary>
  /// These key strings are what is stored. Changing one makes that value in earlier saves
  /// unreadable, so its getter falls back to 0 or false.
  /// </summary>
  const string RANDOM_SEED_KEY = "randomSeedKey";
  const string TIME_KEY = "time";
  const string DIFFICULTY_KEY = "difficulty";
  const string NARRATIVE_SCENARIO_KEY = "narrativeScenario";
  const string ENDINGS_ACHIEVED_KEY = "endingsAchievedCount";
  const string STARTEDINTUTORIAL_KEY = "startedInTutotiral";
  const string STARTINGSPAWNLOCATIONINDEX_KEY = "startindSpawnLocationIndex";
  const string LAST_SPAWN_SAVE_ID_KEY = "lastSpawnSaveId";
  const string PLAYERGENDER_KEY = "genderSave";
  const string PLAYERSKINSHADE_KEY = "skinShadeSave";
  public SaveMetaData()
  {
    m_metaData = new List<KeyValuePair<string, string>>();
  }


  public void CreateSaveData(PPObjectManager ppObjectManager, int lastSpawnSaveId)
  {
    // Starting a new list means repeated calls replace entries rather than duplicate them.
    m_metaData = new List<KeyValuePair<string, string>>();

    // seed is stored in DebugCheats
    GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
    DebugCheats debugCheats = gameController.GetComponent<DebugCheats>();
    if (gameController != null)
    {
      int currentSeed = debugCheats.GetStoredRandomSeed();
      KeyValuePair<string, string> seedPair = new KeyValuePair<string, string>(SaveMetaData.RANDOM_SEED_KEY, currentSeed.ToString());
      m_metaData.Add(seedPair);
    }

    // time
    GameObject centralSystemObject = GameObject.FindGameObjectWithTag("CentralSystems");
    if (centralSystemObject != null)
    {
      PPClock ppClockComponent = centralSystemObject.GetComponent<PPClock>();
      // Time is written with ToString, and GetTime reads it back as a double.
      KeyValuePair<string, string> timePair = new KeyValuePair<string, string>(SaveMetaData.TIME_KEY, ppClockComponent.time.ToString());
      m_metaData.Add(timePair);
    }

    // difficulty
    DifficultyLevelManager diffManager
        = centralSystemObject.GetComponent<DifficultyLevelManager>();
    if (diffManager != null)
    {
      eDifficultyLevels diffLevel = diffManager.mv_currentDifficultyLevel;
      // Example: a difficulty whose enum value is 2 is saved as "2", and GetDifficulty casts 2
      // back to the enum.
      string diffString = ((int)diffLevel).ToString();
      KeyValuePair<string, string> diffLevelPair
          = new KeyValuePair<string, string>(SaveMetaData.DIFFICULTY_KEY, diffString);
      m_metaData.Add(diffLevelPair);
    }
    
    // whether started in tutorial
		LevelSpawnController lvlSpawnController = GameObject.FindGameObjectWithTag("LevelSpawnController").GetComponent<LevelSpawnController>();
		// The flag is stored as bool.ToString(), for example "True", which Convert.ToBoolean
		// parses back in GetStartedInTutorial.
		bool startedInTut = lvlSpawnController.mv_startedGameInTutorial;
    string startedInTutString = startedInTut.ToString();
    KeyValuePair<string, string> startedInTutKeyPair
          = new KeyValuePair<string, string>(SaveMetaData.STARTEDINTUTORIAL_KEY, startedInTutString);
    m_metaData.Add(startedInTutKeyPair);
    
    // starting spawn location index
		int startingSpawnSetIndex = debugCheats.m_spawnSetUsedLastTime;
    // The index comes from the debug cheats component's record of the spawn set used last time.
    string startingSpawnLocationString = startingSpawnSetIndex.ToString();
    KeyValuePair<string, string> startingSpawnLocationKeyPair
          = new KeyValuePair<string, string>(SaveMetaData.STARTINGSPAWNLOCATIONINDEX_KEY, startingSpawnLocationString);
    m_metaData.Add(startingSpawnLocationKeyPair);

    // narrative scenario
    MoralitySystem moralities = centralSystemObject.GetComponent<MoralitySystem>();
    if (moralities != null)
    {
      // The scenario is whatever the morality system's method returns at save time.
      eNarrativeScenario scenario = moralities.GetScenarioFromPreacherMoralities();
      string scenarioString = ((int)scenario).ToString();
      KeyValuePair<string, string> scenarioPair
          = new KeyValuePair<string, string>(SaveMetaData.NARRATIVE_SCENARIO_KEY, scenarioString);
      m_metaData.Add(scenarioPair);
    }

    // endings achieved
    SavedSettings settings = gameController.GetComponent<SavedSettings>();
    if (settings != null)
    {
      int endingsAchieved = settings.m_endingsAchievedCount;
      string endingsAchievedString = endingsAchieved.ToString();
      KeyValuePair<string, string> endingsPair
          = new KeyValuePair<string, string>(SaveMetaData.ENDINGS_ACHIEVED_KEY, endingsAchievedString);
      m_metaData.Add(endingsPair);
    }
    
    // lastSpawnSaveId
    KeyValuePair<string, string> lastSpawnSaveIdPair
          = new KeyValuePair<string, string>(SaveMetaData.LAST_SPAWN_SAVE_ID_KEY, lastSpawnSaveId.ToString());
    // Unlike the other values, which are read from the scene, this id comes from the caller.
    m_metaData.Add(lastSpawnSaveIdPair);

    // playerchar stuff
    PlayerCharSetup playerSetup = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCharSetup>();
    // Gender and skin shade are written only when the player object has a setup component;
    // otherwise their getters return enum value 0.
    if (playerSetup != null)
    {
      string genderString = ((int)playerSetup.mv_gender).ToString();
      KeyValuePair<string, string> genderPair
          = new KeyValuePair<string, string>(SaveMetaData.PLAYERGENDER_KEY, genderString);
      m_metaData.Add(genderPair);
      
      string skinShadeString = ((int)playerSetup.mv_skinShade).ToString();
      KeyValuePair<string, string> skinShadePair
          = new KeyValuePair<string, string>(SaveMetaData.PLAYERSKINSHADE_KEY, skinShadeString);
      m_metaData.Add(skinShadePair);
    }

    // PPObjectManagerSaveData
    m_ppObjectSaveData = ppObjectManager.CreateSaveMetaData();
  }


  public int GetSeed()
  {
    // Parses the decimal string that CreateSaveData wrote; for example, "12345" becomes 12345.
    return Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.RANDOM_SEED_KEY)).Value);
  }


  public float GetTime()
  {
    // Parsed as a double, then narrowed to float.
    return (float)Convert.ToDouble(m_metaData.Find(e => (e.Key == SaveMetaData.TIME_KEY)).Value);
  }


  public eDifficultyLevels GetDifficulty()
  {
    return (eDifficultyLevels)(Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.DIFFICULTY_KEY)).Value));
  }
  
  
  public bool GetStartedInTutorial()
  {
    return Convert.ToBoolean(m_metaData.Find(e => (e.Key == SaveMetaData.STARTEDINTUTORIAL_KEY)).Value);
  }
  
  
  public int GetStartingSpawnLocationIndex()
  {
    return Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.STARTINGSPAWNLOCATIONINDEX_KEY)).Value);
  }

  public ePlayerGender GetGender()
  {
    return (ePlayerGender)(Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.PLAYERGENDER_KEY)).Value));
  }

  public ePlayerSkinShade GetSkinShade()
  {
    return (ePlayerSkinShade)(Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.PLAYERSKINSHADE_KEY)).Value));
  }

  public eNarrativeScenario GetNarrativeScenario()
  {
    return (eNarrativeScenario)(Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.NARRATIVE_SCENARIO_KEY)).Value));
  }


  public int GetEndingsAchievedCount()
  {
    return Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.ENDINGS_ACHIEVED_KEY)).Value);
  }
  
  public int GetLastSpawnSaveId()
  {
    return Convert.ToInt32(m_metaData.Find(e => (e.Key == SaveMetaData.LAST_SPAWN_SAVE_ID_KEY)).Value);
  }


  /// <summary>
  /// Returns what CreateSaveData last stored; this is null on an instance that was never filled.
  /// </summary>
  public PPObjectManagerSaveData GetPPObjectManagerSaveData()
  {
    return m_ppObjectSaveData;
  }

}
