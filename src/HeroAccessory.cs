/*
 * An equippable accessory; it adds nothing beyond PlayerEquippable's ownership and equipped state.
 */
using UnityEngine;

public class HeroAccessory : PlayerEquippable{
}
