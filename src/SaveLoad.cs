using System;
using UnityEngine;


/// Holds the platform's save system: erases the save game and deletes prefs that could not be read.
public class SaveLoad
{
  private static SaveLoad m_instance;

  public BaseSaveSystem m_saveSystem;

  public event Action d_DeleteCorruptPrefsSucceeded;

  public SaveLoad()
  {
    // PC build: save files in Application.persistentDataPath
    m_saveSystem = SteamSaveSystem.singleton;
    m_saveSystem.Initialize();
  }


  public void EraseCurrentSaveGame(bool withDialog)
  {
    m_saveSystem.Delete(withDialog);
  }


  public void DeleteCorruptPrefs()
  {
    m_saveSystem.DeletePrefs();
    Debug.Log("Corrupt player prefs deleted");
    if (d_DeleteCorruptPrefsSucceeded != null)
    {
      d_DeleteCorruptPrefsSucceeded();
    }
  }


  public static SaveLoad singleton
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new SaveLoad();
      }

      return m_instance;
    }
  }
}
