/*
 * Shows a world-space model of the focused currency pack while this panel is active. One hidden
 * instance per entry of the market catalog's currency menu list is built once, keyed by item ID
 * and parented under currencyGraphicTransform. Activation subscribes to list item focus and raises
 * OnPanelActivated. Each focus swaps the shown model by ID. Deactivation unsubscribes, raises
 * OnPanelDeactivated and hides the current model.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorePanel_Currency : StorePanel
{
	/// <summary>
	/// ID shown on the first activation, before any model has been chosen; it must match an ID
	/// built by CreateAllGraphics or nothing appears.
	/// </summary>
	public const string DEFAULT_ITEM_ID = "IAPdoubler";
	
	public Transform currencyGraphicTransform;

	private GameObject currentCurrencyGraphic;
	public delegate void OnCurrencyPanelEventHandler();
	public static event OnCurrencyPanelEventHandler OnPanelActivated;
	public static event OnCurrencyPanelEventHandler OnPanelDeactivated;

    public Dictionary<string, GameObject> currencyGraphics = new Dictionary<string, GameObject>();

    private int lastIndex = -1;

	void Start()
	{
		CreateAllGraphics();
	}

	public override void ActivatePanel()
	{
        Debug.Log("Activate currency");
		// Subscribing here and unsubscribing in DeactivatePanel means only an active panel follows
		// list focus changes.
		StoreListItem.OnItemFocus += HandleOnElementChanged;
		
		if(OnPanelActivated != null)
			OnPanelActivated();
		
		// Re-showing the previous model keeps the last selection across tab switches; only the
		// first activation falls back to the default ID.
		if(currentCurrencyGraphic != null)
		{
			currentCurrencyGraphic.gameObject.SetActive(true);		
		}
		else
		{
			setCurrencyItem(DEFAULT_ITEM_ID);	
		}
	}

	public override void DeactivatePanel ()
	{
		StoreListItem.OnItemFocus -= HandleOnElementChanged;

		if(OnPanelDeactivated != null)
			OnPanelDeactivated();
			
		if(currentCurrencyGraphic != null)
		{
			currentCurrencyGraphic.gameObject.SetActive(false);		
		}
	}

	public override void TransitionIn()
	{
	}

	public override void TransitionOut()
	{
	}

    /// <summary>
    /// Handles an svent triggered by the list (store item list twllin us he index has chzged)
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
	public void HandleOnElementChanged(int index, StoreListItem item)
	{
        // Count-guarded, so models are built here only if Start built none, for example when the
        // catalog list was still null then.
        CreateAllGraphics();

        // Focused items without a StoreGameCurrencyItem component are logged and otherwise
        // ignored, leaving the shown model as it was.
        StoreGameCurrencyItem pack = item.gameObject.GetComponent<StoreGameCurrencyItem>();
                
        if (pack != null)
        {
            setCurrencyItem(pack.gameCurrencyData.ID);
        }
        else
        {
            Debug.Log("didn't find a currency item");
        }
	}
	
    /// <summary>
    /// Activates and deactivates the representative game object in the world-space so we can see what we are purchasing
    /// </summary>
    /// <param name="id"></param>
	private void setCurrencyItem(string id)
	{
        if (currencyGraphics == null)
            return;

        Debug.Log("ID = " + id);

        // An unknown ID leaves the current model visible and unchanged.
        if (currencyGraphics.ContainsKey(id))
        {
            // Hides the old model first so it does not stay shown alongside the new one.
            if (currentCurrencyGraphic != null)
            {
                currentCurrencyGraphic.SetActive(false);
            }

            currentCurrencyGraphic = currencyGraphics[id];
            currentCurrencyGraphic.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("didn't find id: " + id + " in currency graphics");
        }
	}

    /// <summary>
    /// Dynamically create all the visual representation of the gems
    /// </summary>
    private void CreateAllGraphics()
    {
        // Runs only while the dictionary is empty, so once filled it is never rebuilt from the
        // catalog.
        if (currencyGraphics.Count == 0)
        {
            Dictionary<string, GameItemDataVO> gameCurrencyTranslation = MarketCatalog.Instance.currencyMenuList;

            if (gameCurrencyTranslation == null)
                return;

            foreach (KeyValuePair<string, GameItemDataVO> pair in gameCurrencyTranslation)
            {
                GameItemDataVO gameItem = pair.Value;

                GameObject newGO = CreateCurrencyVisual(gameItem.visualPath);

                // Keyed by the item's ID rather than the catalog key, matching the IDs passed from
                // focused items and DEFAULT_ITEM_ID.
                currencyGraphics[gameItem.ID] = newGO;
            }
        }
    }

    /// <summary>
    /// Helper functino to instantiates the gems
    /// </summary>
    /// <param name="prefabPath"></param>
    /// <returns></returns>
    private GameObject CreateCurrencyVisual(string prefabPath)
    {
        GameObject prefabGO = (GameObject)Resources.Load(prefabPath, typeof(GameObject));

        GameObject go = (GameObject)GameObject.Instantiate(prefabGO, Vector3.zero, Quaternion.identity);

        // Local position is reset below, so the world position given to Instantiate does not
        // matter; the prefab's own scale is kept.
        go.transform.parent = currencyGraphicTransform;
        go.transform.localScale = prefabGO.transform.localScale;
        go.transform.localPosition = Vector3.zero;

        // Starts hidden until setCurrencyItem shows it.
        go.SetActive(false);

        return go;
    }
}
