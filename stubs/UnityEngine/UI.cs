// Stand-in for the Unity engine's UI (UnityEngine.UI, not the real engine): Text, Image and Button keep what the scripts set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : UIBehaviour
	{
		// Makes this the EventSystem's selected object (nothing happens without an active EventSystem, as in the engine).
		public virtual void Select()
		{
			EventSystem eventSystem = EventSystem.current;
			if (eventSystem != null)
			{
				eventSystem.SetSelectedGameObject(gameObject);
			}
		}
	}

	public class Button : Selectable
	{
	}
}
