/// <summary>
/// Completes its achievement whenever a ray enemy reports being killed by a beam, archiving the id
/// and reporting 100.
/// </summary>
public class Achievement_Beamed : DA_Achievement
{
    public Achievement_Beamed(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
        EnemyBehavior_Attack_Ray.OnRayKilledWithBeam += CompleteAchievement;
    }

    protected override void DeregisterEvents()
    {
        EnemyBehavior_Attack_Ray.OnRayKilledWithBeam -= CompleteAchievement;
    }
}
