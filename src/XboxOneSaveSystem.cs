/*
 * Save system for the Xbox One platform that refuses every operation except Update in this build.
 * Each other override calls ReportWrongPlatformError, which throws, so the first such call fails.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;


public class XboxOneSaveSystem : BaseSaveSystem
{
  private static XboxOneSaveSystem m_instance;

  public XboxOneSaveSystem()
  {
  }

  /// <summary>
  /// Left empty, unlike the other overrides, so a per-frame tick on this system does not throw.
  /// </summary>
  public override void Update()
  {
    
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


  public override void SavePlayerPrefs(byte[] prefsDataAsByteArray)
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
    // Always throws; the overrides return void, so this exception is the only signal callers get.
    throw new Exception("Xbox One save system should not be used on non-Xbox One builds!");
  }

  public static XboxOneSaveSystem singleton
  {
    get
    {
      // Creates one shared instance on first access.
      if (m_instance == null)
      {
        m_instance = new XboxOneSaveSystem();
      }

      return m_instance;
    }
  }
}
