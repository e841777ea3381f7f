// Stand-in for the Steamworks.NET client's SteamUserStats (not the real Steam client): a local client that is always there and keeps achievements in memory.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static HashSet<string> mv_unlockedAchievements = new HashSet<string>();
		private static HashSet<string> mv_storedAchievements = new HashSet<string>();

		public static bool SetAchievement(string name)
		{
			mv_unlockedAchievements.Add(name);
			return true;
		}

		// Sends the unlocked achievements to the (stand-in) server.
		public static bool StoreStats()
		{
			mv_storedAchievements.UnionWith(mv_unlockedAchievements);
			return true;
		}

		// Host side: whether the achievement has reached the server through StoreStats.
		public static bool IsStored(string name)
		{
			return mv_storedAchievements.Contains(name);
		}
	}
}
