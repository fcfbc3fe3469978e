using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Store menu
/// </summary>
/// 
/// Handles the transition into the store menu
public class StoreMenu : PRINORIA_Screen {
  #region MEMBERS
  public delegate void OnStoreBackButtonClicked();
  public event OnStoreBackButtonClicked onBack;
  private PRINORIA_LevelLoadStarter _levelLoadStart;

    /// <summary>
    /// The currency ui label.
    /// </summary>
  public UILabel currencyUILabel;

    /// <summary>
    /// The selected weapon name ui label
    /// </summary>
    public UILabel selectedSkinName;

    /// <summary>
    /// The g s reference to the GameSetting singleton
    /// </summary>
    private GameSettings gS;

    /// <summary>
    /// The s m reference to the ScoreManager singleton
    /// </summary>
    private ScoreManager sM;

    /// <summary>
    /// Reference to the WeaponList GO
    /// </summary>
    public Store_ItemList listRef;


    /// <summary>
    /// Reference to the root gameobject that contains the rendered-only truck and fingerdrag region
    /// </summary>
    public GameObject truckRootGO;

    /// <summary>
    /// The store truck ref.
    /// </summary>
    public StoreTruck storeTruckRef;

    /// <summary>
    /// The transform of the store truck
    /// </summary>
    public Transform storeTruckTrans;

    /// <summary>
    /// The initial Vec3 of the storeTruckTransform
    /// </summary>
    public Vector3 initialTruckRot;

    /// <summary>
    /// Gameobject that the finger touches and drags
    /// </summary>
    private GameObject fingerDragObj;

    /// <summary>
    /// The truck drag region, an interactable business object representing the truck
    /// </summary>
    public GameObject truckDragRegion;

    /// <summary>
    /// True if the string is dragging - allows for capture of finger drag elsewhere on screen
    /// </summary>
    private bool isWeaponListDragging = false;

    /// <summary>
    /// The GUI camera reference
    /// </summary>
    public Camera guiCamera = null;


    /// <summary>
    /// The idealYaw - the target rotation yaw for the truck to reach - dependant on finger or automated rotation
    /// </summary>
    private float idealYaw;

    /// <summary>
    /// The yaw - which represents the value, in the process of truck slowly lerping to final destination (idealYaw)
    /// </summary>
    private float yaw;

    /// <summary>
    /// The inactive color.
    /// </summary>
    public Color inactiveColor;

    /// <summary>
    /// if StoreMenu has setup
    /// </summary>
    private bool hasSetupStore = false;

    /// <summary>
    /// The weapons panel.
    /// </summary>
    public StorePanel weaponsPanel;

    /// <summary>
    /// The skins panel.
    /// </summary>
    public StorePanel skinsPanel;

    /// <summary>
    /// The currency panel.
    /// </summary>
    public StorePanel currencyPanel;

    /// <summary>
    /// animates the truck's starting orientation
    /// </summary>
    public Animation truckAnimation;

    /// <summary>
    /// controls how the front-facing panel fans out
    /// </summary>
    public Animation storeTabsContainer;

    /// <summary>
    /// The back button.
    /// </summary>
    public Animation backButtonAnimation;

    /// <summary>
    /// The restore button.
    /// </summary>
    public Animation restoreButtonAnimation;

    /// <summary>
    /// The list animation.
    /// </summary>
    public Animation listAnimation;

    /// <summary>
    /// The up arrow animation.
    /// </summary>
    public Animation upArrowAnimation;

    /// <summary>
    /// The down arrow animation.
    /// </summary>
    public Animation downArrowAnimation;

    /// <summary>
    /// The current view - could be weapons, skins or currency - all correlating to their respective panels.
    /// </summary>
    private StoreViewType currentPanelType;
    public enum StoreViewType
    {
        Weapons,
        Skins,
        Currency,
        None
    };
    #endregion

    /// <summary>
    /// The skulk label field for injecting pickup values.
    /// </summary>
    public UILabel skUILabel;

    public Alert_NotEnoughSK notEnoughSKAlert;

