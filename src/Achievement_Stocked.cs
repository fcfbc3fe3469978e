/// <summary>
/// On each weapon purchase, adds one to Increment and reports owned weapons, each counting a
/// quarter; two owned gives 2 / 4 × 100 = 50%.
/// </summary>
public class Achievement_Stocked : DA_Achievement
{
    public Achievement_Stocked(AchievementVO achievementVO) : base(achievementVO)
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
        AchievementPercentage = PlayerLoadout.Instance.PlayerOwnedWeapons.Count / 4d * 100d;
    }
}
