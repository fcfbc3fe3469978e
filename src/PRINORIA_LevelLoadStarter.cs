/*
 * Starts a scene change by creating a GameObject with a PRINORIA_DestinationObject and passing it
 * the current scene name and the destination. An empty destination only logs an error, and context
 * is not read here.
 */
using UnityEngine;

public class PRINORIA_LevelLoadStarter : MonoBehaviour
{
    public string destination = string.Empty;
    public string context = string.Empty;

    public void StartLoad()
    {
        if (destination != string.Empty)
        {
            // Make sure we keep track of where we are going
            GameObject destObject = new GameObject("DestinationObject");
            PRINORIA_DestinationObject destinationObject = destObject.AddComponent<PRINORIA_DestinationObject>();
            destinationObject.BeginTripToDestination(Application.loadedLevelName, this.destination);
        }
        else
        {
            Debug.LogError("destination not specified. load cannot happen");
        }
    }

    private void Awake()
    {
    }

}
