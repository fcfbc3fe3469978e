/*
 * One store tab: SetFocus toggles between its focused and unfocused child objects, and
 * ClickHandler reports the tab's view type to subscribers such as StoreTabs.
 */
using UnityEngine;

public class StoreTab : MonoBehaviour
{
    public string tabName = "DEFAULT";
    public StoreMenu.StoreViewType tabType;
	public bool isFocused;

	public GameObject focused;
	public GameObject unfocused;

    public delegate void OnSelectedHandler(StoreMenu.StoreViewType tabType);
    public event OnSelectedHandler OnSelected;

	public void SetFocus(bool inIsFocused)
	{
		isFocused = inIsFocused;

		if(isFocused)
		{
			focused.SetActive(true);
			unfocused.SetActive(false);
		}
		else
		{
			focused.SetActive(false);
			unfocused.SetActive(true);
		}

		// Lets NGUI know the widgets under the parent changed after the children were toggled.
		NGUITools.MarkParentAsChanged(gameObject);
		
	}

	public void ClickHandler()
	{
		if(OnSelected != null)
			OnSelected(this.tabType);
		
	}
}
