using System;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Table loaded once from Resources under its type name; Initialize runs right after the load.
/// </summary>
public abstract class SingletonScriptableObject<T> : SerializedScriptableObject where T : SingletonScriptableObject<T>
{
    private static T instance_;
    public static T instance
    {
        get
        {
            if (instance_ == null)
            {
                var loaded = Resources.Load<T>(typeof(T).Name);
                if (loaded == null)
                {
                    throw new Exception("Can't Find " + typeof(T).Name);
                }
                instance_ = loaded;
                instance_.Initialize();
            }
            return instance_;
        }
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Inspector refresh hook; nothing calls it at runtime.
    /// </summary>
    protected virtual void Update()
    {
    }
}
