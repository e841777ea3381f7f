/// The client that achievements are awarded through (SavedSettings picks Steam or GOG Galaxy).
public abstract class BaseAchievementPlatform
{
    public abstract void Initialize();

    /// SavedSettings reports every award at 100 percent progress
    public abstract void AwardAchievement(int iAchIndex, float progressPercent);

    /// the achievement's API name on the platform
    protected string GetAchievementName(int iAchIndex)
    {
        return "ACH_" + iAchIndex;
    }
}
