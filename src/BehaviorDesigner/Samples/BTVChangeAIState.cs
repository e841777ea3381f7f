/*
 * Applies a one-shot batch of AI and player state changes when the task starts, then reports
 * success on its first update. Each field left at its sentinel value (count or NotSet) leaves that
 * state untouched, so a node changes only what it is configured for.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
	{
	[TaskCategory("WN Voice")]
	[TaskDescription("Change various state options on the AI")]
	public class BTVChangeAIState : Action
		{
		public bool					m_makeHostile = false;
		public bool					m_enableFollowOption = false;
		
		/// <summary>
		/// count is the "leave unchanged" value; any other state is passed to
		/// ChangeConversationState.
		/// </summary>
		public eConversationState	m_setConversationState = eConversationState.count;
		
		/// <summary>
		/// NotSet leaves the flag alone; True sets it true, and any other set value sets it false.
		/// </summary>
		public eLogicState			mv_setCanReceiveObjects = eLogicState.NotSet;
		
		/// <summary>
		/// Each of these three is passed to SetDesiredObjectState with the slot number in its name:
		/// 0, 1 or 2.
		/// </summary>
		public eGiveObjectState 	m_setReceiveObject0State = eGiveObjectState.NotSet;
		public eGiveObjectState 	m_setReceiveObject1State = eGiveObjectState.NotSet;
		public eGiveObjectState 	m_setReceiveObject2State = eGiveObjectState.NotSet;
		public eGiveObjectState 	m_setGunGiveState = eGiveObjectState.NotSet;
		public eGiveObjectState 	m_setJoinCultState = eGiveObjectState.NotSet;
		
		public eLogicState			m_giveIsaacRebeccaMap = eLogicState.NotSet;
		
		public override void OnStart()
			{
			BTEnemySight enemySight = GetComponent<BTEnemySight>();
			BTVoiceManager voiceManager = GetComponent<BTVoiceManager>();
			GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");
			PlayerInventory playerInventory = playerObject.GetComponent<PlayerInventory>();
			
			// Do this before getting killed to be sure of some behavior
			// (those bastards were ignoring the guns after it got picked up the first time... argh)
			if (m_makeHostile)
				{
				// We do this to make sure they don't guard 
				enemySight.MakeHostile();
				}				
				
			// All voice manager changes are skipped when the object has no BTVoiceManager.
			if (voiceManager)
				{
				if (m_enableFollowOption)
					voiceManager.mv_canBeAskedToFollowPlayer = true;

				if (m_setConversationState != eConversationState.count)
					voiceManager.ChangeConversationState(m_setConversationState);
					
				if (mv_setCanReceiveObjects != eLogicState.NotSet)
					voiceManager.mv_canReceiveObjectsNow = mv_setCanReceiveObjects == eLogicState.True;
					
				// Receive object states
				if (m_setReceiveObject0State != eGiveObjectState.NotSet)
					voiceManager.SetDesiredObjectState(0, m_setReceiveObject0State);
					
				if (m_setReceiveObject1State != eGiveObjectState.NotSet)
					voiceManager.SetDesiredObjectState(1, m_setReceiveObject1State);

				if (m_setReceiveObject2State != eGiveObjectState.NotSet)
					voiceManager.SetDesiredObjectState(2, m_setReceiveObject2State);
				
				if (m_setGunGiveState != eGiveObjectState.NotSet)
					voiceManager.mv_gunGiveState = m_setGunGiveState;
				if (m_setJoinCultState != eGiveObjectState.NotSet)
					voiceManager.mv_joinCultState = m_setJoinCultState;
				}

			// Only True gives the map; every other value leaves the inventory alone.
			if (m_giveIsaacRebeccaMap == eLogicState.True)
				playerInventory.GiveIsaacRebeccaMap();
			}

		/// <summary>
		/// The task finishes on the first tick, since all of its work happens in OnStart.
		/// </summary>
		public override TaskStatus OnUpdate()
			{
			return TaskStatus.Success;	// We're done
			}
		
		public override void OnEnd()
			{
			}

		public override void OnReset() {}
		public override void OnDrawGizmos(){ }
		}
	}
