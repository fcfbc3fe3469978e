/// <summary>
/// Computes completion as stars earned plus objectives completed, over all stars and objectives.
/// With 10 of 20 stars and 2 of 5 objectives done, (10 + 2) / 25 gives 48%.
/// </summary>
public class Achievement_Completionist : DA_Achievement
{
    public Achievement_Completionist(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
    }

    protected override void DeregisterEvents()
    {
    }

    private void OnCompleteProgress(int starsEarned, int objectivesIncomplete, int starsTotal, int objectivesTotal)
    {
        AchievementPercentage = (double)(starsEarned + objectivesTotal - objectivesIncomplete) / (starsTotal + objectivesTotal) * 100d;
    }
}
