using System;
using UnityEngine;
using System.Collections.Generic;


/// The game's key/value prefs. Kept in memory, written as bytes through the platform save system by Save and
/// read back by Load, which ends in d_PlayerPrefsLoaded.
public class PPPlayerPrefs
{
  private static PPPlayerPrefs m_instance;

  private Dictionary<string, object> mv_prefs = new Dictionary<string, object>();
  private bool mv_waitingForLoad = false;

  public event Action d_PlayerPrefsLoaded;

  public PPPlayerPrefs()
  {
    SaveLoad.singleton.m_saveSystem.d_PlayerPrefsLoaded += OnPlayerPrefsLoaded;
  }


  public void Load()
  {
    mv_waitingForLoad = true;
    SaveLoad.singleton.m_saveSystem.LoadPlayerPrefs();

    // The PC save system raises nothing when there is no prefs file yet: the game starts from the defaults
    if (mv_waitingForLoad)
    {
      Debug.Log("No player prefs to load, using defaults");
      mv_waitingForLoad = false;
      mv_prefs = new Dictionary<string, object>();
      RaisePlayerPrefsLoaded();
    }
  }


  public void Save()
  {
    byte[] prefsData = Serializer.singleton.GetSerializedData<byte[]>(mv_prefs);
    SaveLoad.singleton.m_saveSystem.SavePlayerPrefs(prefsData);
  }


  protected void OnPlayerPrefsLoaded(byte[] prefsData)
  {
    mv_waitingForLoad = false;
    Dictionary<string, object> loadedPrefs = Serializer.singleton.GetDeserializedData<Dictionary<string, object>, byte[]>(prefsData);

    if (loadedPrefs == null)
    {
      Debug.LogError("Player prefs could not be read, deleting them");
      mv_prefs = new Dictionary<string, object>();
      SaveLoad.singleton.DeleteCorruptPrefs();
    }
    else
    {
      mv_prefs = loadedPrefs;
    }

    RaisePlayerPrefsLoaded();
  }


  protected void RaisePlayerPrefsLoaded()
  {
    if (d_PlayerPrefsLoaded != null)
    {
      d_PlayerPrefsLoaded();
    }
  }


  public void SetInt(string key, int value)
  {
    mv_prefs[key] = value;
  }


  public int GetInt(string key, int defaultValue = 0)
  {
    return Get(key, defaultValue);
  }


  public void SetFloat(string key, float value)
  {
    mv_prefs[key] = value;
  }


  public float GetFloat(string key, float defaultValue = 0f)
  {
    return Get(key, defaultValue);
  }


  public void SetString(string key, string value)
  {
    mv_prefs[key] = value;
  }


  public string GetString(string key, string defaultValue)
  {
    return Get(key, defaultValue);
  }


  // the stored value, or the default for a missing key
  private T Get<T>(string key, T defaultValue)
  {
    object value;
    if (mv_prefs.TryGetValue(key, out value))
    {
      return (T)value;
    }
    return defaultValue;
  }


  // arrays are stored and handed out as copies, so changing the caller's array doesn't change the prefs
  public void SetArray<T>(string key, T[] values)
  {
    mv_prefs[key] = values.Clone();
  }


  public T[] GetArray<T>(string key)
  {
    object value;
    if (mv_prefs.TryGetValue(key, out value))
    {
      return (T[])((T[])value).Clone();
    }
    return new T[0];
  }


  public static PPPlayerPrefs singleton
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new PPPlayerPrefs();
      }

      return m_instance;
    }
  }
}
