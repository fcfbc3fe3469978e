/// <summary>
/// Reports stars earned against half the total. With 40 stars in total, 10 earned gives 10 / 20 ×
/// 100 = 50%, and 20 earned reaches 100.
/// </summary>
public class Achievement_BrightFuture : DA_Achievement
{
    public Achievement_BrightFuture(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
        SectorMap.StarCountUpdated += TotalStarsEarnedUpdated;
    }

    protected override void DeregisterEvents()
    {
        SectorMap.StarCountUpdated -= TotalStarsEarnedUpdated;
    }

    private void TotalStarsEarnedUpdated(int total, int earned)
    {
        AchievementPercentage = earned / (total / 2d) * 100d;
    }
}
