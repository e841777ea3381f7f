using UnityEngine;

/// <summary>
/// What an NPC sees and how it reacts. An NPC with m_turnOffPAWhenNear cuts the PA while the
/// player is near it (and while the player carries its body).
/// </summary>
public class BTEnemySight : MonoBehaviour
{
	public bool m_turnOffPAWhenNear = false;
	public float m_turnOffPADistance = 5f;

	[HideInInspector]
	public bool mv_reactingToChaosNow = false;
	[HideInInspector]
	public bool mv_hostile = false;
	[HideInInspector]
	public bool mv_playerInSight = false;

	private GameObject m_player;
	private BTVoiceManager m_PAVoiceManager;

	void Awake()
	{
		m_player = GameObject.FindGameObjectWithTag("Player");
		m_PAVoiceManager = GameObject.FindGameObjectWithTag("CentralSystems").GetComponent<BTVoiceManager>();
	}

	void Update()
	{
		if (m_turnOffPAWhenNear && (m_player.transform.position - transform.position).sqrMagnitude < m_turnOffPADistance * m_turnOffPADistance)
		{
			m_PAVoiceManager.TurnOffPAObjectNearby();
		}
	}

	public void MakeHostile()
	{
		mv_hostile = true;
	}

	public void SetPlayerInSight(bool inSight)
	{
		mv_playerInSight = inSight;
	}
}
