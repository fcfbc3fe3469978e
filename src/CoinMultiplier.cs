/*
 * Equipping sets ScoreManager's starting currency multiplier to multiplierFactor. Unequipping
 * resets it to one.
 */
using UnityEngine;

public class CoinMultiplier : PlayerEquippable {

	public int multiplierFactor = 2;

	public override void Equip()
	{
		base.Equip();
		ScoreManager.Instance.SetInitialCurrencyMultiplier((uint)multiplierFactor);
	}

	public override void UnEquip()
	{
		base.UnEquip();
		ScoreManager.Instance.SetInitialCurrencyMultiplier(1);
	}
}
