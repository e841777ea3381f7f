/*
 * File-based save system that keeps the game save and the player prefs as two binary files under
 * the application's persistent data path. Every operation completes synchronously and reports
 * through the base class's Raise methods rather than return values. Loads hand raw bytes to
 * RaiseDataLoaded or RaisePlayerPrefsLoaded, and writes report success, or failure with an error
 * code.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public class SteamSaveSystem : BaseSaveSystem
{
  private static SteamSaveSystem m_instance;
  /// <summary>
  /// Both paths are built once, when the class is first used.
  /// </summary>
  private static string m_saveFile = Application.persistentDataPath + "/TheChurchInTheDarknessSave.dat";
  private static string m_playerPrefsFile = Application.persistentDataPath + "/TheChurchInTheDarknessPrefs.dat";

  public SteamSaveSystem()
  {
  }


  /// <summary>
  /// Update, Initialize and Terminate have nothing to do for plain files.
  /// </summary>
  public override void Update()
  {
  }

  public override void Initialize()
  {
  }

  public override void Terminate()
  {
  }
  
  protected bool Exists(string filename)
  {
    return File.Exists(filename);
  }

  public override void ExistsAsync()
  {
    // The file check runs immediately, and RaiseExistResult is called before this method returns.
    RaiseExistResult(Exists(m_saveFile));
  }

  public override void Delete(bool withDialog = false)
  {
    // File.Delete does not throw when the file is already gone.
    File.Delete(m_saveFile);
  }
  
  public override void DeletePrefs()
  {
    File.Delete(m_playerPrefsFile);
  }

  public override void Save(byte[] saveDataAsByteArray)
  {
    try
    {
      // File.Create truncates any previous save, and the using block closes the file before
      // success is raised.
      using (FileStream file = File.Create(m_saveFile))
      {
        file.Write(saveDataAsByteArray, 0, saveDataAsByteArray.Length);
      }
      RaiseSaveSucceeded();
    }
    catch (SerializationException e)
    {
      RaiseSaveSystemError(SaveSystemErrorCodes.COULD_NOT_SERIALIZE_SAVE_FILE,
        "Failed to serialize: " + e.Message);
      // Both failure paths raise an error with a code, then a save failure with false.
      RaiseSaveFailed(false);
    }
    catch (Exception e)
    {
      RaiseSaveSystemError(SaveSystemErrorCodes.UNKNOWN_ERROR_SAVING,
        "Failed to serialize object to a file " + m_saveFile + " (Reason: " + e.ToString() + ")");
      RaiseSaveFailed(false);
    }
  }


  public override void LoadPlayerPrefs()
  {
    // A missing prefs file raises no event at all, unlike LoadSaveData, which raises
    // SAVE_FILE_MISSING.
    if (File.Exists(m_playerPrefsFile))
    {
      byte[] prefsDataAsByteArray = File.ReadAllBytes(m_playerPrefsFile);
      
      RaisePlayerPrefsLoaded(prefsDataAsByteArray);
    }
  }


  public override void SavePlayerPrefs(byte[] saveDataAsByteArray)
  {
    try
    {
      // WriteAllBytes replaces the whole prefs file in one call.
      File.WriteAllBytes(m_playerPrefsFile, saveDataAsByteArray);
      RaisePlayerPrefsSaveSucceeded();
    }
    catch (SerializationException e)
    {
      RaiseSaveSystemError(SaveSystemErrorCodes.COULD_NOT_SERIALIZE_PREFS_FILE,
        "Failed to serialize prefs: " + e.Message);
      RaisePlayerPrefsSaveFailed(SaveSystemErrorCodes.COULD_NOT_SERIALIZE_PREFS_FILE,
        string.Empty);
    }
    catch (Exception e)
    {
      RaiseSaveSystemError(SaveSystemErrorCodes.UNKNOWN_ERROR_SAVING,
        "Failed to write prefs file " + m_playerPrefsFile + " (Reason: " + e.ToString() + ")");
      // Unexpected failures pass the exception message on, while serialization failures pass an
      // empty string.
      RaisePlayerPrefsSaveFailed(SaveSystemErrorCodes.UNKNOWN_ERROR_SAVING, e.Message);
    }
  }


  public override void LoadSaveData()
  {
    if (Exists(m_saveFile))
    {
      byte[] saveData = File.ReadAllBytes(m_saveFile);

      // The raw bytes are handed on unparsed; decoding is up to the listener.
      RaiseDataLoaded(saveData);
    }
    else
    {
      RaiseSaveSystemError(SaveSystemErrorCodes.SAVE_FILE_MISSING, "Save/Load file missing: " + m_saveFile);
    }
  }


  public static SteamSaveSystem singleton
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new SteamSaveSystem();
      }

      return m_instance;
    }
  }
}
