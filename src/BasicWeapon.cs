/*
 * Weapon subclass that adds no members, so it behaves as the base Weapon.
 */
using UnityEngine;

public class BasicWeapon : Weapon
{
	
}
