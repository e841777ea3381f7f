using System;


/// The game state part of a save (CombinedData holds it beside the SaveMetaData).
[Serializable]
public class SaveData
{
}
