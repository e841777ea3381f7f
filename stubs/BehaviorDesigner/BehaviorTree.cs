// Stand-in for Behavior Designer's BehaviorTree component (not the real library): runs its tasks as one sequence, a step each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
	public class BehaviorTree : MonoBehaviour
	{
		// The root sequence: each task runs until it ends; a failure ends the tree, all successes make it succeed.
		public List<Task> m_tasks = new List<Task>();

		[NonSerialized] private TaskStatus mv_status = TaskStatus.Inactive;
		[NonSerialized] private int mv_currentTask;
		[NonSerialized] private bool mv_currentTaskStarted;
		[NonSerialized] private bool mv_tasksAwoken;

		public TaskStatus ExecutionStatus
		{
			get { return mv_status; }
		}

		public void EnableBehavior()
		{
			if (mv_status == TaskStatus.Running)
			{
				return;
			}

			if (!mv_tasksAwoken)
			{
				mv_tasksAwoken = true;
				foreach (Task task in m_tasks)
				{
					task.Owner = this;
					task.OnAwake();
				}
			}

			mv_currentTask = 0;
			mv_currentTaskStarted = false;
			mv_status = TaskStatus.Running;
		}

		// Ends the running task and stops; the next EnableBehavior starts again from the first task, paused or not.
		public void DisableBehavior(bool pause = false)
		{
			if (mv_status == TaskStatus.Running && mv_currentTaskStarted)
			{
				mv_currentTaskStarted = false;
				m_tasks[mv_currentTask].OnEnd();
			}

			mv_status = TaskStatus.Inactive;
		}

		void Update()
		{
			while (mv_status == TaskStatus.Running)
			{
				if (mv_currentTask >= m_tasks.Count)
				{
					mv_status = TaskStatus.Success;
					return;
				}

				Task task = m_tasks[mv_currentTask];
				if (!mv_currentTaskStarted)
				{
					mv_currentTaskStarted = true;
					task.OnStart();
				}

				TaskStatus taskStatus = task.OnUpdate();
				// A task may stop or restart its own tree while it updates; that already ended it.
				if (taskStatus == TaskStatus.Running || !mv_currentTaskStarted)
				{
					return;
				}

				mv_currentTaskStarted = false;
				task.OnEnd();
				if (mv_status != TaskStatus.Running)
				{
					return;
				}

				if (taskStatus == TaskStatus.Failure)
				{
					mv_status = TaskStatus.Failure;
					return;
				}

				mv_currentTask++;
			}
		}
	}
}
