/*
 * Holds inspector-set references to a background sprite, buffer value and label.
 */
using UnityEngine;

public class StoreHeaderLabel : MonoBehaviour
{
	public UISprite backgroundSprite;
	public float leftBuffer;
	public UILabel contentLabel;
	
	public void SetContentValue(string contentString)
	{
	}

}
