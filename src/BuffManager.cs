/*
 * Counts down buff durations on a singleton component that is created on first use, and removes
 * each buff from its owner once its time runs out. Actived registers a buff with its duration,
 * Update subtracts the frame time every frame, and GetRemainingTime reads the current value.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    static BuffManager instance_;
    static BuffManager instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new GameObject().AddComponent<BuffManager>();
                instance_.name = typeof (BuffManager).ToString();
            }
            return instance_;
        }
    }

    class BuffKV 
    {
        public Buff buff;
        public float remainingTime;
    }

    List<BuffKV> remainingTimes = new List<BuffKV>();

    private HashSet<BuffKV> toRemoves = new HashSet<BuffKV>();
    void Update()
    {
        float deltaTime = UnityEngine.Time.deltaTime;

        // Expired entries are gathered first and removed after the loop, so the index-based walk
        // over remainingTimes isn't shifted mid-iteration.
        toRemoves.Clear();

        for (int i = 0; i < remainingTimes.Count; i++)
        {
            var kv = remainingTimes[i];
            var buff = kv.buff;
            // This decrements the stored entry in place. For example, 0.5 left with a 0.6 frame
            // gives -0.1 and expires now, while exactly 0 lasts one more frame.
            var remainingTime = kv.remainingTime -= deltaTime;
            if (remainingTime < 0)
            {
                buff.owner.RemoveBuff(buff);
                toRemoves.Add(kv);
            }
        }

        foreach (var kv in toRemoves)
        {
            remainingTimes.Remove(kv);
        }
    }

    public static float GetRemainingTime(Buff buff)
    {
        for (int i = 0; i < instance.remainingTimes.Count; i++)
        {
            var kv = instance.remainingTimes[i];

            if (kv.buff == buff)
            {
                return kv.remainingTime;
            }
        }

        // This is reached for a buff never registered or already expired and removed.
        throw new System.Exception("Can't Find Buff " + buff.id);
    }

    public static void Actived(Buff buff, float remainingTime)
    {
        instance.remainingTimes.Add(new BuffKV() {buff = buff, remainingTime = remainingTime});
    }
}
