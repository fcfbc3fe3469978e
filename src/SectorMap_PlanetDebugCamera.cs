/*
 * Debug camera component with two integer fields and an empty Start and OnGUI, so it draws
 * nothing.
 */
using UnityEngine;

public class SectorMap_PlanetDebugCamera : MonoBehaviour {

    int i;
    int totalPlanets;
	void Start () {

	}
	
	void OnGUI () {




    }
}
