using UnityEngine;

/// <summary>
/// Editor drawing helpers for OnDrawGizmos calls.
/// </summary>
public static class MyGizmoHelper
{
	static float m_arrowHeadLength = 0.5f;

	/// <summary>
	/// A line from one point to the other with an arrow head at the end, flat in the ground plane.
	/// </summary>
	public static void DrawLineArrow(Vector3 from, Vector3 to)
	{
		Gizmos.DrawLine(from, to);

		Vector3 direction = to - from;
		direction.y = 0f;
		if (direction.sqrMagnitude > 0f)
		{
			direction = direction.normalized * m_arrowHeadLength;
			Vector3 side = new Vector3(-direction.z, 0f, direction.x) * 0.5f;
			Gizmos.DrawLine(to, to - direction + side);
			Gizmos.DrawLine(to, to - direction - side);
		}
	}
}
