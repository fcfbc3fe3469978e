/*
 * Only holds a Camera reference, listCamera, set in the inspector.
 */
using UnityEngine;

public class Store_ItemList : MonoBehaviour
{
    public Camera listCamera;
}
