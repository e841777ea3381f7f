using UnityEngine;
using UnityEngine.UI;
using InControl;

public class WN_UIInputAdapter : MonoBehaviour
{
	public class UIActions : PlayerActionSet
	{
		public PlayerAction m_submit;
		public PlayerAction m_cancel;

		public UIActions()
		{
			m_submit = CreatePlayerAction("UI Submit");
			m_cancel = CreatePlayerAction("UI Cancel");

			m_submit.AddDefaultBinding(Key.Return);
			m_submit.AddDefaultBinding(Key.Space);
			m_submit.AddDefaultBinding(InputControlType.Action1);
			m_cancel.AddDefaultBinding(Key.Escape);
			m_cancel.AddDefaultBinding(InputControlType.Action2);
		}
	}

	[HideInInspector]
	public UIActions m_actions;
	public Canvas m_currentUICanvas;

	private bool mv_usingKeyboardOrController = false;
	private Vector3 mv_lastMousePosition;

	void Awake()
	{
		m_actions = new UIActions();
		mv_lastMousePosition = Input.mousePosition;
	}

	// A submit or cancel press hands the UI to keyboard/controller; moving the mouse hands it back.
	void Update()
	{
		if (m_actions.m_submit.WasPressed || m_actions.m_cancel.WasPressed)
		{
			mv_usingKeyboardOrController = true;
		}
		else if (Input.mousePosition != mv_lastMousePosition)
		{
			mv_usingKeyboardOrController = false;
		}
		mv_lastMousePosition = Input.mousePosition;
	}

	public bool IsUsingKeyboardOrController()
	{
		return mv_usingKeyboardOrController;
	}

	// Opening a dialog passes false, since the dialog manager selects its default button itself;
	// returning to a previous canvas passes true to select that canvas's first button again.
	public void SetCurrentCanvas(Canvas canvas, bool selectFirstButton)
	{
		m_currentUICanvas = canvas;

		if (selectFirstButton && (canvas != null))
		{
			Button firstButton = canvas.GetComponentInChildren<Button>();
			if (firstButton != null)
			{
				firstButton.Select();
			}
		}
	}
}
