/*
 * A condition that succeeds while the AlarmSystem on the same object reports the alarm on, and
 * otherwise fails. With m_isDeadBodyAlarm set, a dead body must also have been found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Samples
{
	[TaskCategory("WN PA Voice")]
	[TaskDescription("Is the alarm system going off?  Option for dead bodies")]
	public class PAVIsAlarmOn : Conditional
	{
		public bool m_isDeadBodyAlarm = false;
		private AlarmSystem   m_alarmSystem;
		
		public override void OnAwake()
		{
			m_alarmSystem = GetComponent<AlarmSystem>();
		}
		
		public override TaskStatus OnUpdate()
		{
			if (m_isDeadBodyAlarm)
			{
				if (m_alarmSystem.AlarmOn() && m_alarmSystem.mv_deadBodyFound)
					return TaskStatus.Success;
				return TaskStatus.Failure;
			}
			else
			{
				if (m_alarmSystem.AlarmOn())
					return TaskStatus.Success;
				return TaskStatus.Failure;
			}
		}
	}
}
