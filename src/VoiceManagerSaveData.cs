/*
 * A plain serializable record whose full constructor assigns each argument to the field of the
 * same name, in the same order. The empty constructor leaves the bools false, the numbers 0, each
 * enum at its first member, and the list and array null.
 */
using System.Collections.Generic;


/// BTVoiceManager's state in a save game.
[System.Serializable]
public class VoiceManagerSaveData
{
	public bool m_canBeTalkedToNow;
	public bool m_canReceiveObjectsNow;
	public bool m_canBeAskedToFollowPlayer;
	public bool m_followPlayer;
	public bool m_pauseFollowingPlayer;
	public List<eGiveObjectState> m_desiredObjectState;
	public eGiveObjectState m_gunGiveState;
	public eGiveObjectState m_joinCultState;
	public int m_currentDesiredObject;
	public bool m_stopWaypointTalking;
	public float m_currentVoiceEndTime;
	public eConversationState m_conversationState;
	public bool m_currentlyTalkingToPlayer;
	public bool m_voiceRunning;
	public float m_PAVoiceOfftime;
	public bool m_gameLogicPAVoiceOn;
	public bool[] m_convChoiceBankValid;

	public VoiceManagerSaveData()
	{}

	public VoiceManagerSaveData(bool canBeTalkedToNow, bool canReceiveObjectsNow, bool canBeAskedToFollowPlayer,
		bool followPlayer, bool pauseFollowingPlayer, List<eGiveObjectState> desiredObjectState,
		eGiveObjectState gunGiveState, eGiveObjectState joinCultState,
		int currentDesiredObject, bool stopWaypointTalking,
		float currentVoiceEndTime, eConversationState conversationState,
		bool currentlyTalkingToPlayer, bool voiceRunning,
		float PAVoiceOfftime, bool gameLogicPAVoiceOn, bool[] convChoiceBankValid)
	{
		m_canBeTalkedToNow = canBeTalkedToNow;
		m_canReceiveObjectsNow = canReceiveObjectsNow;
		m_canBeAskedToFollowPlayer = canBeAskedToFollowPlayer;
		m_followPlayer = followPlayer;
		m_pauseFollowingPlayer = pauseFollowingPlayer;
		// The list is kept by reference, so changes the caller makes to it afterwards show in this
		// save data.
		m_desiredObjectState = desiredObjectState;
		m_gunGiveState = gunGiveState;
		m_joinCultState = joinCultState;
		m_currentDesiredObject = currentDesiredObject;
		m_stopWaypointTalking = stopWaypointTalking;
		m_currentVoiceEndTime = currentVoiceEndTime;
		m_conversationState = conversationState;
		m_currentlyTalkingToPlayer = currentlyTalkingToPlayer;
		m_voiceRunning = voiceRunning;
		m_PAVoiceOfftime = PAVoiceOfftime;
		m_gameLogicPAVoiceOn = gameLogicPAVoiceOn;
		// The same holds for the array: the caller's array itself is stored, not a copy of its
		// entries.
		m_convChoiceBankValid = convChoiceBankValid;
	}
}
