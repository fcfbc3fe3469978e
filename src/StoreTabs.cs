/*
 * Keeps one of three tabs focused and broadcasts the chosen view type through the static
 * OnStoreTabEvent, which StoreMenu uses to switch panels. Enabling resets the selection to
 * Weapons, and each tab's click comes back through HandleSelected.
 */
using UnityEngine;

public class StoreTabs : MonoBehaviour
{
    private StoreMenu.StoreViewType currentStoreTabType;

	public UILabel tabLabel;
	
	public StoreTab weaponsTab;
	public StoreTab skinsTab;
	public StoreTab currencyTab;
	public delegate void OnStoreTabEventHandler(StoreMenu.StoreViewType inStoreType);
	public static event OnStoreTabEventHandler OnStoreTabEvent;

    void OnEnable()
    {
        // Resetting to None makes the duplicate check in HandleSelected pass, so every enable
        // re-focuses Weapons and raises the event even if Weapons was last selected.
        currentStoreTabType = StoreMenu.StoreViewType.None;

        // Runs before the tab subscriptions, but the broadcast still reaches static listeners;
        // StoreMenu ignores it if it already shows Weapons.
        HandleSelected(StoreMenu.StoreViewType.Weapons);
        weaponsTab.OnSelected += HandleSelected;
        skinsTab.OnSelected += HandleSelected;
        currencyTab.OnSelected += HandleSelected;

    }

    void HandleSelected(StoreMenu.StoreViewType inStoreViewType)
    {
        // The click sound plays before the duplicate check, so clicking the focused tab still
        // makes a sound.
        AudioManager.PlayAudio(AudioManager.AudioState.GenericButton, gameObject.name);
        if(inStoreViewType == currentStoreTabType)
            return;

        switch(inStoreViewType)
        {
            case StoreMenu.StoreViewType.Weapons:
                weaponsTab.SetFocus(true);
                skinsTab.SetFocus(false);
                currencyTab.SetFocus(false);
                break;
            case StoreMenu.StoreViewType.Skins:
                weaponsTab.SetFocus(false);
                skinsTab.SetFocus(true);
                currencyTab.SetFocus(false);
                break;
            case StoreMenu.StoreViewType.Currency:
                weaponsTab.SetFocus(false);
                skinsTab.SetFocus(false);
                currencyTab.SetFocus(true);
                break;
            // None leaves tab focus untouched yet still becomes the current type and is broadcast.
            default:
                break;
        }
        currentStoreTabType = inStoreViewType;

        if(OnStoreTabEvent != null)
            OnStoreTabEvent(inStoreViewType);
    }

    /// <summary>
    /// Only the tab subscriptions are undone; the current type is reset on the next OnEnable.
    /// </summary>
    void OnDisable()
    {
        weaponsTab.OnSelected -= HandleSelected;
        skinsTab.OnSelected -= HandleSelected;
        currencyTab.OnSelected -= HandleSelected;
    }
}
