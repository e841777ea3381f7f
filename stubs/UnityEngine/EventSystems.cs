// Stand-in for the Unity engine's EventSystem and UIBehaviour (UnityEngine.EventSystems, not the real engine): only the current selection.
using System;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		[NonSerialized] GameObject mv_currentSelectedGameObject;

		// The first active and enabled EventSystem in the scene.
		public static EventSystem current
		{
			get
			{
				foreach (GameObject go in EngineHost.mv_objects)
				{
					EventSystem eventSystem = go.GetComponent<EventSystem>();
					if ((eventSystem != null) && eventSystem.isActiveAndEnabled)
					{
						return eventSystem;
					}
				}
				return null;
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return mv_currentSelectedGameObject; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			mv_currentSelectedGameObject = selected;
		}
	}
}
