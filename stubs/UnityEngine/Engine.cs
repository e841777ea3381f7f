// Stand-in for the Unity engine's Time, Input, Application, Screen, QualitySettings and inspector attributes (not the real engine); EngineHost advances Time, the host sets Input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	// Key names as the engine's Input.GetKey(string) names them ("w", "space", "escape", "left shift", "mouse 0"), case ignored.
	public static class Input
	{
		public static Vector3 mousePosition;

		static HashSet<string> mv_keysHeld = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, float> mv_axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

		public static void SetKey(string name, bool held)
		{
			if (held)
			{
				mv_keysHeld.Add(name);
			}
			else
			{
				mv_keysHeld.Remove(name);
			}
		}

		public static bool GetKey(string name)
		{
			return mv_keysHeld.Contains(name);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey("mouse " + button);
		}

		public static void SetAxis(string name, float value)
		{
			mv_axes[name] = value;
		}

		public static float GetAxis(string name)
		{
			float value;
			return mv_axes.TryGetValue(name, out value) ? value : 0f;
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			mv_keysHeld.Clear();
			mv_axes.Clear();
		}
	}

	public static class Application
	{
		static string mv_persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentDataPath");

		// The folder exists when read; the host may point it elsewhere before anything reads it.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(mv_persistentDataPath);
				return mv_persistentDataPath;
			}
			set { mv_persistentDataPath = value; }
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
