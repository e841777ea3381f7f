// Stand-in for the InControl input library's PlayerAction (not the real library): an input whose value comes from its key, mouse and controller bindings read from the engine's Input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public class PlayerAction
	{
		public readonly string Name;
		public readonly PlayerActionSet Owner;

		// Each binding is a Key, a Mouse button or an InputControlType.
		internal List<Enum> mv_bindings = new List<Enum>();

		private float mv_value;
		private bool mv_isPressed;
		private bool mv_wasPressedLastFrame;

		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
		}

		public float Value
		{
			get { return mv_value; }
		}

		public bool IsPressed
		{
			get { return mv_isPressed; }
		}

		public bool WasPressed
		{
			get { return mv_isPressed && !mv_wasPressedLastFrame; }
		}

		public bool WasReleased
		{
			get { return !mv_isPressed && mv_wasPressedLastFrame; }
		}

		public void AddDefaultBinding(Key key)
		{
			mv_bindings.Add(key);
		}

		public void AddDefaultBinding(Mouse control)
		{
			mv_bindings.Add(control);
		}

		public void AddDefaultBinding(InputControlType control)
		{
			mv_bindings.Add(control);
		}

		public void ClearBindings()
		{
			mv_bindings.Clear();
		}

		// Takes the strongest binding's value for this frame.
		internal void Update()
		{
			float value = 0.0f;
			BindingSourceType source = BindingSourceType.None;
			foreach (Enum binding in mv_bindings)
			{
				float bindingValue;
				BindingSourceType bindingSource;
				if (binding is Key)
				{
					bindingValue = Input.GetKey(KeyName((Key)binding)) ? 1.0f : 0.0f;
					bindingSource = BindingSourceType.KeyBindingSource;
				}
				else if (binding is Mouse)
				{
					bindingValue = Input.GetMouseButton((int)(Mouse)binding) ? 1.0f : 0.0f;
					bindingSource = BindingSourceType.MouseBindingSource;
				}
				else
				{
					bindingValue = ControlValue((InputControlType)binding);
					bindingSource = BindingSourceType.DeviceBindingSource;
				}

				if (bindingValue > value)
				{
					value = bindingValue;
					source = bindingSource;
				}
			}

			mv_wasPressedLastFrame = mv_isPressed;
			mv_value = value;
			mv_isPressed = value > 0.0f;
			if (source != BindingSourceType.None)
			{
				Owner.LastInputType = source;
			}
		}

		// The engine's key names: "w", "space", "left shift".
		private static string KeyName(Key key)
		{
			if (key == Key.LeftShift)
			{
				return "left shift";
			}
			return key.ToString().ToLowerInvariant();
		}

		// Sticks and triggers are the engine's axes "LeftStickX", "LeftStickY", "RightStickX", "RightStickY" (up positive),
		// "LeftTrigger", "RightTrigger"; buttons are the keys "joystick button 0" (Action1), "1" (Action2), "4" (LeftBumper), "5" (RightBumper).
		private static float ControlValue(InputControlType control)
		{
			switch (control)
			{
				case InputControlType.LeftStickLeft: return Mathf.Max(0.0f, -Input.GetAxis("LeftStickX"));
				case InputControlType.LeftStickRight: return Mathf.Max(0.0f, Input.GetAxis("LeftStickX"));
				case InputControlType.LeftStickUp: return Mathf.Max(0.0f, Input.GetAxis("LeftStickY"));
				case InputControlType.LeftStickDown: return Mathf.Max(0.0f, -Input.GetAxis("LeftStickY"));
				case InputControlType.RightStickLeft: return Mathf.Max(0.0f, -Input.GetAxis("RightStickX"));
				case InputControlType.RightStickRight: return Mathf.Max(0.0f, Input.GetAxis("RightStickX"));
				case InputControlType.RightStickUp: return Mathf.Max(0.0f, Input.GetAxis("RightStickY"));
				case InputControlType.RightStickDown: return Mathf.Max(0.0f, -Input.GetAxis("RightStickY"));
				case InputControlType.LeftTrigger: return Input.GetAxis("LeftTrigger");
				case InputControlType.RightTrigger: return Input.GetAxis("RightTrigger");
				case InputControlType.Action1: return Input.GetKey("joystick button 0") ? 1.0f : 0.0f;
				case InputControlType.Action2: return Input.GetKey("joystick button 1") ? 1.0f : 0.0f;
				case InputControlType.LeftBumper: return Input.GetKey("joystick button 4") ? 1.0f : 0.0f;
			}
			return Input.GetKey("joystick button 5") ? 1.0f : 0.0f;
		}
	}
}
