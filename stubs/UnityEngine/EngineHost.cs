// Stand-in for the Unity engine's player loop (not the real engine): the host (example, tests) steps frames, activates a scene and resets all engine state; nothing in the game calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Real seconds per frame (Time.unscaledDeltaTime); Time.deltaTime is this times Time.timeScale.
		public static float frameTime = 0.02f;

		internal static List<GameObject> mv_objects = new List<GameObject>();
		internal static List<Object> mv_pendingDestroys = new List<Object>();
		static float mv_fixedTimeAccumulated;
		static Dictionary<string, MethodInfo> mv_messageMethods = new Dictionary<string, MethodInfo>();
		static readonly object[] mv_ikLayerZero = { 0 };

		// One frame: Start for new behaviours, FixedUpdate and the physics step (once per Time.fixedDeltaTime of game time),
		// Update, OnAnimatorIK(0) beside each Animator, then the frame's Destroys.
		public static void Step()
		{
			Time.unscaledTime += frameTime;
			Time.unscaledDeltaTime = frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			float frameDeltaTime = Time.deltaTime;
			InControl.InputManager.Update();

			foreach (MonoBehaviour behaviour in AllBehaviours())
			{
				Ready(behaviour);
			}

			mv_fixedTimeAccumulated += frameDeltaTime;
			while ((Time.fixedDeltaTime > 0f) && (mv_fixedTimeAccumulated >= Time.fixedDeltaTime - 1E-06f))
			{
				mv_fixedTimeAccumulated -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				SendToAll("FixedUpdate");
				foreach (GameObject go in mv_objects.ToArray())
				{
					if (go.activeInHierarchy)
					{
						foreach (Rigidbody body in go.GetComponents<Rigidbody>())
						{
							body.Simulate(Time.fixedDeltaTime);
						}
					}
				}
			}
			Time.deltaTime = frameDeltaTime;

			SendToAll("Update");
			foreach (GameObject go in mv_objects.ToArray())
			{
				Animator animator = go.GetComponent<Animator>();
				if ((animator != null) && animator.isActiveAndEnabled)
				{
					animator.ApplyRootMotion(Time.deltaTime);
					foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
					{
						if (Ready(behaviour))
						{
							Send(behaviour, "OnAnimatorIK", mv_ikLayerZero);
						}
					}
				}
			}
			ProcessDestroys();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		// Activates several inactive roots as one scene load: all are active before the first Awake runs.
		public static void ActivateScene(params GameObject[] roots)
		{
			List<GameObject> activated = new List<GameObject>();
			foreach (GameObject root in roots)
			{
				bool wasActive = root.activeInHierarchy;
				root.mv_activeSelf = true;
				if (!wasActive && root.activeInHierarchy)
				{
					activated.Add(root);
				}
			}
			foreach (GameObject root in activated)
			{
				Activate(root);
			}
		}

		// What the editor does for a selected object: its behaviours' OnDrawGizmosSelected (lines land in Gizmos.Lines).
		public static void DrawGizmosSelected(GameObject selected)
		{
			foreach (MonoBehaviour behaviour in selected.GetComponents<MonoBehaviour>())
			{
				Send(behaviour, "OnDrawGizmosSelected");
			}
		}

		// Unloads the scene: destroys every object (OnDestroy, as a scene change does) and clears time, input, logs and gizmo lines.
		public static void Reset()
		{
			foreach (GameObject go in mv_objects.ToArray())
			{
				DestroyNow(go);
			}
			mv_objects.Clear();
			mv_pendingDestroys.Clear();
			mv_fixedTimeAccumulated = 0f;
			frameTime = 0.02f;
			Time.Reset();
			Input.Reset();
			Debug.Logs.Clear();
			Debug.Errors.Clear();
			Gizmos.Lines.Clear();
			Gizmos.color = Color.white;
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			QualitySettings.vSyncCount = 1;
			InControl.InputManager.Reset();
			Tobii.Gaming.TobiiAPI.DetachTracker();
			Galaxy.Api.GalaxyInstance.Shutdown();
		}

		static List<MonoBehaviour> AllBehaviours()
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in mv_objects.ToArray())
			{
				behaviours.AddRange(go.GetComponents<MonoBehaviour>());
			}
			return behaviours;
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour behaviour in AllBehaviours())
			{
				if (Ready(behaviour))
				{
					Send(behaviour, message);
				}
			}
		}

		// True if the behaviour gets frame messages now; runs its Start first the first time.
		static bool Ready(MonoBehaviour behaviour)
		{
			if (!behaviour.mv_enabledState || behaviour.mv_destroyed)
			{
				return false;
			}
			if (!behaviour.mv_started)
			{
				behaviour.mv_started = true;
				Send(behaviour, "Start");
				return behaviour.mv_enabledState && !behaviour.mv_destroyed;
			}
			return true;
		}

		// Calls the message method (any access, declared on the behaviour's class or a base) if there is one; exceptions are logged, as the engine does.
		internal static void Send(Component component, string message, object[] args = null)
		{
			if (!(component is MonoBehaviour))
			{
				return;
			}
			Type type = component.GetType();
			string key = type.FullName + ":" + message;
			MethodInfo method;
			if (!mv_messageMethods.TryGetValue(key, out method))
			{
				Type[] parameters = (args == null) ? Type.EmptyTypes : new Type[] { typeof(int) };
				for (Type t = type; (method == null) && (t != typeof(MonoBehaviour)); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				mv_messageMethods[key] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void AwakeComponent(Component component)
		{
			if (!component.mv_awoken)
			{
				component.mv_awoken = true;
				Send(component, "Awake");
			}
			if (component is Behaviour)
			{
				UpdateEnabledState((Behaviour)component);
			}
		}

		// Records whether the behaviour is enabled, awake and active in the hierarchy (it gets frame messages only then).
		internal static void UpdateEnabledState(Behaviour behaviour)
		{
			behaviour.mv_enabledState = behaviour.enabled && behaviour.mv_awoken && !behaviour.mv_destroyed && behaviour.gameObject.activeInHierarchy;
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (isActive && !wasActive)
			{
				Activate(go);
			}
			else if (!isActive && wasActive)
			{
				Deactivate(go);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (Component component in go.mv_components.ToArray())
			{
				if (go.activeInHierarchy)
				{
					AwakeComponent(component);
				}
			}
			foreach (Transform child in go.transform.mv_children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					Activate(child.gameObject);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component component in go.mv_components.ToArray())
			{
				if (component is Behaviour)
				{
					UpdateEnabledState((Behaviour)component);
				}
			}
			foreach (Transform child in go.transform.mv_children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
		}

		static void ProcessDestroys()
		{
			while (mv_pendingDestroys.Count > 0)
			{
				Object pending = mv_pendingDestroys[0];
				mv_pendingDestroys.RemoveAt(0);
				DestroyNow(pending);
			}
		}

		// OnDestroy (for awoken components), then the object compares equal to null.
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.mv_children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in go.mv_components.ToArray())
				{
					DestroyComponent(component);
				}
				go.mv_destroyed = true;
				if (go.transform.mv_parent != null)
				{
					go.transform.mv_parent.mv_children.Remove(go.transform);
				}
				mv_objects.Remove(go);
			}
			else if ((obj is Component) && !(obj is Transform))
			{
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.mv_components.Remove((Component)obj);
			}
			else if (!(obj is Component))
			{
				obj.mv_destroyed = true;
			}
		}

		static void DestroyComponent(Component component)
		{
			component.mv_destroyed = true;
			if (component is Behaviour)
			{
				UpdateEnabledState((Behaviour)component);
			}
			if (component.mv_awoken)
			{
				Send(component, "OnDestroy");
			}
		}

		// Like the engine's serializer on a new component: null serialized fields of array, List<>, string and [Serializable] class types get empty values.
		internal static void InitSerializedFields(object target, int depth)
		{
			for (Type t = target.GetType(); (t != null) && (t != typeof(MonoBehaviour)) && (t != typeof(Object)); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))
						|| (field.GetValue(target) != null))
					{
						continue;
					}
					Type fieldType = field.FieldType;
					if (fieldType.IsArray)
					{
						field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
					}
					else if (fieldType.IsGenericType && (fieldType.GetGenericTypeDefinition() == typeof(List<>)))
					{
						field.SetValue(target, Activator.CreateInstance(fieldType));
					}
					else if (fieldType == typeof(string))
					{
						field.SetValue(target, "");
					}
					else if ((depth < 7) && IsSerializableClass(fieldType))
					{
						object value = Activator.CreateInstance(fieldType);
						InitSerializedFields(value, depth + 1);
						field.SetValue(target, value);
					}
				}
			}
		}

		static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && !type.IsGenericType
				&& type.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
				&& (type.Assembly != typeof(object).Assembly) && (type.GetConstructor(Type.EmptyTypes) != null);
		}

		// Instantiate (of a GameObject or Component): copies the object's hierarchy and components (fields copied, [NonSerialized] ones left fresh),
		// with references into the copied hierarchy pointed at the copies. The copy is a root; if active, it Awakes.
		internal static Object Clone(Object original, bool placeInWorld, Vector3 position, Quaternion rotation)
		{
			GameObject originalRoot = (original is Component) ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject cloneRoot = CloneTree(originalRoot, map);
			cloneRoot.name = originalRoot.name + "(Clone)";
			cloneRoot.mv_activeSelf = false;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if ((pair.Key is Component) && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (placeInWorld)
			{
				cloneRoot.transform.position = position;
				cloneRoot.transform.rotation = rotation;
			}
			else
			{
				cloneRoot.transform.position = originalRoot.transform.position;
				cloneRoot.transform.rotation = originalRoot.transform.rotation;
			}
			cloneRoot.SetActive(originalRoot.activeSelf);
			return map[original];
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(original.name);
			clone.tag = original.tag;
			clone.mv_activeSelf = original.activeSelf;
			clone.transform.mv_localPosition = original.transform.mv_localPosition;
			clone.transform.mv_localRotation = original.transform.mv_localRotation;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component component in original.mv_components)
			{
				if (!(component is Transform))
				{
					map[component] = clone.AddComponentRaw(component.GetType());
				}
			}
			foreach (Transform child in original.transform.mv_children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.mv_parent = clone.transform;
				clone.transform.mv_children.Add(childClone.transform);
			}
			return clone;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); (t != null) && (t != typeof(Object)); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						field.SetValue(target, Remap(field.GetValue(source), map));
					}
				}
			}
		}

		// Objects inside the copied hierarchy become their copies; arrays and lists are copied with their items remapped; other values are shared.
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object engineObject = value as Object;
			if (!ReferenceEquals(engineObject, null))
			{
				Object mapped;
				return map.TryGetValue(engineObject, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array arrayCopy = (Array)array.Clone();
				for (int i = 0; i < arrayCopy.Length; i++)
				{
					arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
				}
				return arrayCopy;
			}
			if ((value != null) && value.GetType().IsGenericType && (value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					listCopy.Add(Remap(item, map));
				}
				return listCopy;
			}
			return value;
		}
	}
}
