/// <summary>
/// Player save-data access: a player record that can be checked and removed, per-level scores keyed
/// by sector and planet ids, and weapon ids and tiers.
/// </summary>
public interface IGameData
{
    bool HasPlayerRecord();

    void RemovePlayerRecord();

    bool HasLevelScore(string inSectorId, string inPlanetId);

    uint GetLevelScore(string inSectorId, string inPlanetId);

    bool HasWeaponId(string inWeaponId);

    string GetWeaponId(string inWeaponId);

    void SetWeaponTier(int inTier);

    uint GetWeaponTier(string inWeaponId);
}
