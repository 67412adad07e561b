using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The scene's one instance. Subclasses keep their own Awake, so it is found on first use and
/// found again after a scene load destroyed the cached one.
/// </summary>
public abstract class StaticComponent<T> : SerializedMonoBehaviour where T : StaticComponent<T>
{
    private static T instance_;
    public static T instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<T>();
            }
            return instance_;
        }
    }
}
