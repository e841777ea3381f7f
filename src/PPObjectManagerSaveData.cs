using System;


/// The object manager's part of the save metadata (SaveMetaData keeps it).
[Serializable]
public class PPObjectManagerSaveData
{
	public PPObjectManagerSaveData()
	{}
}
