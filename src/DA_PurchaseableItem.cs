/*
 * Awake resets Inspector-set id and cost to -1, leaving playerOwned untouched.
 */
using UnityEngine;

public class DA_PurchaseableItem : MonoBehaviour {

	public int cost;
	public bool playerOwned;
	public int id = -1;

	/// <summary>
	/// An override that calls base.Awake after assigning cost or id gets them reset to -1.
	/// </summary>
	protected virtual void Awake()
	{
		id = -1;
		cost = -1;
	}
}
