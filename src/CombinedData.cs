/*
 * Pairs one save's game data with its metadata so both travel as one serializable object; the
 * empty constructor leaves both fields null.
 */
using System;
using UnityEngine;


[Serializable]
public class CombinedData
{
  public SaveData saveData;
  public SaveMetaData saveMetaData;
  
  public CombinedData() { }
  public CombinedData(SaveData sData, SaveMetaData sMData)
  {
    saveData = sData;
    saveMetaData = sMData;
  }

}
