// The store scene (__Store): StoreMenu with its tabs, panels, buttons (one buys the next weapon slot from the
// PlayerLoadout) and truck under the UI camera, the item list that the tabs fill, and the truck camera that shows the
// weapon models and currency packs. The loading screen that loads it opens it.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Every store UI object sits on this layer: Add gives it to objects with no parent, children
    /// copy their parent's, and the UI camera culls everything else.
    /// </summary>
    const int StoreUiLayer = 8;

    static void Store()
    {
        // A child takes its parent's layer when it is created, so a later change to the parent's
        // layer doesn't reach children already made; the collider is added only for a positive
        // width, and h matters only then.
        GameObject Add(string name, GameObject parent, float x = 0f, float y = 0f, string label = null, float w = 0f, float h = 0f)
        {
            var go = new GameObject(name) { layer = parent != null ? parent.layer : StoreUiLayer };
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0f);
            if (label != null) go.AddComponent<UILabel>().text = label;
            if (w > 0f) go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1f);
            return go;
        }
        // Registers an empty clip under the given name, so the Animation holds a state of that
        // name from the start.
        Animation Anim(GameObject go, string clip)
        {
            Animation a = go.AddComponent<Animation>();
            a.AddClip(new AnimationClip { name = clip }, clip);
            return a;
        }
        // A clickable label: a collider w wide and 60 high, and a UIButtonMessage that sends the
        // named function to target.
        GameObject Button(string name, GameObject parent, float x, float y, string label, GameObject target, string function, float w = 200f)
        {
            GameObject go = Add(name, parent, x, y, label, w, 60f);
            UIButtonMessage m = go.AddComponent<UIButtonMessage>();
            m.target = target;
            m.functionName = function;
            return go;
        }

        Camera ui = Add("UI Camera", null).AddComponent<Camera>();
        ui.transform.position = new Vector3(0f, 0f, -100f);
        ui.orthographic = true;
        // Size 360 makes the view 720 units tall, so y from -360 to 360 is on screen and the rows
        // at y 300 and -300 sit near the top and bottom edges.
        ui.orthographicSize = 360f;
        ui.cullingMask = 1 << StoreUiLayer;
        // UICamera lets touches through this camera reach the layer-8 colliders, the buttons'
        // messages among them.
        ui.gameObject.AddComponent<UICamera>();
        Camera truckCam = new GameObject("Truck Camera").AddComponent<Camera>();
        truckCam.transform.position = ui.transform.position;
        truckCam.orthographic = true;
        truckCam.orthographicSize = 360f;
        // A mask of 1 is layer 0 alone, so this camera shows the objects put back on layer 0
        // below, the truck and the currency graphic, and none of the layer-8 UI.
        truckCam.cullingMask = 1;
        new GameObject("FingerGestures").AddComponent<FingerGestures>();

        GameObject root = Add("StoreMenu", null);
        var menu = root.AddComponent<StoreMenu>();
        root.AddComponent<PRINORIA_LevelLoadStarter>();
        menu.guiCamera = ui;
        // The SK balance label, top right, starting at "0".
        menu.currencyUILabel = Add("SK", root, 560f, 300f, "0").GetComponent<UILabel>();

        GameObject tabs = Add("Tabs", root, 0f, 300f);
        menu.storeTabsContainer = Anim(tabs, "storeTabs_In");
        var storeTabs = tabs.AddComponent<StoreTabs>();
        StoreTab Tab(string name, StoreMenu.StoreViewType type, float x)
        {
            // The label is the enum name in lower case, e.g. StoreViewType.Weapons gives
            // "weapons"; the message target is null.
            GameObject go = Button(name, tabs, x, 0f, type.ToString().ToLower(), null, "ClickHandler");
            var tab = go.AddComponent<StoreTab>();
            tab.tabType = type;
            tab.focused = Add("Focused", go);
            tab.focused.AddComponent<UISprite>().spriteName = "tab_focused";
            tab.unfocused = Add("Unfocused", go);
            return tab;
        }
        storeTabs.weaponsTab = Tab("WeaponsTab", StoreMenu.StoreViewType.Weapons, -300f);
        storeTabs.skinsTab = Tab("SkinsTab", StoreMenu.StoreViewType.Skins, 0f);
        storeTabs.currencyTab = Tab("CurrencyTab", StoreMenu.StoreViewType.Currency, 300f);

        // The truck: its drag region under the UI camera, the truck and the models on it under the truck camera.
        GameObject truckRoot = menu.truckRootGO = Add("TruckRoot", root);
        menu.truckAnimation = Anim(truckRoot, "truckIn");
        // Stays on layer 8 with a 600 by 70 collider, so the UI camera's touches can hit it where
        // the truck is drawn at y 220.
        menu.truckDragRegion = Add("TruckDragRegion", truckRoot, 0f, 220f, null, 600f, 70f);
        GameObject truckGO = Add("StoreTruck", truckRoot, 0f, 220f);
        // Moved to layer 0 before its children are added, so WeaponAttach and PurchaseFX inherit
        // layer 0 too and all three show through the truck camera.
        truckGO.layer = 0;
        truckGO.AddComponent<MeshRenderer>();
        StoreTruck truck = menu.storeTruckRef = truckGO.AddComponent<StoreTruck>();
        truck.weaponAttach = Add("WeaponAttach", truckGO).transform;
        truck.purchaseParticleEffect = Add("PurchaseFX", truckGO).AddComponent<ParticleSystem>();

        menu.weaponsPanel = Add("WeaponsPanel", root).AddComponent<StorePanel_Weapons>();
        menu.skinsPanel = Add("SkinsPanel", root).AddComponent<StorePanel_Skins>();
        var currency = Add("CurrencyPanel", root).AddComponent<StorePanel_Currency>();
        currency.currencyGraphicTransform = Add("CurrencyGraphic", currency.gameObject, 0f, 220f).transform;
        // Layer 0 puts the currency graphic under the truck camera, at the same y 220 as the
        // truck.
        currency.currencyGraphicTransform.gameObject.layer = 0;
        menu.currencyPanel = currency;

        menu.backButtonAnimation = Anim(Button("BackButton", root, -520f, -300f, "back", root, "OnBackToSectorMap"), "button_right_transitionIn");
        menu.restoreButtonAnimation = Anim(Button("RestoreButton", root, -260f, -300f, "restore purchases", root, "RestorePurchaseButtonClicked"), "restore_purchase_animate_in");
        menu.skUILabel = Add("SKGiveAmount", root, 100f, -300f, "1000").GetComponent<UILabel>();
        Button("SKGiveButton", root, 260f, -300f, "give SK", root, "OnSKGiveClick");
        PlayerLoadout loadout = PlayerLoadout.Instance;
        // The cost in the label is read once, when the scene is built; the click goes to the
        // loadout's own object.
        Button("SlotButton", root, -40f, -300f, "weapon slot " + loadout.NextWeaponSlotCost(), loadout.gameObject, "UnlockWeaponSlot");
        Button("ContinueButton", root, 520f, -300f, "continue", root, "ContinueToLevel");
        // The alert prefab is instantiated as a child of the menu root from the Resources path
        // built on UI_Manager.AssetTag.
        menu.notEnoughSKAlert = NGUITools.AddChild(root, Resources.Load<GameObject>(UI_Manager.AssetTag + "/Alert_NeedMoreSK")).GetComponent<Alert_NotEnoughSK>();

        // The item list: the focused item in the middle, the arrows at the sides.
        GameObject list = Add("StoreItemList", null);
        // The list has no parent, so it sits on layer 8 under the UI camera, which it also gets as
        // its listCamera.
        menu.listRef = list.AddComponent<Store_ItemList>();
        menu.listRef.listCamera = ui;
        Anim(list, "storeList_transitionIn");
        GameObject panel = Add("ListPanel", list);
        // A clip range of (0, 0, 1280, 460) gives a 1280 by 460 window centred on the panel,
        // hiding items dragged beyond it.
        panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1280f, 460f);
        panel.AddComponent<UIDraggablePanel>();
        var controls = panel.AddComponent<PRINORIA.Store.ListControls>();
        GameObject centre = Add("ItemTable", panel);
        centre.AddComponent<UICenterOnChild>();
        var table = centre.AddComponent<StoreItemTable>();
        // Item prefabs loaded from Resources for the table's three item kinds.
        table.weaponItemPrefab = Resources.Load<StoreWeaponItem>("Store/StoreWeaponItem");
        table.currencyItemPrefab = Resources.Load<StoreGameCurrencyItem>("Store/StoreCurrencyItem");
        table.skinItemPrefab = Resources.Load<StoreListItem>("Store/StoreSkinItem");
        UIButton Arrow(string name, float x, string label, string function)
        {
            // Parented to the list rather than the clipped panel, so the arrows at x -580 and 580
            // sit outside it; their messages go to the panel, where ListControls sits.
            GameObject go = Button(name, list, x, 0f, label, panel, function, 60f);
            go.transform.localPosition += Vector3.back; // in front of the items
            return go.AddComponent<UIButton>();
        }
        controls.previousButton = Arrow("PreviousArrow", -580f, "<", "OnButtonPreviousPress");
        controls.nextButton = Arrow("NextArrow", 580f, ">", "OnButtonNextPress");
    }
}
