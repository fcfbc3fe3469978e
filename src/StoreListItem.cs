/*
 * The shared store row: Show fills the name and price labels and adds the card prefab loaded from
 * Resources under cardAnchor, skipping it if nothing loads. Focus raises OnItemFocus, then lights
 * the highlight.
 */
using UnityEngine;

public class StoreListItem : MonoBehaviour
{
    public delegate void OnItemFocusHandler(int index, StoreListItem item);

    public static event OnItemFocusHandler OnItemFocus;

    public UILabel nameLabel;

    public UILabel priceLabel;

    public GameObject cardAnchor;

    public GameObject focusHighlight;

    [HideInInspector]
    public int index;

    public void Show(string itemName, string price, string cardPath)
    {
        nameLabel.text = itemName;
        priceLabel.text = price;
        GameObject card = Resources.Load<GameObject>(cardPath);
        if (card != null)
        {
            NGUITools.AddChild(cardAnchor, card);
        }
    }

    public void Focus()
    {
        // Listeners unfocus the item focused before, so the event goes out before this item lights up.
        if (OnItemFocus != null)
        {
            OnItemFocus(index, this);
        }
        focusHighlight.SetActive(true);
    }

    public void UnFocus()
    {
        focusHighlight.SetActive(false);
    }
}
