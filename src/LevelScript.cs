using UnityEngine;

/// <summary>
/// A scripted level event. A request to set it off is carried out on its next Update.
/// </summary>
public class LevelScript : MonoBehaviour
{
	[HideInInspector]
	public int mv_timesSetOff = 0;
	bool mv_setOffRequested = false;

	public void RequestSetOffTrigger()
	{
		mv_setOffRequested = true;
	}

	void Update()
	{
		if (mv_setOffRequested)
		{
			mv_setOffRequested = false;
			mv_timesSetOff++;
			Debug.Log("LevelScript set off: " + gameObject.name);
		}
	}
}
