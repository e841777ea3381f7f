/*
 * Builds the player's InControl action set. The constructor creates every named action and joins
 * each stick's four direction actions into one two-axis action, for the player and for the camera.
 * It then adds default keyboard, mouse and controller bindings. It ends with
 * UpdateRemappedControllerControls, which gives each stick direction its fixed stick input. That
 * method is public, so it can be run again to restore the sticks after other bindings have been
 * set.
 */
using InControl;

/// <summary>
/// The player's actions with their default keyboard, mouse and controller bindings. Keyboard and
/// controller have separate actions where the game treats them differently.
/// </summary>
public class GameActionSet : PlayerActionSet
{
	/// <summary>
	/// Single-direction stick actions; they feed the two-axis actions below and are the ones
	/// BindStick rebinds.
	/// </summary>
	public PlayerAction movePlayerStickLeft;
	public PlayerAction movePlayerStickRight;
	public PlayerAction movePlayerStickUp;
	public PlayerAction movePlayerStickDown;
	public PlayerTwoAxisAction movePlayerStick;
	public PlayerAction moveCameraLeft;
	public PlayerAction moveCameraRight;
	public PlayerAction moveCameraUp;
	public PlayerAction moveCameraDown;
	public PlayerTwoAxisAction moveCamera;

	public PlayerAction movePlayerUpKey;
	public PlayerAction movePlayerDownKey;
	public PlayerAction movePlayerLeftKey;
	public PlayerAction movePlayerRightKey;
	public PlayerAction movePlayerTowardMouse;
	public PlayerAction mouseAim;
	public PlayerAction aimController;
	public PlayerAction visionMode;
	public PlayerAction sprint;
	public PlayerAction throwRockKeyboard;
	public PlayerAction throwRockController;
	public PlayerAction skipDialog;

	public GameActionSet()
	{
		movePlayerStickLeft = CreatePlayerAction("Move Left Stick");
		movePlayerStickRight = CreatePlayerAction("Move Right Stick");
		movePlayerStickUp = CreatePlayerAction("Move Up Stick");
		movePlayerStickDown = CreatePlayerAction("Move Down Stick");
		moveCameraLeft = CreatePlayerAction("Camera Left");
		moveCameraRight = CreatePlayerAction("Camera Right");
		moveCameraUp = CreatePlayerAction("Camera Up");
		moveCameraDown = CreatePlayerAction("Camera Down");
		// Forward on a stick reads as negative y; PlayerMovement inverts it back.
		movePlayerStick = CreateTwoAxisPlayerAction(movePlayerStickLeft, movePlayerStickRight, movePlayerStickUp, movePlayerStickDown);
		// The camera takes the same argument order, so pushing the right stick up also reads as
		// negative y.
		moveCamera = CreateTwoAxisPlayerAction(moveCameraLeft, moveCameraRight, moveCameraUp, moveCameraDown);

		movePlayerUpKey = CreatePlayerAction("Move Up");
		movePlayerDownKey = CreatePlayerAction("Move Down");
		movePlayerLeftKey = CreatePlayerAction("Move Left");
		movePlayerRightKey = CreatePlayerAction("Move Right");
		movePlayerTowardMouse = CreatePlayerAction("Move Toward Mouse");
		mouseAim = CreatePlayerAction("Aim Mouse");
		aimController = CreatePlayerAction("Aim Controller");
		visionMode = CreatePlayerAction("Vision Mode");
		sprint = CreatePlayerAction("Sprint");
		throwRockKeyboard = CreatePlayerAction("Throw Rock Keyboard");
		throwRockController = CreatePlayerAction("Throw Rock Controller");
		skipDialog = CreatePlayerAction("Skip Dialog");

		// Vision mode, sprint and skip dialog each get a key and a controller button on one
		// action, while aiming and throwing use separate keyboard and controller actions.
		movePlayerUpKey.AddDefaultBinding(Key.W);
		movePlayerDownKey.AddDefaultBinding(Key.S);
		movePlayerLeftKey.AddDefaultBinding(Key.A);
		movePlayerRightKey.AddDefaultBinding(Key.D);
		movePlayerTowardMouse.AddDefaultBinding(Mouse.LeftButton);
		mouseAim.AddDefaultBinding(Mouse.RightButton);
		aimController.AddDefaultBinding(InputControlType.LeftTrigger);
		visionMode.AddDefaultBinding(Key.Space);
		visionMode.AddDefaultBinding(InputControlType.LeftBumper);
		sprint.AddDefaultBinding(Key.LeftShift);
		sprint.AddDefaultBinding(InputControlType.RightBumper);
		throwRockKeyboard.AddDefaultBinding(Key.R);
		throwRockController.AddDefaultBinding(InputControlType.RightTrigger);
		skipDialog.AddDefaultBinding(Key.Return);
		skipDialog.AddDefaultBinding(InputControlType.Action1);

		// The stick actions get no binding above; this call gives each its single stick direction.
		UpdateRemappedControllerControls();
	}

	/// <summary>
	/// The sticks can't be remapped: whatever bindings were loaded, they move the player and the camera.
	/// </summary>
	public void UpdateRemappedControllerControls()
	{
		// Left stick directions drive the player's movement actions, right stick directions the
		// camera's.
		BindStick(movePlayerStickLeft, InputControlType.LeftStickLeft);
		BindStick(movePlayerStickRight, InputControlType.LeftStickRight);
		BindStick(movePlayerStickUp, InputControlType.LeftStickUp);
		BindStick(movePlayerStickDown, InputControlType.LeftStickDown);
		BindStick(moveCameraLeft, InputControlType.RightStickLeft);
		BindStick(moveCameraRight, InputControlType.RightStickRight);
		BindStick(moveCameraUp, InputControlType.RightStickUp);
		BindStick(moveCameraDown, InputControlType.RightStickDown);
	}

	private void BindStick(PlayerAction action, InputControlType stickDirection)
	{
		// Clearing first drops any binding loaded from a remap, so the action ends up answering
		// only to the given stick direction.
		action.ClearBindings();
		action.AddDefaultBinding(stickDirection);
	}
}
