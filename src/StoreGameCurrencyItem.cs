/*
 * A store row for a currency pack: Init shows its name, its cost (or "owned" once bought) and its
 * card, and a buy click sends a purchase request by the pack's ID.
 */
using UnityEngine;

public class StoreGameCurrencyItem : StoreListItem
{
    [HideInInspector]
    public GameItemDataVO gameCurrencyData;

    public void Init(GameItemDataVO inItemData)
    {
        gameCurrencyData = inItemData;
        Show(gameCurrencyData.name, gameCurrencyData.isPurchased ? "owned" : gameCurrencyData.cost, gameCurrencyData.storeImagePath);
    }

    public void OnBuyClicked()
    {
        InAppPurchase.SendPurchaseRequest(gameCurrencyData.ID);
    }
}
