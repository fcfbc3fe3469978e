/*
 * Logs every collision and logs again when the other object is on the player lethal layer or the
 * enemy projectile layer. Triggers are ignored.
 */
using UnityEngine;

public class ShootableObstacle : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
    }
    public void OnCollisionEnter(Collision c)
    {
        Debug.Log("shootableObstacle collision enter");
        // The enum values are cast to int to compare with layer numbers, so they must match the
        // project's layer indices.
        if (c.gameObject.layer == (int)WelralinGameLayers.PlayerLethalLayer ||
            c.gameObject.layer == (int)WelralinGameLayers.EnemyProjectileLayer)
        {
            Debug.Log("hit by player projectile or enemy projectile.");
        }
    }
}
