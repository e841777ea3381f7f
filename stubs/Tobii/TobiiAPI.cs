// Stand-in for the Tobii eye-tracker SDK's TobiiAPI and GazePoint (not the real SDK): the host attaches a tracker and sets where the gaze is.
using UnityEngine;

namespace Tobii.Gaming
{
	public struct GazePoint
	{
		public static readonly GazePoint Invalid = new GazePoint();

		public readonly Vector2 Screen;
		public readonly float Timestamp;
		public readonly bool IsValid;

		public GazePoint(Vector2 screen, float timestamp)
		{
			Screen = screen;
			Timestamp = timestamp;
			IsValid = true;
		}

		public Vector2 Viewport
		{
			get { return new Vector2(Screen.x / UnityEngine.Screen.width, Screen.y / UnityEngine.Screen.height); }
		}

		public Vector2 GUI
		{
			get { return new Vector2(Screen.x, UnityEngine.Screen.height - Screen.y); }
		}

		public bool IsRecent(float maxAge = 0.5f)
		{
			return IsValid && (Time.unscaledTime - Timestamp) <= maxAge;
		}
	}

	public static class TobiiAPI
	{
		private static bool mv_trackerAttached;
		private static GazePoint mv_gazePoint = GazePoint.Invalid;

		public static bool IsConnected
		{
			get { return mv_trackerAttached; }
		}

		// A tracker that is not connected gives no gaze data.
		public static GazePoint GetGazePoint()
		{
			if (!mv_trackerAttached)
			{
				return GazePoint.Invalid;
			}
			return mv_gazePoint;
		}

		// Host side: plug a tracker in or pull it out.
		public static void AttachTracker()
		{
			mv_trackerAttached = true;
		}

		public static void DetachTracker()
		{
			mv_trackerAttached = false;
			mv_gazePoint = GazePoint.Invalid;
		}

		// Host side: the tracker sees the gaze at this screen point (pixels) now.
		public static void SetGaze(Vector2 screenPoint)
		{
			mv_gazePoint = new GazePoint(screenPoint, Time.unscaledTime);
		}
	}
}
