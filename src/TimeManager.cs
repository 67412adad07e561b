/*
 * Drives Time.timeScale as the minimum scale requested by any registered sender, or 1 when there
 * are none. Requests live in a dictionary keyed by sender. Delayed removals queue in a list that
 * Update checks against unscaled time, so delays are not stretched by slow motion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeManager : SingletonComponent<TimeManager> {
    private List<RemoveKV> toRemoves = new List<RemoveKV>();
    private Dictionary<object, float> timeScales = new Dictionary<object, float>();

    public static void Clear() {
        instance.toRemoves.Clear();
        instance.timeScales.Clear();
        instance.UpdateTimeScale();
    }

    void Update() {
        if (toRemoves.Count == 0) {
            return;
        }

        // Sorting puts the earliest removal first, and at most one expired entry is removed per
        // frame.
        toRemoves.Sort((t1, t2) => t1.removeTime.CompareTo(t2.removeTime));

        RemoveKV r = toRemoves[0];
        if (Time.unscaledTime < r.removeTime) {
            return;
        }

        toRemoves.RemoveAt(0);

        timeScales.Remove(r.sender);
        UpdateTimeScale();
    }

    public void AddTimeScale(float timeScale, object sender) {
        timeScales.Add(sender, timeScale);
        UpdateTimeScale();
    }

    /// <summary>
    /// Uses a random float as the sender key and schedules its own removal.
    /// </summary>
    public void AddTimeScale(float timeScale, float removeAfter) {
        float random = UnityEngine.Random.Range(0, 10f);
        AddTimeScale(timeScale, (object)random);
        RemoveTimeScale(removeAfter, random);
    }

    public void RemoveTimeScale(float after, object sender) {
        // A zero delay removes immediately; otherwise Update removes it later.
        if (after == 0) {
            timeScales.Remove(sender);
            UpdateTimeScale();
        } else {
            RemoveKV kv = new RemoveKV {
                sender = sender,
                removeTime = Time.unscaledTime + after
            };

            toRemoves.Add(kv);
        }
    }

    void UpdateTimeScale() {
        // For example, scales of 0.5 and 0.2 yield 0.2.
        float newTimeScale = timeScales.Count == 0 ? 1 : timeScales.Values.Min();
        Time.timeScale = newTimeScale;
    }

    struct RemoveKV {
        public object sender;
        public float removeTime;
    }
}
