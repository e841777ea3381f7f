// Stand-in for the Unity engine's Object (not the real engine): name, Destroy at the end of the frame, Instantiate, and the == / bool rules for destroyed objects.
using System;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string mv_name;
		[NonSerialized] internal bool mv_destroyed;

		public virtual string name
		{
			get { return mv_name; }
			set { mv_name = value; }
		}

		internal static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.mv_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Takes effect at the end of the current frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				EngineHost.mv_pendingDestroys.Add(obj);
			}
		}

		// The copy keeps the original's world position and rotation.
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)EngineHost.Clone(original, true, position, rotation);
		}
	}
}
