/// PlayerMovement's tutorial timers in a save game.
[System.Serializable]
public class PlayerMovementSaveData
{
	public float m_aimModeTime;
	public float m_sprintTime;
	public float m_sightConesTime;

	/// <summary>
	/// Leaves every timer at 0.
	/// </summary>
	public PlayerMovementSaveData()
	{}

	/// <summary>
	/// Assigns the three timers to the fields in the same order as the parameters.
	/// </summary>
	public PlayerMovementSaveData(float aimModeTime, float sprintTime, float sightConesTime)
	{
		m_aimModeTime = aimModeTime;
		m_sprintTime = sprintTime;
		m_sightConesTime = sightConesTime;
	}
}
