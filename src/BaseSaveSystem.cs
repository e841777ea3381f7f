/*
 * Each abstract operation returns nothing, and its outcome arrives later as one of the events,
 * raised by a subclass through the matching protected Raise method. Every Raise method checks for
 * subscribers first, so raising an event with no listener does nothing. Only the system-error path
 * also logs, through Debug.LogError, whether or not anyone listens.
 */
using System;
using UnityEngine;


/// A platform's storage for the save game and the player prefs. The platform calls back through the Raise methods,
/// which fire the events below.
public abstract class BaseSaveSystem
{
  /// <summary>
  /// Carries the answer to ExistsAsync: whether saved data exists.
  /// </summary>
  public event Action<bool> d_ExistResult;
  public event Action d_SaveSucceeded;
  public event Action<bool> d_SaveFailed;
  /// <summary>
  /// Fired with an error code and message; RaiseSaveSystemError logs them before firing.
  /// </summary>
  public event Action<SaveSystemErrorCodes, string> d_SaveSystemError;
  public event Action<byte[]> d_DataLoaded;
  public event Action<byte[]> d_PlayerPrefsLoaded;
  public event Action d_PlayerPrefsSaveSucceeded;
  public event Action<SaveSystemErrorCodes, string> d_PlayerPrefsSaveFailed;


  public abstract void Update();
  public abstract void Initialize();
  public abstract void Terminate();
  public abstract void ExistsAsync();
  /// <summary>
  /// withDialog is passed through by implementations; RaiseSaveFailed carries the same flag to
  /// listeners.
  /// </summary>
  public abstract void Delete(bool withDialog = false);
  public abstract void DeletePrefs();
  public abstract void Save(byte[] saveDataAsByteArray);
  public abstract void LoadSaveData();
  public abstract void LoadPlayerPrefs();
  public abstract void SavePlayerPrefs(byte[] saveDataAsByteArray);


  protected void RaiseExistResult(bool exists)
  {
    if (d_ExistResult != null)
    {
      d_ExistResult(exists);
    }
  }


  protected void RaiseSaveSucceeded()
  {
    if (d_SaveSucceeded != null)
    {
      d_SaveSucceeded();
    }
  }


  protected void RaiseSaveFailed(bool withDialog)
  {
    if (d_SaveFailed != null)
    {
      d_SaveFailed(withDialog);
    }
  }


  protected void RaiseSaveSystemError(SaveSystemErrorCodes errorCode, string message)
  {
    // The log comes before the handlers run, so the error is recorded even when nothing
    // subscribes.
    Debug.LogError("Save system error " + errorCode + ": " + message);
    if (d_SaveSystemError != null)
    {
      d_SaveSystemError(errorCode, message);
    }
  }


  protected void RaiseDataLoaded(byte[] saveData)
  {
    if (d_DataLoaded != null)
    {
      d_DataLoaded(saveData);
    }
  }


  protected void RaisePlayerPrefsLoaded(byte[] prefsData)
  {
    if (d_PlayerPrefsLoaded != null)
    {
      d_PlayerPrefsLoaded(prefsData);
    }
  }


  protected void RaisePlayerPrefsSaveSucceeded()
  {
    if (d_PlayerPrefsSaveSucceeded != null)
    {
      d_PlayerPrefsSaveSucceeded();
    }
  }


  protected void RaisePlayerPrefsSaveFailed(SaveSystemErrorCodes errorCode, string message)
  {
    if (d_PlayerPrefsSaveFailed != null)
    {
      d_PlayerPrefsSaveFailed(errorCode, message);
    }
  }
}
