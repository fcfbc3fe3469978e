/*
 * Picks which in-app currency pack to offer when the player lacks currency. Pack IDs and values
 * are read lazily from MarketCatalog into a static dictionary. CalculatePurchases stores the
 * chosen ID and its price, and GetPurchaseString and SendPurchases then use them, so
 * CalculatePurchases must run first. SendPurchases registers a one-shot handler that removes
 * itself when the purchase is credited.
 */
using System.Collections.Generic;
using UnityEngine;
public class SKPurchaseCalculator 
{

	static string purchaseNeeded = null;

	public static string PurchaseNeededID{get{return purchaseNeeded;}}

	static Dictionary<string,int> availablePurchases = null;

	static string maxID = null;

	static uint maxValue = 0;

	static string pack_price = null;
	public static string Pack_Price {get{return pack_price;} }

	private static Dictionary<string,int> AvailablePurchases
	{
		get
		{
			if(availablePurchases == null)
			{
				availablePurchases = new Dictionary<string, int>();

				foreach(string s in MarketCatalog.Instance.currencyDataVOs.Keys)
				{
					availablePurchases.Add(MarketCatalog.Instance.currencyDataVOs[s].ID, MarketCatalog.Instance.currencyDataVOs[s].value);
				}

				// Runs after availablePurchases is assigned, so its own use of AvailablePurchases
				// returns this dictionary instead of building a new one.
				FindMaxValues();
			}

			return availablePurchases;	
		}
	}


	private static void FindMaxValues()
	{
		if(maxID == null)
		{
			// Each key overwrites maxID and maxValue, so the last entry in enumeration order
			// becomes the fallback pack.
			foreach(string s in AvailablePurchases.Keys)
			{
				maxValue = (uint)availablePurchases[s];
				maxID = s;
			}
		}
	}


	public static void CalculatePurchases(uint skDifference)
	{
		foreach(string s in AvailablePurchases.Keys)
		{
			// Takes the first pack in enumeration order whose value covers the shortfall, which is
			// not necessarily the smallest such pack.
			if(availablePurchases[s] >= skDifference)
			{
				AddPurchase(s);
				return;
			}
		}

		//if we made it down here that means no plan is big enough
		AddPurchase(maxID);
	}



	private static void AddPurchase(string id)
	{
		purchaseNeeded = id;
		// The id is looked up as a key of currencyDataVOs, so each catalog entry's ID must equal
		// its key there.
		pack_price = MarketCatalog.Instance.currencyDataVOs[purchaseNeeded].cost;
	}


	public static string GetPurchaseString()
	{
		return "Would you like to purchase " + MarketCatalog.Instance.currencyDataVOs[purchaseNeeded].value +
			" sprinkletonium for " + MarketCatalog.Instance.currencyDataVOs[purchaseNeeded].cost + "?";

	}

	public static void SendPurchases()
	{
		AnalyticsManager.LogEvent("IAP", "Spinston_Clicked", purchaseNeeded);
		InAppPurchase.CreditPurchaseById += PlayerPurchasedFromSpinston;
		InAppPurchase.SendPurchaseRequest(purchaseNeeded);
	}


	private static void PlayerPurchasedFromSpinston(string id)
	{
		InAppPurchase.CreditPurchaseById -= PlayerPurchasedFromSpinston;

		AnalyticsManager.LogEvent("IAP", "Spinston_Confirmed", id);
	}
	


}
