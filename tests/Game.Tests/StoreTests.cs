using System.Linq;
using UnityEngine;
using Xunit;

// The store (jobs 14-17, 19-21): its tabs list the catalogues' items, and a weapon is bought and equipped from its
// list while the truck shows it. Pressed through the UI camera as the player presses it.
public class StoreTests : GameTest
{
    const int UiLayer = 8;
    StoreTruck truck;

    static GameObject Add(string name, GameObject parent, Vector3 at = default(Vector3), float size = 0f)
    {
        var go = new GameObject(name) { layer = UiLayer };
        go.transform.parent = parent != null ? parent.transform : null;
        go.transform.localPosition = at;
        if (size > 0f) go.AddComponent<BoxCollider>().size = new Vector3(size, size / 2f, 1f);
        return go;
    }

    static void Button(GameObject go, GameObject target, string function)
    {
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
    }

    // The store scene as the player meets it: the menu with its tabs, panels, item list and truck, opened.
    void BuildStore()
    {
        GameplayUiTests.StartGame();
        new GameObject("WeaponProjectiles").AddComponent<SpawnPool>();
        var cam = Add("UI Camera", null, new Vector3(0f, 0f, -100f)).AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 360f;
        cam.cullingMask = 1 << UiLayer;
        cam.gameObject.AddComponent<UICamera>();

        GameObject root = Add("Store", null);
        root.SetActive(false);
        var menu = root.AddComponent<StoreMenu>();
        menu.guiCamera = cam;
        Animation transitions = root.AddComponent<Animation>();
        foreach (string clip in new[] { "truckIn", "storeTabs_In", "button_right_transitionIn", "storeList_transitionIn", "restore_purchase_animate_in" })
            transitions.AddClip(new AnimationClip { name = clip }, clip);
        menu.truckAnimation = menu.storeTabsContainer = menu.backButtonAnimation = menu.restoreButtonAnimation = transitions;
        menu.currencyUILabel = Add("SK", root, new Vector3(500f, 300f, 0f)).AddComponent<UILabel>();

        GameObject truckRoot = menu.truckRootGO = Add("TruckRoot", root);
        truck = menu.storeTruckRef = truckRoot.AddComponent<StoreTruck>();
        truck.weaponAttach = Add("WeaponAttach", truckRoot).transform;
        truck.purchaseParticleEffect = Add("Purchase", truckRoot).AddComponent<ParticleSystem>();
        menu.weaponsPanel = Add("WeaponsPanel", root).AddComponent<StorePanel_Weapons>();
        menu.skinsPanel = Add("SkinsPanel", root).AddComponent<StorePanel_Skins>();
        var currency = Add("CurrencyPanel", root).AddComponent<StorePanel_Currency>();
        currency.currencyGraphicTransform = currency.transform;
        menu.currencyPanel = currency;

        GameObject list = Add("List", null);
        menu.listRef = list.AddComponent<Store_ItemList>();
        menu.listRef.listCamera = cam;
        list.AddComponent<Animation>().AddClip(new AnimationClip { name = "storeList_transitionIn" }, "storeList_transitionIn");
        GameObject panel = Add("Panel", list);
        panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1280f, 400f);
        panel.AddComponent<UIDraggablePanel>();
        var controls = panel.AddComponent<PRINORIA.Store.ListControls>();
        GameObject centre = Add("Centre", panel);
        centre.AddComponent<UICenterOnChild>();
        var table = centre.AddComponent<StoreItemTable>();
        table.weaponItemPrefab = Resources.Load<StoreWeaponItem>("Store/StoreWeaponItem");
        table.currencyItemPrefab = Resources.Load<StoreGameCurrencyItem>("Store/StoreCurrencyItem");
        table.skinItemPrefab = Resources.Load<StoreListItem>("Store/StoreSkinItem");
        GameObject next = Add("NextArrow", list, new Vector3(580f, 0f, -1f), 80f);
        controls.nextButton = next.AddComponent<UIButton>();
        Button(next, panel, "OnButtonNextPress");

