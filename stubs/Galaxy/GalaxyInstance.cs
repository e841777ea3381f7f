// Stand-in for the GOG Galaxy client's GalaxyInstance and its stats interface (not the real client): not initialized until something calls Init.
using System.Collections.Generic;

namespace Galaxy.Api
{
	public static class GalaxyInstance
	{
		private static bool mv_initialized;
		private static IStats mv_stats = new IStats();

		public static void Init()
		{
			mv_initialized = true;
		}

		public static void Shutdown()
		{
			mv_initialized = false;
		}

		public static bool IsInitialized()
		{
			return mv_initialized;
		}

		public static IStats Stats()
		{
			return mv_stats;
		}
	}

	public class IStats
	{
		private HashSet<string> mv_unlockedAchievements = new HashSet<string>();
		private HashSet<string> mv_storedAchievements = new HashSet<string>();

		public void SetAchievement(string name)
		{
			mv_unlockedAchievements.Add(name);
		}

		// Sends the unlocked achievements to the (stand-in) Galaxy server.
		public void StoreStatsAndAchievements()
		{
			mv_storedAchievements.UnionWith(mv_unlockedAchievements);
		}

		// Host side: whether the achievement has reached the server through StoreStatsAndAchievements.
		public bool IsStored(string name)
		{
			return mv_storedAchievements.Contains(name);
		}
	}
}
