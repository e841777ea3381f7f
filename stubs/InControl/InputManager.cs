// Stand-in for the InControl input library's InputManager (not the real library): advances every live action set once per frame.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		private static List<PlayerActionSet> mv_playerActionSets = new List<PlayerActionSet>();

		internal static void AttachPlayerActionSet(PlayerActionSet actionSet)
		{
			mv_playerActionSets.Add(actionSet);
		}

		// Called when the engine unloads the scene: the scene's action sets go with it.
		public static void Reset()
		{
			mv_playerActionSets.Clear();
		}

		// Called by the engine's frame loop before the scripts update, so WasPressed/WasReleased hold for that one frame.
		public static void Update()
		{
			foreach (PlayerActionSet actionSet in mv_playerActionSets)
			{
				actionSet.Update();
			}
		}
	}
}
