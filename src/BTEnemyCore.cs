using BehaviorDesigner.Runtime;
using UnityEngine;

public enum eAIActivity
{
	Idle,
	Conversation
}

public enum eSpecialNPCType
{
	none,
	Alex,
	Isaac,
	Rebecca
}

/// <summary>
/// An NPC's core: its voice (an AudioSource on the NPC), its AI activity and AI behavior tree, and
/// whether it is awake, unconscious, dead or carried by the player.
/// </summary>
public class BTEnemyCore : MonoBehaviour
{
	public eSpecialNPCType m_speicalNPCType = eSpecialNPCType.none;
	public PPObjectives m_myMeetObjective = PPObjectives.unset;
	public BehaviorTree m_aiBehaviorTree;
	public eAIActivity m_defaultAIActivity = eAIActivity.Idle;
	public float m_unconsciousDuration = 30f;	// seconds down after being dropped, times the player's subdue multiplier

	[HideInInspector]
	public bool mv_usePlayerSeenWaypoint = true;
	[HideInInspector]
	public eAIActivity mv_currentAIActivity;
	[HideInInspector]
	public bool mv_talkedToPlayer = false;
	[HideInInspector]
	public bool mv_isDead = false;
	[HideInInspector]
	public float mv_unconsciousUntil = -1f;	// clock time the NPC wakes up
	private bool mv_carriedByPlayer = false;

	private AudioSource m_audioSource;
	private PPClock m_clock;
	private SavedSettings m_savedSettings;
	private GameObject m_player;

	void Awake()
	{
		m_audioSource = GetComponent<AudioSource>();
		m_clock = GameObject.FindGameObjectWithTag("CentralSystems").GetComponent<PPClock>();
		m_savedSettings = GameObject.FindGameObjectWithTag("GameController").GetComponent<SavedSettings>();
		m_player = GameObject.FindGameObjectWithTag("Player");
		mv_currentAIActivity = m_defaultAIActivity;
	}

	/// <summary>
	/// Says a line from the NPC at the given volume, scaled by the conversation and master volumes.
	/// </summary>
	public void PlayDialogOnMe(AudioClip clip, float volume)
	{
		m_audioSource.clip = clip;
		m_audioSource.volume = volume * m_savedSettings.m_conversationVolume * m_savedSettings.m_masterVolume;
		m_audioSource.Play();
	}

	public void StopDialog()
	{
		m_audioSource.Stop();
	}

	/// <summary>
	/// Starts an activity that lasts until another one starts (the one caller passes a duration of
	/// -1). facePlayer turns the NPC toward the player.
	/// </summary>
	public void DoAIActivity(eAIActivity activity, float duration, bool facePlayer)
	{
		mv_currentAIActivity = activity;

		if (facePlayer)
		{
			Vector3 toPlayer = m_player.transform.position - transform.position;
			toPlayer.y = 0f;
			if (toPlayer.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(toPlayer);
			}
		}
	}

	public void DoDefaultAIActivity()
	{
		mv_currentAIActivity = m_defaultAIActivity;
	}

	/// <summary>
	/// Restarts the AI tree from its root, and the NPC goes back to its default activity.
	/// </summary>
	public void ResetBehaviorTree()
	{
		if (m_aiBehaviorTree != null)
		{
			m_aiBehaviorTree.DisableBehavior(false);
			m_aiBehaviorTree.EnableBehavior();
		}
		DoDefaultAIActivity();
	}

	public void ReportTalkedTo()
	{
		mv_talkedToPlayer = true;
	}

	public bool IsDead()
	{
		return mv_isDead;
	}

	public bool IsUnconsciousOrDead()
	{
		return mv_isDead || mv_carriedByPlayer || mv_unconsciousUntil > m_clock.time;
	}

	public void PlayerPickup()
	{
		mv_carriedByPlayer = true;
		StopDialog();
		GetComponent<BTEnemySight>().enabled = false;	// the carried body is out of the world until dropped
	}

	/// <summary>
	/// A dropped body that is not dead stays down for the unconscious duration times the player's
	/// subdue multiplier.
	/// </summary>
	public void PlayerDrop(float subdueMultiplier)
	{
		mv_carriedByPlayer = false;
		GetComponent<BTEnemySight>().enabled = true;
		if (!mv_isDead)
		{
			mv_unconsciousUntil = m_clock.time + m_unconsciousDuration * subdueMultiplier;
		}
	}
}
