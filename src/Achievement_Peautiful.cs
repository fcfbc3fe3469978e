/// <summary>
/// Counts destroyed Peaboty enemies, keeping the count in GameDataManager under the tracker's name
/// so it persists. Each read reloads the stored value, so ++ writes the saved count plus one, and
/// Increment carries that total. A saved 499 becomes 500, giving 500 / 500 × 100 = 100%, which
/// unsubscribes.
/// </summary>
public class Achievement_Peautiful : DA_Achievement
{
    private const double PEABOTYS_NEEDED = 500d;
    private int peabotysDefeated;

    public Achievement_Peautiful(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    public int PeabotysDefeated
    {
        get
        {
            peabotysDefeated = GameDataManager.GetAchievementCount(name);
            return peabotysDefeated;
        }
        set
        {
            peabotysDefeated = value;
            Increment = value;
            GameDataManager.SetAchievementCount(name, peabotysDefeated);
        }
    }

    protected override void RegisterEvents()
    {
        EnemyBehavior.OnEnemyDestroyed += OnPeabotyDestroyed;
    }

    protected override void DeregisterEvents()
    {
        EnemyBehavior.OnEnemyDestroyed -= OnPeabotyDestroyed;
    }

    private void OnPeabotyDestroyed(EnemyBehavior enemy)
    {
        if (enemy.enemyType == EnemyBehavior.EnemyType.Peaboty)
        {
            PeabotysDefeated++;
            AchievementPercentage = PeabotysDefeated / PEABOTYS_NEEDED * 100d;
        }
    }
}
