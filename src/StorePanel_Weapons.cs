/*
 * Weapons store panel that only relays activation and deactivation as static events for other
 * components to react to; its transition overrides do nothing, and raising is skipped when nobody
 * listens.
 */
using UnityEngine;

public class StorePanel_Weapons : StorePanel
{
	
	public delegate void OnWeaponsPanelEventHandler();
	public static event OnWeaponsPanelEventHandler OnWeaponsPanelActivated;
	public static event OnWeaponsPanelEventHandler OnWeaponsPanelDeactivated;
	
	public StorePanel_Weapons()
	{
	}
	
	public override void ActivatePanel()
	{
		if(OnWeaponsPanelActivated != null)
			OnWeaponsPanelActivated();
	}
	
	public override void DeactivatePanel()
	{
		if(OnWeaponsPanelDeactivated != null)
			OnWeaponsPanelDeactivated();
	}
	
	public override void TransitionIn ()
	{
	}
	
	public override void TransitionOut ()
	{
	}
}
