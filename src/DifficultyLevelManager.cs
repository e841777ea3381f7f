using UnityEngine;

public enum eDifficultyLevels
{
	Easy,
	Hard	// no sight cones
}

public class DifficultyLevelManager : MonoBehaviour
{
	[HideInInspector]
	public eDifficultyLevels mv_currentDifficultyLevel = eDifficultyLevels.Easy;

	/// <summary>
	/// Sight cones (vision mode) are shown on every difficulty except Hard.
	/// </summary>
	public bool DoSightCones()
	{
		return mv_currentDifficultyLevel != eDifficultyLevels.Hard;
	}
}
