/*
 * Polls every 1.1 to 1.2 seconds for the champion and, the first time it is within range
 * horizontally, adds it to targets, raises OnUpdateTargets with the list and stops polling.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sight : SerializedMonoBehaviour
{
    public event Action<List<Character>> OnUpdateTargets;

    [SerializeField, EnumToggleButtons] TargetTags targetTags;
    public float range;

    List<Character> targets;

    private void Awake()
    {
        targets = new List<Character>();
        StartCoroutine(Checking());
    }

    IEnumerator Checking()
    {
        while (true)
        {
            Debug.Log(Champion.instance);
            Debug.Log("D");
            // A new random wait is drawn for every pass.
            var time = 1 + UnityEngine.Random.Range(0.1f, 0.2f);
            yield return new WaitForSeconds(time);
            Debug.Log("A");
            if (Champion.instance == null) {
                continue;
            }
            Debug.Log("B");

            Vector3 dir = Champion.instance.transform.position - transform.position;
            Debug.Log(dir.x);
            if (targets.Count == 0)
            {
                // Only the horizontal gap counts against range.
                if (range < Mathf.Abs(dir.x))
                    continue;
                targets.Add(Champion.instance);
                {
                    Debug.Log("Detect");
                    if (OnUpdateTargets != null)
                    {
                        OnUpdateTargets(targets);
                    }
                    // Detection happens once; after this the list is not updated again.
                    yield break;
                }
            }
            Debug.Log("C");
        }
    }
}