    /// <summary>
    /// The yaw sensitivity.
    /// </summary>
    public float yawSensitivity = 80.0f;

    /// <summary>
    /// The smooth orbit speed.
    /// </summary>
    public float smoothOrbitSpeed = 4.0f;

    /// <summary>
    /// The last time the player rotated the truck.
    /// </summary>
    private float lastDragTime = -3.0f;

    /// <summary>
    /// The idle yaw speed.
    /// </summary>
    public float idleYawSpeed = 1.0f;

    #region INIT

    protected override void Start ()
    {
        base.Start();

        currentPanelType = StoreViewType.Weapons;

        _levelLoadStart = GetComponent<PRINORIA_LevelLoadStarter>();

        if(storeTruckRef && storeTruckTrans == null)
        {
            storeTruckTrans = storeTruckRef.transform;
            initialTruckRot = storeTruckTrans.transform.localRotation.eulerAngles;
            
        }

        GameSettings gameSettings = GameSettings.Instance;
        gameSettings.Setup();
        
        // event for outside sources (relevant for slot machine call)
        if (OnStoreMenuStarted != null)
            OnStoreMenuStarted.Invoke();
    }

    /// <summary>
    /// Called when the object becomes enabled and active
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        // register for finger gestures related events:
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
        
        StoreTabs.OnStoreTabEvent += HandleOnStoreTabEvent;
        PlayerLoadout.OnNotEnoughSK += HandleOnNotEnoughSK;

