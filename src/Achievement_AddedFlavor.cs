/// <summary>
/// Completes its achievement on any weapon purchase, archiving the id and reporting 100 each time
/// the event fires.
/// </summary>
public class Achievement_AddedFlavor : DA_Achievement
{
    public Achievement_AddedFlavor(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
        PlayerLoadout.OnWeaponPurchased += CompleteAchievement;
    }

    protected override void DeregisterEvents()
    {
        PlayerLoadout.OnWeaponPurchased -= CompleteAchievement;
    }
}
