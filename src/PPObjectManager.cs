/// The game's object manager; SaveMetaData asks it for its save metadata.
public class PPObjectManager
{
	public PPObjectManagerSaveData CreateSaveMetaData()
	{
		return new PPObjectManagerSaveData();
	}
}
