/// The client that achievements are awarded through (SavedSettings picks Steam or GOG Galaxy).
public abstract class BaseAchievementPlatform
{
    public abstract void Initialize();

    /// progressPercent: how far the achievement is done; it unlocks at 100
    public abstract void AwardAchievement(int iAchIndex, float progressPercent);

    /// the achievement's API name on the platform
    protected string GetAchievementName(int iAchIndex)
    {
        return "ACH_" + iAchIndex;
    }
}
