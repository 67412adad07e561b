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
        internal Quaternion lr = new Quaternion(0, 0, 0, 1);
        internal Vector3 ls = new Vector3(1, 1, 1);

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Norm(value); }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? lr : Mul(parentT.rotation, lr);
            set => lr = Norm(parentT == null ? value : Mul(Inv(parentT.rotation), value));
        }

        public Vector3 lossyScale => parentT == null ? ls : Scale(parentT.lossyScale, ls);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => Rot(rotation, new Vector3(1, 0, 0)); set => rotation = FromTo(new Vector3(1, 0, 0), value); }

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
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.parentT)
                if (t == this) { Engine.Log("Error: Cannot make a Transform a child of itself or of its children."); return; }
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
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void Rotate(Vector3 eulers) => lr = Norm(Mul(lr, Quaternion.Euler(eulers)));

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + Rot(lr, Scale(ls, p));
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            var local = (parentT == null ? world : parentT.InverseTransformPoint(world)) - lp;
            var v = Rot(Inv(lr), local);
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

        // quaternion math on the x,y,z,w fields
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Quaternion Inv(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        static Quaternion Norm(Quaternion q)
        {
            var m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? new Quaternion(0, 0, 0, 1) : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        static Vector3 Rot(Quaternion q, Vector3 v)
        {
            var r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), Inv(q));
            return new Vector3(r.x, r.y, r.z);
        }

        static Quaternion FromTo(Vector3 a, Vector3 b)
        {
            float lb = (float)Math.Sqrt(b.x * b.x + b.y * b.y + b.z * b.z);
            if (lb < 1e-6f) return new Quaternion(0, 0, 0, 1);
            b = new Vector3(b.x / lb, b.y / lb, b.z / lb);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z;
            if (dot < -0.999999f) // opposite: half turn around an axis perpendicular to a (z for the 2D axes)
                return Math.Abs(a.z) < 0.9f ? new Quaternion(0, 0, 1, 0) : new Quaternion(1, 0, 0, 0);
            var c = new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
            return Norm(new Quaternion(c.x, c.y, c.z, 1 + dot));
        }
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
