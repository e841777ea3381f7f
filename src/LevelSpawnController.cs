using UnityEngine;

/// <summary>
/// Spawns the level's groups. Isaac and Rebecca's group waits inactive in the scene until it is
/// spawned.
/// </summary>
public class LevelSpawnController : MonoBehaviour
{
	public GameObject[] m_isaacRebeccaOurList;

	[HideInInspector]
	public bool mv_startedGameInTutorial;
	bool mv_isaacRebeccaSpawned = false;

	void Start()
	{
		SavedSettings savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
		// A player who has not finished the tutorial section starts the game in it.
		mv_startedGameInTutorial = !savedSettings.m_completedTutorialSection;
	}

	/// <summary>
	/// Spawns Isaac and Rebecca's group once; later calls do nothing.
	/// </summary>
	public void DoIsaacRebeccaOurList()
	{
		if (!mv_isaacRebeccaSpawned)
		{
			mv_isaacRebeccaSpawned = true;
			for (int i = 0; i < m_isaacRebeccaOurList.Length; i++)
			{
				m_isaacRebeccaOurList[i].SetActive(true);
			}
			Debug.Log("Isaac and Rebecca spawned");
		}
	}
}
