/// <summary>
/// Counts each time the hero is hit with a scrambles bomb, storing the total in GameDataManager
/// under the tracker's name and copying it into Increment. A stored 12 becomes 13, reported as 13 /
/// 25 × 100 = 52%. The twenty-fifth hit gives exactly 100 and unsubscribes.
/// </summary>
public class Achievement_SlowDown : DA_Achievement
{
    private const int SLOW_DOWNS_NEEDED = 25;
    private int slowDownsAchieved;

    public Achievement_SlowDown(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    public int SlowDownsAchieved
    {
        get
        {
            slowDownsAchieved = GameDataManager.GetAchievementCount(name);
            return slowDownsAchieved;
        }
        set
        {
            slowDownsAchieved = value;
            Increment = value;
            GameDataManager.SetAchievementCount(name, slowDownsAchieved);
        }
    }

    protected override void RegisterEvents()
    {
        Hero.OnHeroHitWithScramblesBomb += OnPlayerSlowsDown;
    }

    protected override void DeregisterEvents()
    {
        Hero.OnHeroHitWithScramblesBomb -= OnPlayerSlowsDown;
    }

    private void OnPlayerSlowsDown()
    {
        SlowDownsAchieved++;
        AchievementPercentage = SlowDownsAchieved / (double)SLOW_DOWNS_NEEDED * 100d;
    }
}
