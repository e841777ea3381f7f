/*
 * Awards achievements through GOG Galaxy's stats interface: each award looks up the achievement's
 * name by index, sets it, then stores stats and achievements at once.
 */
using UnityEngine;
using Galaxy.Api;


public class GOGAchievementPlatform : BaseAchievementPlatform
{
    /// SavedSettings builds this platform only once GOG Galaxy is initialized
    public override void Initialize()
    {
    }

    public override void AwardAchievement(int iAchIndex, float progressPercent)
    {
        string achievementName = GetAchievementName(iAchIndex);
        GalaxyInstance.Stats().SetAchievement(achievementName);
        GalaxyInstance.Stats().StoreStatsAndAchievements();
        Debug.Log("GOG achievement awarded: " + achievementName);
    }
}
