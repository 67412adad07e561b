// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity engine): lookups forwarded to the
// GameObject, enabled flag with OnEnable/OnDisable, coroutines and Invoke run by the Engine frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // lifecycle state kept by Engine: Awake done, OnEnable done (not yet OnDisable), Start done, being destroyed
        internal bool awakened, live, started, dying;

        public Component() { gameObject = Engine.constructingOwner; }

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override string GetName() => gameObject != null ? gameObject.name : base.GetName();
        internal override void SetName(string value) { if (gameObject != null) gameObject.name = value; else base.SetName(value); }
        /// <summary>
        /// This only compares the strings, so a tag that is not defined gives false here, unlike
        /// Unity, which logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> running = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now; later steps follow the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy || dying || destroyed)
            {
                Engine.Log("Error: StartCoroutine on '" + name + "', which is inactive or destroyed.");
                return null;
            }
            var co = new Coroutine { owner = this, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this)) Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in running.ToArray()) if (co.root == routine) Stop(co);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in running.ToArray()) Stop(co);
        }

        void Stop(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.InvokeEntry { owner = this, method = methodName, until = Time.CurrentTime + time });
        }
    }
}
