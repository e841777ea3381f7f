// Stand-in for the Unity engine's Rigidbody, Collider, Physics, RaycastHit and LayerMask (not the real engine): bodies integrate velocity and forces in the physics step; colliders are not simulated, so rays hit nothing.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		[NonSerialized] Vector3 mv_velocity;
		[NonSerialized] Vector3 mv_force;

		public Vector3 velocity
		{
			get { return mv_velocity; }
			set { mv_velocity = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce(Vector3 force)
		{
			mv_force += force;
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		// One physics step: forces and gravity change the velocity, the velocity moves the body.
		internal void Simulate(float dt)
		{
			Vector3 acceleration = (mv_force / mass) + Physics.gravity;
			mv_velocity += acceleration * dt;
			transform.position += mv_velocity * dt;
			// The level's ground: nothing sinks below y = 0.
			if (transform.position.y < 0f)
			{
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
				mv_velocity.y = 0f;
			}
			mv_force = Vector3.zero;
		}
	}

	public class Collider : Component
	{
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, -1);
		}
	}

	public static class LayerMask
	{
		// The engine's built-in layers; names it does not know are skipped by GetMask.
		static readonly string[] mv_layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(mv_layerNames, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}
