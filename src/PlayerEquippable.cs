/*
 * Base for purchasable player items, tracking ownership and equipped state. Both start false in
 * Awake. Equip sets the flag, and UnEquip clears it and detaches the object from its parent.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEquippable : DA_PurchaseableItem {

	public bool DoesPlayerOwn{
		get;
		set;
	}
	public bool IsEquipped{
		get;
		set;
	}

	protected override void Awake () {
		base.Awake ();
		DoesPlayerOwn = false;
		IsEquipped = false;
	}

	public virtual void Equip()
	{
		IsEquipped = true;
	}

	public virtual void Equip(Transform inEquipTransform){
	}

	public virtual void UnEquip()
	{
		IsEquipped = false;
		transform.parent = null;
	}

	public override string ToString(){
		return string.Format("[HeroAccessory] equipped: " + IsEquipped);
	}
}
