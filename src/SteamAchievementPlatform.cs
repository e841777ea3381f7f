/*
 * Awards Steam achievements: AwardAchievement gets the index's name from GetAchievementName, sets
 * it through SteamUserStats and stores the stats straight away, while Initialize only logs.
 */
using UnityEngine;
using Steamworks;


public class SteamAchievementPlatform : BaseAchievementPlatform
{
    public override void Initialize()
    {
        Debug.Log("Steam achievements: awarded through SteamUserStats");
    }

    public override void AwardAchievement(int iAchIndex, float progressPercent)
    {
        string achievementName = GetAchievementName(iAchIndex);
        SteamUserStats.SetAchievement(achievementName);
        SteamUserStats.StoreStats();
        Debug.Log("Steam achievement awarded: " + achievementName);
    }
}
