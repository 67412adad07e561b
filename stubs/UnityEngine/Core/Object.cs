// Stand-in for UnityEngine.Object and UnityEngine.ScriptableObject (Unity engine): names, instance ids,
// destroyed-null semantics, Instantiate/Destroy/DontDestroyOnLoad/FindObject(s)OfType.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = --lastId;
        string _name = "";
        internal bool destroyed;

        internal void NewId() => id = --lastId;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value ?? "";

        public int GetInstanceID() => id;

        internal static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Engine.Clone(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Engine.Clone(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, null, false, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Clone(original, parent, false, true, position, rotation);

        /// <summary>Marks obj for destruction at the end of the frame (a Component: only that component).</summary>
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Engine.Log("Warning: DontDestroyOnLoad skipped: '" + go.name + "' has a parent."); return; }
            go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.FindAll<T>()) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.FindAll<T>()).ToArray();
    }

    /// <summary>
    /// Unity's ScriptableObject.CreateInstance is not offered here.
    /// </summary>
    public class ScriptableObject : Object
    {
        internal void Initialize()
        {
            Engine.Call(this, Engine.Messages(this).Awake);
            Engine.Call(this, Engine.Messages(this).OnEnable);
        }
    }
}
