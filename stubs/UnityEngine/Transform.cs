// Stand-in for the Unity engine's Transform (not the real engine): local position and rotation under a parent (no scale), world values derived from them, children.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Vector3 mv_localPosition;
		[NonSerialized] internal Quaternion mv_localRotation = Quaternion.identity;
		[NonSerialized] internal Transform mv_parent;
		[NonSerialized] internal List<Transform> mv_children = new List<Transform>();

		public Vector3 position
		{
			get { return (mv_parent == null) ? mv_localPosition : (mv_parent.rotation * mv_localPosition) + mv_parent.position; }
			set { mv_localPosition = (mv_parent == null) ? value : Quaternion.Inverse(mv_parent.rotation) * (value - mv_parent.position); }
		}

		public Quaternion rotation
		{
			get { return (mv_parent == null) ? mv_localRotation : mv_parent.rotation * mv_localRotation; }
			set { mv_localRotation = (mv_parent == null) ? value : Quaternion.Inverse(mv_parent.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Transform parent
		{
			get { return mv_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		// Reparenting can make the object active or inactive in the hierarchy (Awake and the enabled state follow).
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 oldPosition = position;
			Quaternion oldRotation = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (mv_parent != null)
			{
				mv_parent.mv_children.Remove(this);
			}
			mv_parent = newParent;
			if (newParent != null)
			{
				newParent.mv_children.Add(this);
			}
			if (worldPositionStays)
			{
				position = oldPosition;
				rotation = oldRotation;
			}
			EngineHost.ActivationChanged(gameObject, wasActive);
		}

		// A direct child by name.
		public Transform Find(string name)
		{
			foreach (Transform child in mv_children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + (turn * (position - point));
			rotation = turn * rotation;
		}
	}
}
