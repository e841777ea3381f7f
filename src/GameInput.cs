using UnityEngine;
using InControl;

/// <summary>
/// The player's input actions and the aim state that PlayerMovement keeps here.
/// </summary>
public class GameInput : MonoBehaviour
{
	[HideInInspector]
	public GameActionSet m_actionSet;

	[HideInInspector]
	public bool m_aimModeGun = false;
	[HideInInspector]
	public bool m_aimModeNonGun = false;
	[HideInInspector]
	public bool m_aimingController = false;
	[HideInInspector]
	public Vector3 m_analogAimPos;				// Where the player aims
	[HideInInspector]
	public Vector3 m_analogAimPosShooting;		// Where a shot at the aim goes
	[HideInInspector]
	public float m_lastTimeInAimMode = 0f;

	void Awake()
	{
		m_actionSet = new GameActionSet();
	}

	public static GameInput GetGameInput()
	{
		GameObject theGameObject = GameObject.FindGameObjectWithTag("GameController");
		GameInput answerInput = theGameObject.GetComponent<GameInput>();

		return(answerInput);
	}

	public bool InAnyAimMode()
	{
		return (m_aimModeGun || m_aimModeNonGun);
	}

	public bool ControllerAimingButtonDown()
	{
		return m_actionSet.aimController.IsPressed;
	}

	public bool ControllerRockAimingButtonDown()
	{
		return m_actionSet.throwRockController.IsPressed;
	}

	/// <summary>
	/// True when the last input given to any action came from a controller.
	/// </summary>
	public bool IsUsingAController()
	{
		return (m_actionSet.LastInputType == BindingSourceType.DeviceBindingSource);
	}
}
