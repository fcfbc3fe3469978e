/// <summary>
/// On each weapon purchase, adds one to Increment and reports max-tier weapons owned, each counting
/// a quarter; three owned gives 3 / 4 × 100 = 75%.
/// </summary>
public class Achievement_AllPower : DA_Achievement
{
    public Achievement_AllPower(AchievementVO achievementVO) : base(achievementVO)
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
        Increment++;
        AchievementPercentage = PlayerLoadout.Instance.GetNumberOfMaxTierWeaponsOwned() / 4d * 100d;
    }
}
