// Stand-in for the Unity engine's GameObject (not the real engine): name, tag, active state through the Transform hierarchy, components, find by tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> mv_components = new List<Component>();
		[NonSerialized] internal bool mv_activeSelf = true;
		[NonSerialized] Transform mv_transform;

		/// <summary>
		/// Any string can be assigned here, unlike Unity, which throws when the tag is not defined
		/// in the tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			mv_name = name;
			mv_transform = (Transform)AddComponentRaw(typeof(Transform));
			EngineHost.mv_objects.Add(this);
		}

		public Transform transform
		{
			get { return mv_transform; }
		}

		public bool activeSelf
		{
			get { return mv_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return mv_activeSelf && ((mv_transform.parent == null) || mv_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (mv_activeSelf != value)
			{
				bool wasActive = activeInHierarchy;
				mv_activeSelf = value;
				EngineHost.ActivationChanged(this, wasActive);
			}
		}

		internal Component AddComponentRaw(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.mv_gameObject = this;
			mv_components.Add(component);
			return component;
		}

		// Like the engine's serializer, null array, List<> and [Serializable] fields get empty instances; Awake runs if the object is active.
		public Component AddComponent(Type componentType)
		{
			Component component = AddComponentRaw(componentType);
			EngineHost.InitSerializedFields(component, 0);
			if (activeInHierarchy)
			{
				EngineHost.AwakeComponent(component);
			}
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			foreach (Component component in mv_components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in mv_components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			return found.ToArray();
		}

		// Self first, then children depth first; objects inactive in the hierarchy are skipped.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return (found.Length > 0) ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(this, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, List<T> found)
		{
			if (go.activeInHierarchy)
			{
				found.AddRange(go.GetComponents<T>());
			}
			foreach (Transform child in go.mv_transform.mv_children)
			{
				CollectInChildren(child.gameObject, found);
			}
		}

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws a UnityException for a tag
		/// the tag manager does not define.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return (found.Length > 0) ? found[0] : null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws a UnityException
		/// instead.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.mv_objects)
			{
				if ((go.tag == tag) && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
