// Stand-in for PoolManager: SpawnPool components of a scene, found by name in PoolManager.Pools, keep the instances of
// their prefabs for reuse. Spawn reuses a despawned instance (activated, then sent OnSpawned) or makes a new one under
// the pool; Despawn (at once or after a delay) sends OnDespawned and deactivates it. A prefab pool preloads
// preloadAmount instances and, with limitInstances, never holds more.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class PrefabPool
{
    public Transform prefab;
    public int preloadAmount = 1;
    public bool limitInstances;
    internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
    public PrefabPool(Transform prefab) { this.prefab = prefab; }
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = "";
    // Prefabs pooled from the start, as set in the scene or the pool's prefab.
    public List<Transform> prefabList = new List<Transform>();
    public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
    readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

    void Awake()
    {
        // An empty poolName takes the object's whole name here. PoolManager's own SpawnPool first
        // strips "Pool" and "(Clone)" from that name.
        if (poolName.Length == 0) poolName = name;
        PoolManager.Pools[poolName] = this;
        foreach (Transform prefab in prefabList) CreatePrefabPool(new PrefabPool(prefab));
    }

    void OnDestroy()
    {
        if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this) PoolManager.Pools.Remove(poolName);
    }

    public void CreatePrefabPool(PrefabPool pool)
    {
        if (prefabPools.Any(p => p.prefab == pool.prefab)) return;
        prefabPools.Add(pool);
        prefabs[pool.prefab.name] = pool.prefab;
        for (int i = 0; i < pool.preloadAmount; i++)
        {
            Transform t = Make(pool, pool.prefab.position, pool.prefab.rotation);
            t.gameObject.SetActive(false);
            pool.despawned.Add(t);
        }
    }

    Transform Make(PrefabPool pool, Vector3 pos, Quaternion rot)
    {
        var t = (Transform)Instantiate(pool.prefab, pos, rot);
        t.name = pool.prefab.name + (pool.spawned.Count + pool.despawned.Count + 1).ToString("000");
        t.parent = transform;
        return t;
    }

    public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation); }
    public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) { return Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>(); }

    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
    {
        PrefabPool pool = prefabPools.FirstOrDefault(p => p.prefab == prefab);
        if (pool == null) CreatePrefabPool(pool = new PrefabPool(prefab) { preloadAmount = 0 });
        pool.spawned.RemoveAll(t => t == null);
        pool.despawned.RemoveAll(t => t == null);
        Transform inst = pool.despawned.FirstOrDefault();
        // When no despawned instance is left and limitInstances is set, this stub caps the spawned
        // count at preloadAmount and gives back null. PoolManager's PrefabPool caps it at its
        // separate limitAmount field instead.
        if (inst != null)
        {
            pool.despawned.Remove(inst);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
        }
        else if (pool.limitInstances && pool.spawned.Count >= pool.preloadAmount) return null;
        else inst = Make(pool, pos, rot);
        pool.spawned.Add(inst);
        inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        return inst;
    }

    public void Despawn(Transform instance)
    {
        PrefabPool pool = prefabPools.FirstOrDefault(p => p.spawned.Contains(instance));
        if (pool == null) { Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool"); return; }
        pool.spawned.Remove(instance);
        pool.despawned.Add(instance);
        instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        instance.gameObject.SetActive(false);
    }

    public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

    IEnumerator DespawnLater(Transform instance, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (instance != null) Despawn(instance);
    }
}
