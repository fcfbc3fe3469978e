/// <summary>
/// Reports stars earned over all stars as a percentage. 30 of 40 gives 75%, and earning every star
/// gives exactly 100, which unsubscribes.
/// </summary>
public class Achievement_StarFilledSky : DA_Achievement
{
    public Achievement_StarFilledSky(AchievementVO achievementVO) : base(achievementVO)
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
        AchievementPercentage = (double)earned / total * 100d;
    }
}
