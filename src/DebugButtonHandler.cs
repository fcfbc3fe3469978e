using UnityEngine;

public class DebugButtonHandler : MonoBehaviour {

	// Unlocking all planets on debug screen permanently
	// Once unlocked, they can't be locked again
	public const string UNLOCK_ALL_PLANETS = "UNLOCK_ALL_PLANETS";
	
	public void resetButtonClicked()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		Application.Quit();
	}
	
	public void SKButtonClicked()
	{
		ScoreManager.Instance.OnSKPickupScore(1000, false, true);
	}
	
	public void unlockButtonClicked()
	{
		//check if already exists
		if(DataStore.hasKey(UNLOCK_ALL_PLANETS) == true)
			return;
		
		DataStore.setBool(UNLOCK_ALL_PLANETS, true);
		PlayerPrefs.Save();
		Application.Quit();
	}

}
