/*
 * Builds the shop catalog from a list of game items and credits purchases that the in-app purchase
 * layer reports. The constructor sets the shared instance and subscribes DoPurchase to
 * InAppPurchase.CreditPurchaseById. ProcessGameItems has to run before purchases or affordability
 * counts mean anything, because it fills the master dictionary, the typed dictionaries and the
 * menu lists. It then hands the master list to InAppPurchase.Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketCatalog  {

  public enum PurchaseItemType {    
    GameCurrency,
    AddOn,
    Planet
  }
  
  public delegate void OnPurchaseEventHandler( string itemId );
  public static event OnPurchaseEventHandler OnPurchaseFailed;
  public static event OnPurchaseEventHandler OnPurchaseSuccessful;
  
  
    public delegate void OnCoinDoublerPurchasedHandler();
    
    public static event OnCoinDoublerPurchasedHandler OnCoinDoubler;

    public static string currencyAssetDirectory;
        
    public Dictionary<string, GameCurrencyDataVO > currencyDataVOs = new Dictionary<string,GameCurrencyDataVO>();
    
    public Dictionary<string, GameAddOnDataVO > addOnDataVOs = new Dictionary<string,GameAddOnDataVO>();
    
    // master list of all items 
    private Dictionary<string, GameItemDataVO > gameItemVOs = new Dictionary<string, GameItemDataVO>();

    // items that should appear in the add on menu
    public Dictionary< string, GameItemDataVO > addOnMenuList = new Dictionary<string,GameItemDataVO>();

    // items that appead in the currency menu
    public Dictionary<string, GameItemDataVO > currencyMenuList = new Dictionary<string,GameItemDataVO>();

    // items that should appear in the skin menu
    public Dictionary< string, GameItemDataVO > skinMenuList = new Dictionary<string,GameItemDataVO>();
    
    /// <summary>
    /// DoPurchase compares each item's name against this value to pick out the coin-doubler item.
    /// </summary>
    public static string COINDOUBLER_NAME = "COIN|DOUBLER";
    
    /// <summary>
    /// Creates the catalog lazily on first access. Because the constructor also assigns _instance,
    /// any later new MarketCatalog() replaces the shared instance and subscribes another DoPurchase
    /// handler.
    /// </summary>
    public static MarketCatalog Instance {
        get {
            if ( _instance == null ) {
                _instance = new MarketCatalog();               
            }
            
            return _instance;
            
        }
    }
    
    private static MarketCatalog _instance;
    
    
    
    public static int GetAffordableItemsCount() {
        return Instance.CalculateAffordableItems();
    }

    /// <summary>
    /// Counts every add-on in addOnDataVOs and every item in skinMenuList whose cost the player can
    /// afford. For example, a cost of "250" parses to 250, and the item counts if SKCanAfford(250)
    /// returns true. A cost string that is not an integer makes int.Parse throw.
    /// </summary>
    private int CalculateAffordableItems() {
        
        int affordItemCount = 0;

        foreach (string addOnId in addOnDataVOs.Keys) {
          if ( ScoreManager.Instance.SKCanAfford((uint)int.Parse( addOnDataVOs[addOnId].cost ))) {
             affordItemCount++;
          }
        }
        
        foreach (string skinId in skinMenuList.Keys) {
          if (ScoreManager.Instance.SKCanAfford( (uint)int.Parse(skinMenuList[skinId].cost))) {
            affordItemCount++;
          }
        }
        
        
        Debug.Log( "AVAILABLE ITEMS IN THE SHOP: " + affordItemCount );

        return affordItemCount;
    }

    public MarketCatalog() {      
        _instance = this;
        InAppPurchase.CreditPurchaseById += DoPurchase;
    }
    
    public void ProcessGameItems( AllGameItemsData allGameItems ) {
      
      // Each item's ID goes into gameItemVOs with Add, so a repeated ID throws ArgumentException;
      // the method therefore suits a single pass over a catalog. Items of types other than
      // Currency or AddOn are kept only in the master list.
      for ( int i = 0; i < allGameItems.gameItems.Count; i++ ) {  
        
        GameItemDataVO tempGameItem = allGameItems.gameItems[i];
        tempGameItem.Init();                
        gameItemVOs.Add( tempGameItem.ID, tempGameItem );
        
        switch ( tempGameItem.type ) { 
            case GameItemDataVO.ItemType.Currency:             
                // stuff out a currency data vo                   
                GameCurrencyDataVO tempVO = GameCurrencyDataVO.CreateNewVOFromGameItem( tempGameItem );                                
                // Currency entries are keyed by androidID, while add-ons below are keyed by ID.
                currencyDataVOs.Add( tempVO.androidID, tempVO );
                AddToMenuList(tempVO);
                break;
                
            case GameItemDataVO.ItemType.AddOn:
                // stuff out an add on data VO
                GameAddOnDataVO tempAddOnVO = GameAddOnDataVO.CreateNewVOFromGameItem( tempGameItem);                
                addOnDataVOs.Add( tempAddOnVO.ID, tempAddOnVO );
                AddToMenuList(tempAddOnVO);
                break;
        }
      }
      
      // Runs only after every item has been initialised and sorted, so InAppPurchase receives the
      // complete master dictionary.
      InAppPurchase.Init( allGameItems.Init(), gameItemVOs );
    }
    
    /// <summary>
    /// Picks the menu from menuType, which can differ from the item's type. Any menuType other than
    /// AddOn, Currency or Skin leaves the item out of every menu.
    /// </summary>
    private void AddToMenuList(GameItemDataVO inGameItem) {
        switch (inGameItem.menuType) {
            case GameItemDataVO.ItemType.AddOn:
              addOnMenuList.Add(inGameItem.ID, inGameItem);
                break;
            case GameItemDataVO.ItemType.Currency:
                // currency 
                currencyMenuList.Add(inGameItem.ID, inGameItem);
                break;
            case GameItemDataVO.ItemType.Skin:
                skinMenuList.Add(inGameItem.ID, inGameItem);
                break;
        }
    }
    
// Register a specified item to be purchased
    public void RegisterPurchaseItem( string itemId, PurchaseItemType itemType ) {
        
    }
    
// Proc the purchase of a specified item
    public void DoPurchase( string itemId) {
      
      Debug.Log ("PURCHASE ITEM: " + itemId);

      // The lookup uses gameItemVOs, so an ID that ProcessGameItems never registered is only
      // logged.
      if (gameItemVOs.ContainsKey(itemId)) {
          GameItemDataVO vo = gameItemVOs[itemId];
          if (vo.name == COINDOUBLER_NAME) {
            //enable the double score
            PlayerLoadout.Instance.SetHasCoinDoubler(true);
            gameItemVOs[itemId].isPurchased = true;
          	// The event is raised only when it has subscribers, which prevents a null invocation.
          	if ( OnCoinDoubler != null)
            	OnCoinDoubler();
          } else if ( currencyDataVOs.ContainsKey(itemId) ) {
			
            // Clamping to zero keeps the uint cast from wrapping; a value of -5 becomes 0, and 500
            // stays 500.
            int value = Mathf.Clamp(currencyDataVOs[itemId].value, 0, int.MaxValue);
			Debug.Log("going to award currency here in the amount of: " + (uint)value + " from itemId: " + itemId);
            ScoreManager.Instance.AwardCurrency( (uint)value );
          }
          
      } else {
          Debug.Log ("ITEM ID NOT IN GAMEITEMVOS!!!!!!!!!!!!!!!!!!!!!!!!!!!");
      }

    }
    
    
    

    

}
