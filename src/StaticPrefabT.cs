using UnityEngine;

/// <summary>
/// The scene's one instance, made from "Prefabs/" + type name under Resources when none is in the
/// scene yet.
/// </summary>
public abstract class StaticPrefab<T> : MonoBehaviour where T : StaticPrefab<T>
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
            if (instance_ == null)
            {
                var prefab = Resources.Load<T>("Prefabs/" + typeof(T).Name);
                instance_ = Instantiate(prefab);
            }
            return instance_;
        }
    }
}
