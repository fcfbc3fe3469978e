using UnityEngine;

// For Build in Triggers & Colliders.. Handling Collider Data is Cleaner.
[RequireComponent(typeof(Collider))]
public class CollisionLiason : MonoBehaviour
{
    public delegate void OnLiasonCollisionEnterHandler(GameObject hitLiason, Collision collision);
	public event OnLiasonCollisionEnterHandler OnLiasonCollisionEnter;

    void OnCollisionEnter(Collision collision)
    {
		if (OnLiasonCollisionEnter != null) 
			OnLiasonCollisionEnter(gameObject, collision);
    }
}
