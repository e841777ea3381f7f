// Stand-in for the InControl input library's PlayerActionSet (not the real library): a named group of actions whose bindings load from a string.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		private List<PlayerAction> mv_actions = new List<PlayerAction>();

		// The kind of binding that last gave any action of this set a value.
		public BindingSourceType LastInputType = BindingSourceType.None;

		protected PlayerActionSet()
		{
			InputManager.AttachPlayerActionSet(this);
		}

		public PlayerAction CreatePlayerAction(string name)
		{
			PlayerAction action = new PlayerAction(name, this);
			mv_actions.Add(action);
			return action;
		}

		public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
		{
			return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
		}

		internal void Update()
		{
			foreach (PlayerAction action in mv_actions)
			{
				action.Update();
			}
		}

		// Restores the bindings of the actions named in the data, one line per action: "name=Key.W,Mouse.LeftButton,InputControlType.Action1".
		// Data that can't be read is logged and changes nothing.
		public void Load(string data)
		{
			if (data == null)
			{
				return;
			}

			Dictionary<PlayerAction, List<Enum>> loadedBindings = new Dictionary<PlayerAction, List<Enum>>();
			try
			{
				foreach (string line in data.Split('\n', StringSplitOptions.RemoveEmptyEntries))
				{
					int nameEnd = line.IndexOf('=');
					if (nameEnd < 0)
					{
						throw new FormatException("no action name in \"" + line + "\"");
					}

					List<Enum> bindings = new List<Enum>();
					foreach (string binding in line.Substring(nameEnd + 1).Split(',', StringSplitOptions.RemoveEmptyEntries))
					{
						string[] parts = binding.Split('.');
						Type bindingType = parts[0] == "Key" ? typeof(Key) : parts[0] == "Mouse" ? typeof(Mouse) : parts[0] == "InputControlType" ? typeof(InputControlType) : null;
						if (parts.Length != 2 || bindingType == null || !Enum.IsDefined(bindingType, parts[1]))
						{
							throw new FormatException("unknown binding \"" + binding + "\"");
						}
						bindings.Add((Enum)Enum.Parse(bindingType, parts[1]));
					}

					PlayerAction action = mv_actions.Find(a => a.Name == line.Substring(0, nameEnd));
					if (action != null)
					{
						loadedBindings[action] = bindings;
					}
				}
			}
			catch (FormatException e)
			{
				Debug.LogError("Provided state could not be loaded:\n" + e.Message);
				return;
			}

			foreach (KeyValuePair<PlayerAction, List<Enum>> loaded in loadedBindings)
			{
				loaded.Key.mv_bindings = loaded.Value;
			}
		}
	}
}
