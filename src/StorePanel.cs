/*
 * Base for store panels, each tagged with a view type; StoreMenu's tab switching activates and
 * deactivates them.
 */
using UnityEngine;

public abstract class StorePanel : MonoBehaviour
{
    public StoreMenu.StoreViewType storeViewType;
	
	public abstract void ActivatePanel();
    public abstract void DeactivatePanel();
    public abstract void TransitionIn();
    public abstract void TransitionOut();
}
