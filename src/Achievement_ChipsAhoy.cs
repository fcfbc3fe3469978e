/// <summary>
/// Counts LilChip enemies that award score, keeping the count in GameDataManager under the
/// tracker's name so it survives restarts. Each read reloads the stored value, so ++ stores the
/// saved count plus one, and Increment carries that running total. A saved 250 becomes 251,
/// reported as 251 / 1000 × 100 = 25.1%.
/// </summary>
public class Achievement_ChipsAhoy : DA_Achievement
{
    private const double LIL_CHIPS_NEEDED = 1000d;
    private int lilChipsDefeated;

    public Achievement_ChipsAhoy(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    public int LilChipsDefeated
    {
        get
        {
            lilChipsDefeated = GameDataManager.GetAchievementCount(name);
            return lilChipsDefeated;
        }
        set
        {
            lilChipsDefeated = value;
            Increment = value;
            GameDataManager.SetAchievementCount(name, lilChipsDefeated);
        }
    }

    protected override void RegisterEvents()
    {
        EnemyBehavior.OnEnemyAwardScore += OnLilChipDefeated;
    }

    protected override void DeregisterEvents()
    {
        EnemyBehavior.OnEnemyAwardScore -= OnLilChipDefeated;
    }

    private void OnLilChipDefeated(EnemyBehavior enemy)
    {
        if (enemy.enemyType == EnemyBehavior.EnemyType.LilChip)
        {
            LilChipsDefeated++;
            AchievementPercentage = LilChipsDefeated / LIL_CHIPS_NEEDED * 100d;
        }
    }
}
