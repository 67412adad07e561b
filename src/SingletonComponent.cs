using UnityEngine;

/// <summary>
/// One instance that lives across scenes. Made on first use when none exists; a second one made
/// later (e.g. by a reloaded scene) destroys itself.
/// </summary>
public abstract class SingletonComponent<T> : MonoBehaviour where T : SingletonComponent<T>
{
    private static T instance_;
    public static T instance
    {
        get
        {
            if (instance_ == null)
            {
                // Awake runs inside AddComponent, which sets instance_ and calls Initialize.
                var go = new GameObject(typeof(T).Name);
                go.AddComponent<T>();
            }
            return instance_;
        }
    }

    /// <summary>
    /// Initialize runs from Awake, so a component added at runtime is set up as well.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance_ != null && instance_ != this)
        {
            Destroy(this);
            return;
        }

        instance_ = (T) this;
        DontDestroyOnLoad(transform.root.gameObject);
        Initialize();
    }

    protected virtual void Initialize()
    {
    }
}
