/*
 * Skins store panel; every override is empty, so activating or leaving it changes nothing here.
 */
using UnityEngine;

public class StorePanel_Skins : StorePanel
{
    public StorePanel_Skins()
	{
	}
	
	public override void ActivatePanel ()
	{
	}
	public override void DeactivatePanel ()
	{
	}
	public override void TransitionIn ()
	{
	}
	public override void TransitionOut ()
	{
	}
}
