/// <summary>
/// On each weapon purchase, reports the highest owned tier against two. Tier 1 gives 50%, and tier
/// 2 gives 100, which unsubscribes.
/// </summary>
public class Achievement_Power : DA_Achievement
{
    public Achievement_Power(AchievementVO achievementVO) : base(achievementVO)
    {
    }

    protected override void RegisterEvents()
    {
        PlayerLoadout.OnWeaponPurchased += OnWeaponPurchased;
    }

    protected override void DeregisterEvents()
    {
        PlayerLoadout.OnWeaponPurchased -= OnWeaponPurchased;
    }

    private void OnWeaponPurchased()
    {
        AchievementPercentage = PlayerLoadout.Instance.GetMaxOwnedTier() / 2d * 100d;
    }
}
