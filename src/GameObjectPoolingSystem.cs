/*
 * Two registries that map a prefab to its pool. GameObjectPoolingSystem is static: it keeps lists
 * of PoolableComponent instances keyed by prefab GameObject, and hands out the first inactive one
 * or instantiates another. PoolingSystem is a scene singleton that builds one ObjectPool per
 * PoolableObject prefab, either from an inspector table on Awake or on first request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPoolingSystem
{
    /// <summary>
    /// This map is shared by all callers and persists across scene loads until Clear is called.
    /// </summary>
    private static Dictionary<GameObject, List<PoolableComponent>> prefabToObjects = new Dictionary<GameObject, List<PoolableComponent>>();
    /// <summary>
    /// Empties every list and the map itself, then forces a garbage collection. The instances
    /// themselves are not destroyed.
    /// </summary>
    public static void Clear()
    {
        foreach (var gameObjects in prefabToObjects.Values)
        {
            gameObjects.Clear();
        }
        prefabToObjects.Clear();
        GC.Collect();
    }
    public static void TryAddPrefab(GameObject prefab, int preSpawnCount)
    {
        if (!prefabToObjects.ContainsKey(prefab))
        {
            AddPrefab(prefab, preSpawnCount);
        }
        // Tops the pool up to preSpawnCount. For example, 2 existing instances and a count of 5
        // spawn 3 more, while a count below the current size spawns none.
        for (int i = prefabToObjects[prefab].Count; i < preSpawnCount; i++)
        {
            Spawn(prefab);
        }
    }
    public static void TryAddPrefab<T>(T prefab, int preSpawnCount = 0) where T : MonoBehaviour
    {
        TryAddPrefab(prefab.gameObject, preSpawnCount);
    }
    /// <summary>
    /// The prefab must carry a PoolableComponent. A missing component or an existing entry only
    /// logs an error and adds nothing.
    /// </summary>
    public static void AddPrefab(GameObject prefab, int preSpawnCount)
    {
        var poolable = prefab.GetComponent<PoolableComponent>();
        if (poolable == null)
        {
            Debug.LogError(prefab.name + " hasn't PoolableComponent");
            return;
        }
        if (prefabToObjects.ContainsKey(prefab))
        {
            Debug.LogError("ObjectPool already contains " + prefab.name);
            return;
        }
        var newPool = new List<PoolableComponent>();
        prefabToObjects.Add(prefab, newPool);
        for (int i = 0; i < preSpawnCount; i++)
        {
            Spawn(prefab);
        }
    }
    /// <summary>
    /// Initialize deactivates each new instance, so it is free at once. The prefab must already be
    /// registered, or the dictionary lookup throws.
    /// </summary>
    public static PoolableComponent Spawn(GameObject prefab)
    {
        var obj = GameObject.Instantiate(prefab).GetComponent<PoolableComponent>();
        obj.Initialize();
        prefabToObjects[prefab].Add(obj);
        return obj;
    }
    /// <summary>
    /// The prefab must be registered first. The first inactive instance in list order is reused,
    /// otherwise the pool grows by one, and Pooled activates the instance before T is fetched from
    /// it.
    /// </summary>
    public static T GetPooledObject<T>(T prefab) where T : MonoBehaviour
    {
        var pooledObjects = prefabToObjects[prefab.gameObject];
        PoolableComponent result = null;
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i].isActive == false)
            {
                result = pooledObjects[i];
                break;
            }
        }
        if (result == null)
        {
            result = Spawn(prefab.gameObject);
        }
        result.Pooled();
        return result.GetComponent<T>();
    }
}
/// <summary>
/// Active means in use and inactive means free. OnInitialize fires once after instantiation, and
/// OnPooled fires on each hand-out.
/// </summary>
public class PoolableComponent : MonoBehaviour
{
    public event Action OnInitialize;
    public event Action OnPooled;
    public bool isActive
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }
    public void Initialize()
    {
        this.gameObject.SetActive(false);
        if (OnInitialize != null)
        {
            OnInitialize();
        }
    }
    public void Pooled()
    {
        this.gameObject.SetActive(true);
        if (OnPooled != null)
        {
            OnPooled();
        }
    }
}
public class PoolingSystem : StaticComponent<PoolingSystem>
{
    [SerializeField]
    private Dictionary<PoolableObject, int> preSpawnCounts;
    private Dictionary<PoolableObject, ObjectPool> prefabToPool;

    /// <summary>
    /// Registers one pool per inspector entry with that entry's pre-spawn count. The dictionary
    /// must be assigned in the inspector for this loop to run.
    /// </summary>
    private void Awake()
    {
        this.prefabToPool = new Dictionary<PoolableObject, ObjectPool>();
        foreach (var key in this.preSpawnCounts.Keys)
        {
            var preSpawnCount = this.preSpawnCounts[key];
            PoolingSystem.AddPool(key, preSpawnCount);
        }
    }

    public static T GetPooledObject<T>(T prefab) where T : PoolableObject
    {
        // A prefab with no pool yet gets one with 3 pre-spawned instances on its first request.
        if (!PoolingSystem.instance.prefabToPool.ContainsKey(prefab))
        {
            PoolingSystem.AddPool(prefab, 3);
        }
        var pool = PoolingSystem.instance.prefabToPool[prefab];
        return pool.GetPooledObject<T>();
    }
    public static T GetPooledObject<T>(T prefab, Vector3 position) where T : PoolableObject
    {
        if (!PoolingSystem.instance.prefabToPool.ContainsKey(prefab))
        {
            PoolingSystem.AddPool(prefab, 3);
        }
        var pool = PoolingSystem.instance.prefabToPool[prefab];
        return pool.GetPooledObject<T>(position);
    }

    /// <summary>
    /// The new pool is parented under the singleton. Adding a prefab that already has a pool throws
    /// from Dictionary.Add.
    /// </summary>
    public static void AddPool(PoolableObject prefab, int initialAmount)
    {
        var pool = ObjectPool.Generate(prefab, initialAmount);
        pool.transform.SetParent(PoolingSystem.instance.transform);
        PoolingSystem.instance.prefabToPool.Add(prefab, pool);
    }
}