        StartCoroutine(DelayedAnimateOut());
    }

    IEnumerator DelayedAnimateOut()
    {
        yield return null;
        UI_Manager.PlayReverse(truckAnimation, "truckIn");
        UI_Manager.PlayReverse(storeTabsContainer, "storeTabs_In");
        UI_Manager.PlayReverse(backButtonAnimation, "button_right_transitionIn");
        UI_Manager.PlayReverse(listRef.animation, "storeList_transitionIn");
        UI_Manager.PlayReverse(restoreButtonAnimation, "restore_purchase_animate_in");    
        
        SetColliderTreeEnabled(transform, false);
    }

    public void InitView(Store_ItemList listReference)
    {

        truckRootGO.SetActive(false);
        guiCamera.enabled = false;



        listRef = listReference;
        listRef.listCamera.enabled = false;

    }
    #endregion
    public void BackButtonPressed()
    {
        Debug.Log("BACK BUTTON PRESSED");
        transitionOut();
        if (onBack != null)
            onBack();
        else
            transitionIn();
    }

    public void RestorePurchaseButtonClicked()
    {
        InAppPurchase.RestorePurchases();
    }

    private void HandleOnStoreTabEvent(StoreViewType inStoreType)
    {
        if(currentPanelType == inStoreType)
        {
            return;
        }

        switch(inStoreType)
        {
            case StoreViewType.Weapons:
                weaponsPanel.ActivatePanel();
                skinsPanel.DeactivatePanel();
                currencyPanel.DeactivatePanel();
                storeTruckRef.gameObject.SetActive(true);
                break;
            case StoreViewType.Skins:
                weaponsPanel.DeactivatePanel();
                skinsPanel.ActivatePanel();
                currencyPanel.DeactivatePanel();
                storeTruckRef.gameObject.SetActive(true);
                break;
            case StoreViewType.Currency:
            default:
                weaponsPanel.DeactivatePanel();
                skinsPanel.DeactivatePanel();
                currencyPanel.ActivatePanel();
                Debug.Log("here: storetruck = " + storeTruckRef);
                storeTruckRef.gameObject.SetActive(false);
                break;
        }

        currentPanelType = inStoreType;
    }

	/// <summary>
    /// Sent when an enabled MonoBehaviour instance is destroyed or if it's parent gameObject 
    /// is set to inactive (API unchanged in Unity 4.2)
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;

        StoreTabs.OnStoreTabEvent -= HandleOnStoreTabEvent;
        PlayerLoadout.OnNotEnoughSK -= HandleOnNotEnoughSK;
    }

    private void HandleOnNotEnoughSK()
    {
        notEnoughSKAlert.messageLabel.text = SKPurchaseCalculator.GetPurchaseString();
        notEnoughSKAlert.gameObject.SetActive(true);
    }

    /// <summary>
    /// Handles a weapon slot purchase request; currently always allowed.
    /// </summary>
    /// <returns></returns>
    private bool OnWeaponSlotPurchaseRequest()
    {
        return true;
    }

    /// <summary>
    /// When a levelLoad is successfully completed.
    /// </summary>
    protected override void OnLevelLoadComplete()
    {
        base.OnLevelLoadComplete();
        transitionIn();
    }

    /// <summary>
    /// All the stuff that needs to be instantiated from the main store menu.
    /// </summary>
    protected override void OnSetupComplete()
    {
        if (!hasSetupStore)
            hasSetupStore = true;
        else
            return;

        base.OnSetupComplete();

        // set label
        sM = ScoreManager.Instance;
        
        if (currencyUILabel)
        {
            Debug.Log(ScoreManager.PlayerCurrency);
            currencyUILabel.text = ScoreManager.PlayerCurrency + "";
        }

        // init truck properties to always begin at the same spot
        if (storeTruckRef)
        {
            yaw = IdealYaw = storeTruckTrans.eulerAngles.y;
            ApplyTruckRotation();
        }
    }



    /// <summary>
    /// Transitions the in, called from the GameMasterController.
    /// </summary>
    public void transitionIn()
    {
        CancelInvoke();
        truckRootGO.SetActive(true);
        
        guiCamera.enabled = true;
        UI_Manager.ActivateAndPlayAnimation(truckAnimation, "truckIn");
        UI_Manager.ActivateAndPlayAnimation(storeTabsContainer, "storeTabs_In");
        UI_Manager.ActivateAndPlayAnimation(backButtonAnimation, "button_right_transitionIn");
        UI_Manager.ActivateAndPlayAnimation(restoreButtonAnimation, "restore_purchase_animate_in");

        // force sm to weapons front and default
        Debug.Log("WARNING: StoreMenu is now directly accessing StoreTabs's tab variables!");
        StoreTabs st = GetComponentInChildren<StoreTabs>();
        st.weaponsTab.SetFocus(true);
        st.skinsTab.SetFocus(false);
        st.currencyTab.SetFocus(false);

        weaponsPanel.ActivatePanel();
        skinsPanel.DeactivatePanel();
        currencyPanel.DeactivatePanel();

        currentPanelType = StoreViewType.Weapons;
        
        SetColliderTreeEnabled(transform, true);
        listRef.listCamera.enabled = true;

        UI_Manager.ActivateAndPlayAnimation(listRef.animation, "storeList_transitionIn");
    }

    public void transitionOut()
    {
        Invoke("TurnOffTruck", 0.5f);

        Debug.Log("store transition out");

        weaponsPanel.DeactivatePanel();
        skinsPanel.DeactivatePanel();
        currencyPanel.DeactivatePanel();
        
        UI_Manager.PlayReverse(truckAnimation, "truckIn");
        UI_Manager.PlayReverse(storeTabsContainer, "storeTabs_In");
        UI_Manager.PlayReverse(backButtonAnimation, "button_right_transitionIn");
        UI_Manager.PlayReverse(listRef.animation, "storeList_transitionIn");
        UI_Manager.PlayReverse(restoreButtonAnimation, "restore_purchase_animate_in");

        SetColliderTreeEnabled(transform, false);
    }

    private void TurnOffTruck()
    {
        truckRootGO.SetActive(false);
    }

    private void OnBackToSectorMap()
    {
        if (_levelLoadStart)
        {
            _levelLoadStart.destination = GameSceneDirectory.SECTOR_MAP;
            _levelLoadStart.StartLoad();
        }

        
    }

    /// <summary>
    /// Telks the level start to load the next level.
    /// </summary>
    private void ContinueToLevel()
    {
        if(CheckReady())
        {
            PlanetDataVO planetData = Galaxy.CurrentPlanetData;

            string destinationToLoad = string.Empty;

            if (planetData == null || planetData.scene == string.Empty)
            {
                Debug.LogWarning("No CurrentPlanet PlanetDataVO was provided (possibly because this is being tested in the editor). will load into FUT_01 for now");
                destinationToLoad = GameSceneDirectory.GAMELEVEL_FUT_01;
                
            }
            else
            {
                Debug.Log("We have PlanetDataVO and the scene being loaded is: " + planetData.scene);
                destinationToLoad = planetData.scene;
                
                
            }

            _levelLoadStart.destination = destinationToLoad;
            _levelLoadStart.StartLoad();
        }
    }

    /// <summary>
    /// Make sure everything is set before going through with the continue level script.
    /// </summary>
    /// <returns>The ready.</returns>
    private bool CheckReady()
    {
        return true;
    }
    #region TRUCK NAV

        public float IdealYaw
        {
            get { return idealYaw; }
            set { idealYaw = value; }
        }

        public float Yaw
        {
            get { return yaw; }
        }

        void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
        {
            GameObject obj = PickObjectFromGUICamera(fingerPos);
            if (obj == null)
                return;

            // if the finger hits truck drag region?
            if (obj == truckDragRegion)
            {
                fingerDragObj = truckDragRegion;
            }
            // else, if you're over the weaponList
            else if (obj.tag == "WeaponList")
            {
                isWeaponListDragging = true;
            }

        }

        void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
        {
            if (fingerDragObj == truckDragRegion)
            {
                IdealYaw += -delta.x * yawSensitivity * 0.02f;
                lastDragTime = Time.time;
            }
            else if (isWeaponListDragging)
            {
                // we let the list handle itself, but we need to toggle this so other regions cannot spin the truck
            }
        }

        void FingerGestures_OnDragEnd(Vector2 fingerPos)
        {
            fingerDragObj = null;
            isWeaponListDragging = false;
        }

        public GameObject PickObjectFromGUICamera(Vector2 screenPos)
        {
            Ray ray = guiCamera.ScreenPointToRay(screenPos);
            
            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit))
                return raycastHit.collider.gameObject;

            return null;
        }

        private void ApplyTruckRotation()
        {
            if (storeTruckTrans == null)
                return;

            // idle countdown: slowly rotate when idle (no finger interaction)
            if (Time.time - lastDragTime > 3.0f)
                IdealYaw += idleYawSpeed;

            if(yaw != IdealYaw)
            {
                // slowly lerp transform up the the idea rotation
                yaw = Mathf.Lerp(yaw, IdealYaw, Time.deltaTime * smoothOrbitSpeed); 
                if (Mathf.Abs(IdealYaw - yaw) < 0.01f )
                    yaw = IdealYaw;

                storeTruckTrans.localRotation = Quaternion.Euler(initialTruckRot.x, yaw, initialTruckRot.z);
            }
            else
            {
                return;       
            }
        }

        private void LateUpdate()
        {
            if(currentPanelType != StoreViewType.Currency)
                ApplyTruckRotation();
        }
	#endregion

    /// <summary>
    /// Adds string value translated as an int to the player currency indefinitely
    /// </summary>
    private void OnSKGiveClick()
    {
        if (Regex.IsMatch(skUILabel.text, @"^[0-9]+$"))
        {
            sM.OnSKPickupScore(System.Convert.ToUInt32(skUILabel.text), true, true);
        }
    }

    private void OnSKWipeClick()
    {
    }

    #region EVENTS & HANDLERS
    /// <summary>
    /// Occurs when on store menu started.
    /// </summary>
    public static event OnStoreMenuStartedHandler OnStoreMenuStarted;
    /// <summary>
    /// Raises the store menu started event.
    /// </summary>
    public delegate void OnStoreMenuStartedHandler();
    #endregion

    public static void SetColliderTreeEnabled(Transform transform, bool b)
    {
        if(transform.collider != null)
        {
            transform.collider.enabled = b;
        }
        if(transform.collider2D != null)
        {
            transform.collider2D.enabled = b;
        }
        
        foreach(Transform t in transform)
        {
            SetColliderTreeEnabled(t, b);
        }
    }
}
