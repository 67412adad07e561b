// Stand-in for Unity's coroutine types (Unity engine): YieldInstruction, Coroutine, WaitForSeconds,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, WaitWhile, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Engine.WaitKind kind;
        internal object waitObj;
        internal double until;
        internal int frame;
        internal Coroutine() { }
    }

    /// <summary>Waits in scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>A nested routine that keeps yielding null while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>Scene loads (progress to 0.9 over a few frames, then the load) and finished unloads.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        bool _done;
        /// <summary>
        /// Unlike Unity's AsyncOperation, this one has no allowSceneActivation or completed event,
        /// so a scene load is never held back at 0.9.
        /// </summary>
        public float progress { get; internal set; }
        public bool isDone => _done;

        internal AsyncOperation(string scene) { this.scene = scene; }

        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation(null);
            op.progress = 1;
            op._done = true;
            return op;
        }

        internal void Tick()
        {
            if (_done) return;
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.3f); return; }
            Engine.asyncOps.Remove(this);
            Engine.LoadSceneNow(scene);
            progress = 1;
            _done = true;
        }
    }
}
