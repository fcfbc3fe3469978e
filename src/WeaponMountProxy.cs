/*
 * Watches weaponToActivate each physics step; when it changes, deactivates the previous weapon and
 * activates the new one.
 */
using UnityEngine;

public class WeaponMountProxy : MonoBehaviour 
{
	public Weapon weaponToActivate;
	private Weapon previousWeapon;


	private void FixedUpdate ()
	{
		if (weaponToActivate != previousWeapon)
		{
			if (previousWeapon != null)
			{
				previousWeapon.DeactivateWeapon();
			}

			if (weaponToActivate != null)
			{
				weaponToActivate.ActivateWeapon();
			}
			previousWeapon = weaponToActivate;
		}
	}
}
