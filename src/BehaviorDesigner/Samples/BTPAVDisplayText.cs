using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
   
namespace BehaviorDesigner.Samples
	{
	[TaskCategory("WN Voice")]
	[TaskDescription("Display some text - used in place of a voice over node for testing purposes")]
	public class BTPAVDisplayText : Action
		{
		public string						m_textToDisplay;
		public bool							m_doDefaultDuration = true;
		/// <summary>
		/// -1 with the default off means the task runs until something else stops it.
		/// </summary>
		public float						m_behaviorDurationTime = -1.0f;
		private float						m_behaviorTimeToEnd;
		
		private BTVoiceManager				m_voiceManager;
		private HUDManager					m_hudManager;
		
		public override void OnAwake()
			{
			m_hudManager = HUDManager.GetHudManager();
			m_voiceManager = GetComponent<BTVoiceManager>();
			}
		
		public override void OnStart()
			{			
			// The text always shows for 10 seconds, whatever duration the task itself uses.
			m_hudManager.DisplayScriptText(m_textToDisplay, 10.0f, false);

			// Do we bail after a pre-determined time?
			if (m_doDefaultDuration)
				m_behaviorTimeToEnd = Time.time + 10.0f;	// 10 seconds is just a failsafe so debug dialog doesn't hang around
			else if (m_behaviorDurationTime == -1.0f)
				m_behaviorTimeToEnd = -1.0f;
			else
				m_behaviorTimeToEnd = Time.time + m_behaviorDurationTime;
			}
		
		public override TaskStatus OnUpdate()
			{
			// When do we end?  Do we have a limited time to spend here?
			if (m_behaviorTimeToEnd != -1.0f && m_behaviorTimeToEnd < Time.time)
				return TaskStatus.Success;

			return TaskStatus.Running;	// We never end otherwise
			}
		
		public override void OnEnd()
			{
			// Marks the character as having spoken however the task ended, then clears the text.
			m_voiceManager.mv_conversationState = eConversationState.Spoke;
			m_hudManager.DisplayScriptText(string.Empty, 0.1f, false);
			m_behaviorTimeToEnd = -1.0f;
			}
		
		public override void OnReset(){}
		public override void OnDrawGizmos(){ }
		}
	}
