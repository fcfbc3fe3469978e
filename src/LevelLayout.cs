/*
 * Describes a circular level by its radius and playable height, and works out its circumference
 * from the radius. It also keeps a list of buildings and moves each one that registers under its
 * own transform.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelLayout : MonoBehaviour 
{
    [SerializeField]
    private float radius = 30.0f;
    public float Radius
    {
        get
        {
            return radius;
        }
        set
        {
            radius = value;
        }
    }
    [SerializeField]
    private float playableHeight = 20.0f;
    public float PlayableHeight
    {
        get
        {
            return playableHeight;
        }
    }
    public float Circumference
    {
        get
        {
            float diameter = 2.0f * radius;
            // The circumference is π times the diameter, so the default radius of 30 gives about
            // 188.5.
            return ((Mathf.PI) * diameter);
        }

    }
    [SerializeField]
    public List<LevelLayoutBuilding> buildings = new List<LevelLayoutBuilding>();
    public void Awake()
    {
        // Awake replaces the serialized list, so any entries saved in the inspector are dropped
        // and buildings must register while the game runs.
        buildings = new List<LevelLayoutBuilding>();
    }
    public void RegisterBuilding(LevelLayoutBuilding building )
    {
        // A building that is already in the list is ignored, so it is added and reparented only
        // once.
        if( buildings.Contains(building) )
        {
            return;
        }
        buildings.Add(building);
        building.transform.parent = this.transform;
    }
    public void DeRegisterBuilding(LevelLayoutBuilding building )
    {
        if( buildings.Contains(building) )
        {
            buildings.Remove(building);
        }
    }
}
