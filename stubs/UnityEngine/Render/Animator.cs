// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity animation): keeps parameters and the current
// state; nothing animates. A trigger or Play enters a state named after it for Animator.clipLength seconds
// (scaled by speed), after which the animator is back in "Move" (bool Move set) or "Idle".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Seconds a triggered or played state lasts (stand-in setting, not Unity API).</summary>
        public static float clipLength = 0.5f;

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string state;
        float stateStart;

        public float speed { get; set; } = 1f;

        /// <summary>Last trigger set or state played, kept after the state ends (stand-in, for host/tests).</summary>
        public string lastPlayed { get; private set; }

        public void SetTrigger(string name) => Enter(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;

        public void Play(string stateName) => Enter(stateName);

        void Enter(string name)
        {
            state = name;
            stateStart = Time.time;
            lastPlayed = name;
        }

        float Elapsed => (Time.time - stateStart) * speed;

        /// <summary>Name of the state layer 0 is in now.</summary>
        public string currentStateName
        {
            get
            {
                if (state != null && (speed == 0f || Elapsed < clipLength)) return state;
                state = null;
                return GetBool("Move") ? "Move" : "Idle";
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var name = currentStateName;
            var t = state != null ? Elapsed / clipLength : 0f;
            return new AnimatorStateInfo(name, t, clipLength);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            this.name = name; this.normalizedTime = normalizedTime; this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }

        public bool IsName(string name) => name != null && (name == this.name || name == "Base Layer." + this.name);
    }
}

namespace UnityEngine.Animations
{
    // Stand-in for UnityEngine.Animations (only imported by src): this type makes the namespace exist.
    internal static class NamespacePlaceholder { }
}
