/*
 * Boss enemy that can switch its GameObject on and raise the static OnSpawnEnemies event, which
 * does nothing without subscribers.
 */
using UnityEngine;

public class EnemyBehavior_Boss : EnemyBehavior {

    public delegate void SpawnEnemiesHandler();
    public static event SpawnEnemiesHandler OnSpawnEnemies;

    public virtual void Activate() {
        Debug.Log("EnemyBehavior_Boss :: Activate");
        gameObject.SetActive(true);
    }

    public void InvokeEnemySpawn() {
        if (OnSpawnEnemies != null) {
            OnSpawnEnemies();
        }
    }
}
