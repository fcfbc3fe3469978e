/*
 * XML shapes for store items and in-game currencies. Each item has an item type, a menu type, a
 * payment type and an open data node. Its ID property is the Android id, which Init uses to look
 * up the purchased flag and which the catalogue classes collect into their id lists. The
 * CreateNewVOFromGameItem factories turn a generic item into a currency or add-on item by copying
 * the shared fields; the currency factory also reads an integer value.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlType("game_currency")]
public class AllGameCurrencyData
{
    [XmlArray("game_currency_elements")]
    [XmlArrayItem("game_currency_element")]
    public List<GameCurrencyDataVO> currencyElements;
    /// <summary>
    /// Init appends to this list, so a second Init call adds every id again.
    /// </summary>
    public List<string> currencyIDs = new List<string>();

    public List<string> Init()
    {
        foreach (GameCurrencyDataVO currency in currencyElements)
        {
            currencyIDs.Add(currency.ID);
        }

        Debug.Log("CurrencyIDs: " + currencyIDs.Count);
        return currencyIDs;
    }
}

[XmlType("all_game_items")]
public class AllGameItemsData
{
    [XmlArray("game_items")]
    [XmlArrayItem("item")]
    public List<GameItemDataVO> gameItems;
    /// <summary>
    /// Despite its name, it collects item ids. Init appends, so repeated calls add duplicates.
    /// </summary>
    public List<string> currencyIDs = new List<string>();

    public List<string> Init()
    {
        foreach (GameItemDataVO item in gameItems)
        {
            currencyIDs.Add(item.ID);
        }

        return currencyIDs;
    }
}

[XmlType("game_item")]
public class GameItemDataVO
{
    public enum ItemType
    {
        /// <summary>
        /// An empty attribute maps to Unspecified.
        /// </summary>
        [XmlEnum("")]
        Unspecified,
        [XmlEnum("Skin")]
        Skin,
        [XmlEnum("Currency")]
        Currency,
        [XmlEnum("AddOn")]
        AddOn
    }

    public enum PaymentType
    {
        [XmlEnum("IAP")]
        IAP,
        [XmlEnum("InGameCurrency")]
        InGameCurrency
    }

    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("ios")]
    public string iosID;
    [XmlAttribute("android")]
    public string androidID;
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("type")]
    public ItemType type;
    [XmlAttribute("menu")]
    public ItemType menuType;
    [XmlAttribute("payment")]
    public PaymentType paymentType;
    [XmlAttribute("order")]
    public int order;
    [XmlElement("description")]
    public string description;
    [XmlElement("card_path")]
    public string storeImagePath;
    [XmlElement("visual_path")]
    public string visualPath;
    [XmlElement("prefab_path")]
    public string prefabPath;
    [XmlElement("data")]
    public XmlNode data;
    [XmlElement("cost")]
    public string cost;
    public bool isPurchased;

    /// <summary>
    /// Both the getter and the setter use androidID; iosID is not reached through ID.
    /// </summary>
    public string ID
    {
        get { return androidID; }
        set { androidID = value; }
    }

    public void Init()
    {
        isPurchased = GameDataManager.GetEquippablePurchased(ID);
    }

    protected bool CanDeserializeData(XmlNode inData)
    {
        if (inData.Value != null && inData.Value != string.Empty)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A null node throws NullReferenceException inside CanDeserializeData.
    /// </summary>
    protected virtual void DeserializeData(XmlNode objectiveData)
    {
        if (CanDeserializeData(objectiveData))
        {
            ProcessNodeData(objectiveData);
        }
        else
        {
            Debug.LogWarning("Couldn't deserialize the data");
        }
    }

    /// <summary>
    /// Hook for subclasses; the base type does nothing here.
    /// </summary>
    protected virtual void ProcessNodeData(XmlNode inData)
    {
    }
}

public class CurrencyItem : GameItemDataVO
{
}

[XmlType("game_currency_element")]
public class GameCurrencyDataVO : GameItemDataVO
{
    /// <summary>
    /// Set by ProcessNodeData; stays 0 when no value element is found or parsing fails.
    /// </summary>
    public int value;

    public static GameCurrencyDataVO CreateNewVOFromGameItem(GameItemDataVO inGameItem)
    {
        GameCurrencyDataVO currency = new GameCurrencyDataVO();
        // Only the fields listed here are copied; ID carries the Android id alone. iosID, type,
        // paymentType, prefabPath and the data node keep their defaults.
        currency.ID = inGameItem.ID;
        currency.name = inGameItem.name;
        currency.order = inGameItem.order;
        currency.description = inGameItem.description;
        currency.storeImagePath = inGameItem.storeImagePath;
        currency.visualPath = inGameItem.visualPath;
        currency.cost = inGameItem.cost;
        // Reads value here and does not keep the data node on the currency.
        currency.ProcessNodeData(inGameItem.data);
        currency.menuType = inGameItem.menuType;
        return currency;
    }

    protected override void ProcessNodeData(XmlNode inData)
    {
        try
        {
            // Scans every child of inData's parent for elements named value. If there are several,
            // the last one parsed wins, so a value element with text 250 sets value to 250.
            XmlNode parent = inData.ParentNode;
            for (int i = 0; i < parent.ChildNodes.Count; i++)
            {
                string nodeName = parent.ChildNodes[i].Name;
                if (nodeName.Equals("value"))
                {
                    value = int.Parse(parent.ChildNodes[i].InnerText);
                }
            }
        }
        catch
        {
            Debug.LogError("Invalid format for GameCurrencyDataVO");
        }
    }
}

public class GameAddOnDataVO : GameItemDataVO
{
    /// <summary>
    /// Copies the same fields as the currency factory, but keeps the data node instead of parsing
    /// it.
    /// </summary>
    public static GameAddOnDataVO CreateNewVOFromGameItem(GameItemDataVO inGameItem)
    {
        GameAddOnDataVO addOn = new GameAddOnDataVO();
        addOn.ID = inGameItem.ID;
        addOn.name = inGameItem.name;
        addOn.order = inGameItem.order;
        addOn.description = inGameItem.description;
        addOn.storeImagePath = inGameItem.storeImagePath;
        addOn.visualPath = inGameItem.visualPath;
        addOn.cost = inGameItem.cost;
        addOn.data = inGameItem.data;
        addOn.menuType = inGameItem.menuType;
        return addOn;
    }
}
