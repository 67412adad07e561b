/*
 * Two pools that reuse prefab instances instead of creating new ones: a generic pool owned by the
 * caller, and an ObjectPool component that parents PoolableObject instances under itself. In both,
 * an instance is free while its GameObject is inactive. A request returns the first free instance
 * in creation order, or instantiates and records a new one when none is free. Callers give an
 * object back just by deactivating it.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class GameObjectPool<T> where T : MonoBehaviour
{
    private List<T> objects;
    private T prefab;
    private Action<T> Constructor;
    private Action<T> OnSpawn;

    public GameObjectPool(T prefab, int preSpawnCount = 0, Action<T> Constructor = null, Action<T> OnSpawn = null)
    {
        this.prefab = prefab;
        this.Constructor = Constructor;
        this.OnSpawn = OnSpawn;
        objects = new List<T>();
        this.PreSpawn(preSpawnCount);
    }

    /// <summary>
    /// Pre-spawned instances count as free only if the prefab or the Constructor leaves them
    /// inactive, because Spawn does not deactivate them.
    /// </summary>
    private void PreSpawn(int count)
    {
        for (int i = 0; i < count; i++)
        {
            this.Spawn();
        }
    }

    private T Spawn()
    {
        var obj = GameObject.Instantiate(prefab);
        if (Constructor != null)
        {
            Constructor(obj);
        }
        objects.Add(obj);
        return obj;
    }

    private T Spawn(Vector3 position)
    {
        var obj = GameObject.Instantiate(prefab, position, Quaternion.identity);
        if (Constructor != null)
        {
            Constructor(obj);
        }
        objects.Add(obj);
        return obj;
    }

    /// <summary>
    /// Searches in creation order for the first inactive instance, and grows the pool by one if all
    /// of them are active. The position is set while the object is inactive, and the off-and-on
    /// toggle makes OnDisable and OnEnable run on every request, even for a freshly spawned
    /// instance.
    /// </summary>
    public T GetPooledObject(Vector3 position)
    {
        T result = null;
        foreach (T pooledObject in objects)
        {
            if (pooledObject.gameObject.activeSelf == false)
            {
                result = pooledObject;
                break;
            }
        }
        if (result == null)
        {
            result = Spawn(position);
        }
        result.gameObject.SetActive(false);
        result.transform.position = position;
        result.gameObject.SetActive(true);
        if (OnSpawn != null)
        {
            OnSpawn(result);
        }
        return result;
    }

    public T GetPooledObject()
    {
        T result = null;
        foreach (T pooledObject in objects)
        {
            if (pooledObject.gameObject.activeSelf == false)
            {
                result = pooledObject;
                break;
            }
        }
        if (result == null)
        {
            result = Spawn();
        }
        result.gameObject.SetActive(false);
        result.gameObject.SetActive(true);
        if (OnSpawn != null)
        {
            OnSpawn(result);
        }
        return result;
    }
}
/// <summary>
/// Base class for objects held by ObjectPool. Initialize runs once after instantiation, OnSpawn
/// runs on every request, and isActive is the free-or-busy test the pool uses.
/// </summary>
[Serializable]
public class PoolableObject : SerializedMonoBehaviour
{
    public virtual void Initialize() { }
    public virtual void OnSpawn()
    {
        this.gameObject.SetActive(true);
    }
    public bool isActive { get { return this.gameObject.activeSelf; } }
}
public class ObjectPool : MonoBehaviour
{
    private PoolableObject prefab;
    private List<PoolableObject> pooledObjects = new List<PoolableObject>();

    /// <summary>
    /// Creates a new scene GameObject carrying the pool, fills it with preSpawnCount inactive
    /// instances and names it after the prefab, e.g. ObjectPool(Bullet) for a prefab named Bullet.
    /// </summary>
    public static ObjectPool Generate(PoolableObject prefab, int preSpawnCount)
    {
        var pool = new GameObject().AddComponent<ObjectPool>();
        pool.prefab = prefab;
        pool.PreSpawn(preSpawnCount);
        pool.name = string.Format("ObjectPool({0})", prefab.name);
        return pool;
    }
    private void PreSpawn(int preSpawnCount)
    {
        for (int i = 0; i < preSpawnCount; i++)
        {
            Spawn();
        }
    }
    /// <summary>
    /// New instances are initialized, parented under the pool and deactivated, so pre-spawned ones
    /// start out free.
    /// </summary>
    private PoolableObject Spawn()
    {
        var obj = Instantiate(prefab);
        obj.Initialize();
        obj.transform.SetParent(this.transform);
        obj.gameObject.SetActive(false);
        pooledObjects.Add(obj);
        return obj;
    }

    public PoolableObject GetPooledObject()
    {
        return this.GetPooledObject(Vector3.zero);
    }
    public PoolableObject GetPooledObject(Vector3 position)
    {
        PoolableObject result = null;
        foreach (var pooledObject in pooledObjects)
        {
            if (!pooledObject.isActive)
            {
                result = pooledObject;
                break;
            }
        }
        // The pool grows by one when every instance is active.
        result = result ?? this.Spawn();
        result.gameObject.transform.position = position;
        result.gameObject.SetActive(true);
        // This only changes the order among the pool's children; the search for a free instance
        // walks pooledObjects, not the hierarchy.
        result.transform.SetAsFirstSibling();
        result.OnSpawn();
        return result;
    }
    public T GetPooledObject<T>()
    {
        return this.GetPooledObject<T>(Vector3.zero);
    }
    /// <summary>
    /// The object is already activated before GetComponent runs, so asking for a T it lacks returns
    /// null and still leaves an active instance.
    /// </summary>
    public T GetPooledObject<T>(Vector3 position)
    {
        return GetPooledObject(position).GetComponent<T>();
    }
}
