// Stand-in for the Unity engine's Camera, Renderer, Material, Canvas, Sprite and Font (not the real engine): nothing is drawn; the camera projects straight down (-y) over an orthographic area.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Half the viewport height in world units; the width follows Screen's aspect.
		public float orthographicSize = 5f;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = go.GetComponent<Camera>();
					if ((camera != null) && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// Viewport x, y from world x, z around the camera; z is the depth below the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cameraPosition = transform.position;
			return new Vector3(
				(position.x - cameraPosition.x) / (2f * orthographicSize * aspect) + 0.5f,
				(position.z - cameraPosition.z) / (2f * orthographicSize) + 0.5f,
				cameraPosition.y - position.y);
		}

		// Screen x, y in pixels and z the depth below the camera, to world.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cameraPosition = transform.position;
			return new Vector3(
				cameraPosition.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				cameraPosition.y - position.z,
				cameraPosition.z + (position.y / Screen.height - 0.5f) * 2f * orthographicSize);
		}
	}

	public class Renderer : Component
	{
		// Set by the host (no camera culling here).
		public bool isVisible = true;
		[NonSerialized] Material mv_material;

		// This renderer's own material, made on first use.
		public Material material
		{
			get
			{
				if (mv_material == null)
				{
					mv_material = new Material();
				}
				return mv_material;
			}
			set { mv_material = value; }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
			mv_name = "Default-Material";
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class Sprite : Object
	{
		// A blank named placeholder (the engine builds sprites from textures).
		public Sprite(string name)
		{
			mv_name = name;
		}
	}

	public class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			mv_name = name;
		}
	}
}
