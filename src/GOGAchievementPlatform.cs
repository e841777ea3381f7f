using UnityEngine;
using Galaxy.Api;


public class GOGAchievementPlatform : BaseAchievementPlatform
{
    public override void Initialize()
    {
        if (!GogGalaxyManager.IsInitialized())
        {
            Debug.LogError("GOG achievements: GOG Galaxy is not initialized");
        }
    }

    public override void AwardAchievement(int iAchIndex, float progressPercent)
    {
        string achievementName = GetAchievementName(iAchIndex);
        GalaxyInstance.Stats().SetAchievement(achievementName);
        GalaxyInstance.Stats().StoreStatsAndAchievements();
        Debug.Log("GOG achievement awarded: " + achievementName);
    }
}