        GameObject tabs = Add("Tabs", root, new Vector3(0f, 300f, 0f));
        var storeTabs = tabs.AddComponent<StoreTabs>();
        string[] names = { "WeaponsTab", "SkinsTab", "CurrencyTab" };
        StoreTab[] made = new StoreTab[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Add(names[i], tabs, new Vector3(-300f + 300f * i, 0f, 0f), 200f);
            made[i] = tab.AddComponent<StoreTab>();
            made[i].tabType = (StoreMenu.StoreViewType)i;
            made[i].focused = Add("Focused", tab);
            made[i].unfocused = Add("Unfocused", tab);
            Button(tab, tab, "ClickHandler");
        }
        storeTabs.weaponsTab = made[0];
        storeTabs.skinsTab = made[1];
        storeTabs.currencyTab = made[2];

        root.SetActive(true);
        EngineHost.Run(0.2f);
        menu.transitionIn();
        EngineHost.Run(0.5f);
    }

    static string[] Items()
    {
        return Object.FindObjectsOfType<StoreListItem>().OrderBy(i => i.index).Select(i => i.nameLabel.text + " " + i.priceLabel.text).ToArray();
    }

    // Job 14/15/21: each tab lists its items from the catalogues, the first one focused; the currency tab shows the
    // focused pack's model, and its buy button asks the app store.
    [Fact]
    public void TabsListTheirItems()
    {
        BuildStore();
        Assert.Equal(new[] { "Single Scoop 300", "Rocket Pop 500", "Boomsicle 800", "Rapid Pop 1000", "Hot Fudge Stundaze 1200", "Brain Freeze 1500" }, Items());

        Do("tap SkinsTab");
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "Gold Truck 2000" }, Items());

        Do("tap CurrencyTab");
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "COIN|DOUBLER 199", "1000 sprinkletonium $0.99", "5000 sprinkletonium $3.99" }, Items());
        Assert.NotNull(GameObject.Find("IAPdoubler(Clone)"));
        Assert.False(truck.gameObject.activeSelf);

        Do("tap 640 240"); // the focused pack's buy button goes to the app store, which is not paid
        Assert.True(Logged("[billing] purchase of IAPdoubler asked"));
        Assert.False(PlayerLoadout.Instance.HasCoinDoubler);
    }

    // Job 16/17/19: the next item is focused and the truck shows its weapon; bought with SK it goes up a tier and the
    // truck rebuilds it; equipped, it takes the loadout's one slot.
    [Fact]
    public void WeaponBoughtAndEquippedFromTheStoreShowsOnTheTruck()
    {
        BuildStore();
        ScoreManager.Instance.AwardCurrency(600);
        Do("tap NextArrow");
        EngineHost.Run(1f);
        Assert.True(truck.weapons["Rocket Pop"].activeSelf);
        Assert.False(truck.weapons["Single Scoop"].activeSelf);

        Do("tap 640 240"); // the focused item's buy button
        WeaponDataVO rocketPop = WeaponsCatalog.Instance.WeaponDataVOs["RocketPop"];
        Assert.Equal(0, rocketPop.HighestUnlockedTier);
        Assert.Equal(100u, ScoreManager.PlayerCurrency);
        Assert.Equal("800", GameObject.FindObjectsOfType<StoreWeaponItem>().First(i => i.weaponDataVO == rocketPop).priceLabel.text);
        Assert.True(truck.weapons["Rocket Pop"].activeSelf);
        Assert.True(Logged("[analytics] SK_Purchase"));

        Do("tap 640 170"); // its equip button
        Assert.Equal(new[] { rocketPop }, PlayerLoadout.Instance.GetEquippedWeapons());
        Assert.Equal("equipped", GameObject.FindObjectsOfType<StoreWeaponItem>().First(i => i.weaponDataVO == rocketPop).equipLabel.text);

        Do("tap 640 240"); // the next tier costs more than is left
        Assert.Equal(0, rocketPop.HighestUnlockedTier);
        Assert.Equal("IAPsk1000", SKPurchaseCalculator.PurchaseNeededID);
    }
}
