// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity engine): local TRS, world values
// through the parent chain, hierarchy (SetParent, siblings, child enumeration).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = new Vector3(1, 1, 1);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.normalized; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = (parentT == null ? value : Inv(parentT.rotation) * value).normalized;
        }

        public Vector3 lossyScale => parentT == null ? ls : Scale(parentT.lossyScale, ls);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        /// <summary>The parent (prefabs parked under the hidden asset root report none).</summary>
        public Transform parent
        {
            get => parentT == null || parentT.gameObject == Engine.assetRoot ? null : parentT;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parent != null) t = t.parent;
                return t;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Walks a copy of the child list taken when enumeration starts, so a child reparented or
        /// added during the loop does not change what is visited, whereas Unity's enumerator reads
        /// the live child list by index as it goes.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.parentT)
                if (t == this) { Engine.Log("Error: SetParent ignored: '" + name + "' would be under itself."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = null;
            if (p != null) Attach(p, -1);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parentT == null ? new Vector3(1, 1, 1) : parentT.lossyScale;
                ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.RefreshTree(gameObject);
        }

        internal void Attach(Transform p, int index)
        {
            parentT = p;
            if (index < 0) p.children.Add(this); else p.children.Insert(index, this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, while Unity also reorders root
            // objects within the scene hierarchy.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void Rotate(Vector3 eulers) => lr = (lr * Quaternion.Euler(eulers)).normalized;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Scale(ls, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            var local = (parentT == null ? world : parentT.InverseTransformPoint(world)) - lp;
            var v = Inv(lr) * local;
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        internal virtual void CopyFrom(Transform src)
        {
            lp = src.lp; lr = src.lr; ls = src.ls;
        }

        /// <summary>Swaps this transform for one of another Transform type (AddComponent&lt;RectTransform&gt;).</summary>
        internal Transform ReplaceWith(Type type)
        {
            var go = gameObject;
            var n = (Transform)Engine.NewComponent(go, type);
            go.components.Remove(n);
            go.components[go.components.IndexOf(this)] = n;
            go.tr = n;
            n.CopyFrom(this);
            n.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = n;
            n.children.AddRange(children);
            foreach (var c in children) c.parentT = n;
            children.Clear();
            parentT = null;
            destroyed = true;
            Engine.Refresh(n);
            return n;
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Quaternion Inv(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>Anchors are taken as centred, so this is localPosition's x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(lp.x, lp.y);
            set => lp = new Vector3(value.x, value.y, lp.z);
        }

        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
        }
    }
}
