// Stand-in for UnityEngine.GameObject (Unity engine): components, activation with Awake/OnEnable/OnDisable,
// component lookups, Find by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true, dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, (Transform)null, typeof(Transform)) { }

        internal GameObject(string name, Transform parent, Type transformType)
        {
            this.name = name;
            tr = (Transform)Engine.NewComponent(this, transformType);
            Engine.gameObjects.Add(this);
            if (parent != null) tr.Attach(parent, -1);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag that is not defined in
        /// the tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here, whereas Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (active == value || destroyed) return;
            active = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type.IsAbstract) { Engine.Log("Error: AddComponent: " + type.Name + " is abstract."); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(tr) ? tr : tr.ReplaceWith(type);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.type != null && !req.type.IsAbstract && GetComponent(req.type) == null) AddComponent(req.type);
            var c = Engine.NewComponent(this, type);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var t in InChildren<T>(includeInactive)) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).ToArray();

        IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            foreach (var t in components.ToArray()) if (t is T found && !t.destroyed) yield return found;
            foreach (var child in tr.children.ToArray())
                foreach (var t in child.gameObject.InChildren<T>(includeInactive)) yield return t;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parentT)
                if (t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }

        /// <summary>The first active GameObject with this name ("a/b" matches a child b of an object a).</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parentT != null && t.parentT.name == parts[i]; i--) t = t.parentT;
                if (i < 0 && (!name.StartsWith("/") || t.parentT == null)) return go;
            }
            return null;
        }
    }
}
