using UnityEngine;

/// <summary>
/// The game clock the scripts read. It follows the engine's scaled time, so it stops whenever the
/// time scale is set to 0.
/// </summary>
public class PPClock : MonoBehaviour
{
	public float time
	{
		get { return Time.time; }
	}

	public float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public float fixedDeltaTime
	{
		get { return Time.fixedDeltaTime; }
	}
}
