// Stand-in for the InControl input library's Key, Mouse, InputControlType and BindingSourceType enums (not the real library): only the values the game binds.
namespace InControl
{
	public enum Key
	{
		W,
		A,
		S,
		D,
		R,
		Space,
		Escape,
		Return,
		LeftShift
	}

	public enum Mouse
	{
		LeftButton,
		RightButton
	}

	public enum InputControlType
	{
		LeftStickLeft,
		LeftStickRight,
		LeftStickUp,
		LeftStickDown,
		RightStickLeft,
		RightStickRight,
		RightStickUp,
		RightStickDown,
		Action1,
		Action2,
		LeftBumper,
		RightBumper,
		LeftTrigger,
		RightTrigger
	}

	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource
	}
}
