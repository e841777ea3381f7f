// Stand-in for Behavior Designer's Task, its TaskStatus and task attributes (not the real library): a node of a BehaviorTree.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute(string category)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskDescriptionAttribute : Attribute
	{
		public TaskDescriptionAttribute(string description)
		{
		}
	}

	public abstract class Task
	{
		// The tree that runs this task; set before OnAwake.
		public BehaviorTree Owner;

		public virtual void OnAwake() {}
		public virtual void OnStart() {}
		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
		public virtual void OnEnd() {}
		public virtual void OnReset() {}
		public virtual void OnDrawGizmos() {}

		// Looks on the GameObject that holds the owning tree.
		protected T GetComponent<T>()
		{
			return Owner.GetComponent<T>();
		}
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}
}
