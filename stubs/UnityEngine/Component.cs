// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the real engine); the messages (Awake, Start, Update ...) are sent by EngineHost.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject mv_gameObject;
		[NonSerialized] internal bool mv_awoken;

		public GameObject gameObject
		{
			get { return mv_gameObject; }
		}

		public Transform transform
		{
			get { return mv_gameObject.transform; }
		}

		public override string name
		{
			get { return mv_gameObject.name; }
			set { mv_gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return mv_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return mv_gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool mv_enabled = true;
		// True while enabled, awake and on an object active in the hierarchy.
		[NonSerialized] internal bool mv_enabledState;

		public bool enabled
		{
			get { return mv_enabled; }
			set
			{
				mv_enabled = value;
				EngineHost.UpdateEnabledState(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return mv_enabledState; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool mv_started;
	}
}
