/*
 * Save system for the PlayStation platform that refuses every operation in this build. Every
 * override, Update included, calls ReportWrongPlatformError, which throws. Selecting this system
 * therefore fails on its very first call.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;


public class SonySaveSystem : BaseSaveSystem
{
  protected enum ESaveOpType
  {
    Save,
    SavePrefs,
    Delete,
    DeleteCorrupt,
    DeleteCorruptPrefs
  };

  private static SonySaveSystem m_instance;

  public SonySaveSystem()
  {
  }

  public override void Update()
  {
    ReportWrongPlatformError();
  }

  public override void Initialize()
  {
    ReportWrongPlatformError();
  }


  public override void LoadSaveData()
  {
    ReportWrongPlatformError();
  }


  public override void LoadPlayerPrefs()
  {
    ReportWrongPlatformError();
  }


  public override void SavePlayerPrefs(byte[] saveDataAsByteArray)
  {
    ReportWrongPlatformError();
  }


  public override void Save(byte[] saveDataAsByteArray)
  {
    ReportWrongPlatformError();
  }


  public override void Terminate()
  {
    ReportWrongPlatformError();
  }


  public override void ExistsAsync()
  {
    ReportWrongPlatformError();
  }


  public override void Delete(bool withDialog = false)
  {
    ReportWrongPlatformError();
  }
  
  public override void DeletePrefs()
  {
    ReportWrongPlatformError();
  }

  protected void ReportWrongPlatformError()
  {
    // Always throws. The overrides return void, so this exception is the only signal callers get.
    throw new Exception("PSN save system should not be used on non-PSN builds!");
  }

  public static SonySaveSystem singleton
  {
    // Lazily creates one shared instance on first access; the constructor does no work.
    get
    {
      if (m_instance == null)
      {
        m_instance = new SonySaveSystem();
      }

      return m_instance;
    }
  }
}
