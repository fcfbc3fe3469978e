/*
 * Holds a building's height and heading, both reset to zero in Awake. When the building is
 * destroyed it removes itself from the first LevelLayout found in the scene.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class LevelLayoutBuilding : MonoBehaviour 
{
    public float yPos;
    public float heading;
    private Transform buildingTransform;
    public void Awake()
    {
        yPos = 0.0f;
        heading = 0.0f;
    }
    public void OnDestroy()
    {
        LevelLayout layout = (LevelLayout)FindObjectOfType(typeof(LevelLayout));
        if(layout != null )
        {
            layout.DeRegisterBuilding(this);
        }
    }
}
