/*
 * Builds the store's horizontal row of items for one tab. BuildItems runs at Start for the weapons
 * tab and on each StoreTabs tab event while enabled. It destroys the rows it made before, then
 * adds one row per catalog entry of the chosen view, sorted by order, with weapons filtered by the
 * platform's show flag. The finished list goes to OnElementsLoaded listeners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreItemTable : MonoBehaviour
{
    public delegate void OnElementsLoadedHandler(List<StoreListItem> items);

    public static event OnElementsLoadedHandler OnElementsLoaded;

    public StoreWeaponItem weaponItemPrefab;

    public StoreGameCurrencyItem currencyItemPrefab;

    public StoreListItem skinItemPrefab;

    public float itemSpacing = 300f;

    /// <summary>
    /// None until the first build, so Start builds the weapons tab only if no tab event arrived
    /// first.
    /// </summary>
    private StoreMenu.StoreViewType shownType = StoreMenu.StoreViewType.None;

    private List<StoreListItem> items = new List<StoreListItem>();

    private void OnEnable()
    {
        StoreTabs.OnStoreTabEvent += BuildItems;
    }

    private void OnDisable()
    {
        StoreTabs.OnStoreTabEvent -= BuildItems;
    }

    private void Start()
    {
        if (shownType == StoreMenu.StoreViewType.None)
        {
            BuildItems(StoreMenu.StoreViewType.Weapons);
        }
    }

    private void BuildItems(StoreMenu.StoreViewType inViewType)
    {
        // Picking the tab already shown does nothing, so its rows are not rebuilt.
        if (inViewType == shownType)
        {
            return;
        }
        shownType = inViewType;
        foreach (StoreListItem item in items)
        {
            Destroy(item.gameObject);
        }
        // A fresh list, so AddItem numbers and places the new rows from 0.
        items = new List<StoreListItem>();
        bool onIOS = Application.platform == RuntimePlatform.IPhonePlayer;
        if (inViewType == StoreMenu.StoreViewType.Weapons)
        {
            foreach (WeaponDataVO weapon in WeaponsCatalog.Instance.WeaponDataVOs.Values.Where(w => onIOS ? w.showiOS : w.showAndroid).OrderBy(w => w.order))
            {
                AddItem(weaponItemPrefab).Init(weapon);
            }
        }
        else if (inViewType == StoreMenu.StoreViewType.Skins)
        {
            foreach (GameItemDataVO skin in MarketCatalog.Instance.skinMenuList.Values.OrderBy(i => i.order))
            {
                AddItem(skinItemPrefab).Show(skin.name, skin.cost, skin.storeImagePath);
            }
        }
        else
        {
            // Any view other than weapons or skins lists currency packs.
            foreach (GameItemDataVO pack in MarketCatalog.Instance.currencyMenuList.Values.OrderBy(i => i.order))
            {
                AddItem(currencyItemPrefab).Init(pack);
            }
        }
        // An empty tab raises no event.
        if (items.Count > 0 && OnElementsLoaded != null)
        {
            OnElementsLoaded(items);
        }
    }

    private T AddItem<T>(T prefab) where T : StoreListItem
    {
        T item = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<T>();
        // Rows sit itemSpacing apart along x; with the default 300, the third row (index 2) lands
        // at x = 600.
        item.transform.localPosition = new Vector3(items.Count * itemSpacing, 0f, 0f);
        item.index = items.Count;
        items.Add(item);
        return item;
    }
}
