/// A component whose state goes into a save game, as a string (json) or as bytes.
public interface ISaveDataContainer
{
  T GetSaveData<T>();
  void RestoreFromSave<T>(T data);
}
