// Stand-in for the Unity engine's Debug and Gizmos (not the real engine): messages go to the console and to lists the host can read; gizmo lines are recorded, not drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		// Every message logged (any kind), and the errors (LogError, LogException, failed Assert) alone.
		public static List<string> Logs = new List<string>();
		public static List<string> Errors = new List<string>();

		static void Write(string prefix, object message, bool isError)
		{
			string text = (message == null) ? "Null" : message.ToString();
			Logs.Add(text);
			if (isError)
			{
				Errors.Add(text);
			}
			Console.WriteLine(prefix + text);
		}

		public static void Log(object message) { Write("", message, false); }
		public static void LogError(object message) { Write("Error: ", message, true); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, true); }

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Write("Assertion failed: ", message, true);
			}
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static List<(Vector3 from, Vector3 to, Color color)> Lines = new List<(Vector3 from, Vector3 to, Color color)>();

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Lines.Add((from, to, color));
		}
	}
}
