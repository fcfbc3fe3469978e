/*
 * Specialises the gameplay controller so the level ends successfully once the required number of
 * shipments has been delivered.
 */
using UnityEngine;

public class GameController_SpecialDelivery : PRINORIA_GameController {

	private int numShipmentsRemaining;
	public int numShipmentsRequired = 1;
	
	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	protected override void BeginGameplay ()
	{
		base.BeginGameplay();
		// Resets the counter each time gameplay begins.
		numShipmentsRemaining = numShipmentsRequired;
	}
	
	private void DropShipment()
	{
	}
	
	private void OnShipmentDelivered()
	{
		numShipmentsRemaining--;
		if (numShipmentsRemaining == 0)
		{
			EndLevelSuccessfully();
		}
	}
	
}
