/*
 * Base class for a chunk of level. Awake measures the extent of the chunk's ground colliders and
 * caches its monster and item spawners. Visit activates the chunk and runs each spawner only on
 * the first visit after a Leave. Leave clears that flag and deactivates the chunk. GetId pulls an
 * id out of the name that instantiated copies get.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;

public class PlatformSet : MonoBehaviour
{
    public event Action OnVisible;

    [SerializeField]
    Transform platforms;

    MonsterSpawner[] monsterSpawners;
    ItemSpawner[] itemSpawners;

    public float right
    {
        get; private set;
    }

    public float left
    {
        get;private set;
    }

    public float top
    {
        get;private set;
    }

    public float bottom
    {
        get;private set;
    }

    public float height
    {
        get;private set;
    }

    public float width
    {
        get; private set;
    }

    public virtual void Awake()
    {
        // Only colliders on the Ground layer count toward the extents.
        var colliders = platforms.GetComponentsInChildren<Collider2D>();
        foreach (var collider in colliders)
        {
            if (collider.gameObject.layer != LayerMask.NameToLayer("Ground"))
            {
                continue;
            }
            // The extents start at zero, so they always include the set's origin. Ground spanning
            // x 2 to 10 at local x 0 gives left 0, right 10 and width 10.
            right = Mathf.Max(right, collider.bounds.max.x - transform.localPosition.x);
            left = Mathf.Min(left, collider.bounds.min.x - transform.localPosition.x);
            top = Mathf.Max(top, collider.bounds.max.y - transform.localPosition.y);
            bottom = Mathf.Min(bottom, collider.bounds.min.y - transform.localPosition.y);
        }
        this.height = this.top - this.bottom;
        this.width = this.right - this.left;

        monsterSpawners = GetComponentsInChildren<MonsterSpawner>();
        itemSpawners = GetComponentsInChildren<ItemSpawner>();
    }

    public string GetId()
    {
        // For example, an object named "Platform Set 12(Clone)" gives id "12". Any name that
        // doesn't match is returned whole.
        var pattern = @"Platform Set\s?(?<id>.+)\(Clone\)";
        var match = Regex.Match(this.name, pattern);
        if (match.Success == false)
        {
            return this.name;
        }
        return match.Groups["id"].Value;
    }

    /// <summary>
    /// Unity sends this when a renderer on this object becomes visible to a camera.
    /// </summary>
    void OnBecameVisible()
    {
        if (OnVisible != null)
        {
            OnVisible();
        }
    }

    bool isVisited;

    public void Visit()
    {
        // The chunk is activated on every call; only the spawning is skipped on a repeat visit.
        gameObject.SetActive(true);
        if (isVisited)
        {
            return;
        }
        if (monsterSpawners != null)
        {
            monsterSpawners.ForEach(m => m.Visit());
        }
        if (itemSpawners != null)
        {
            itemSpawners.ForEach(i => i.Visit());
        }
        isVisited = true;
    }

    public void Leave()
    {
        Debug.Log("Leave " + this.name);
        // Clearing the flag means the next Visit runs the spawners again.
        isVisited = false;
        gameObject.SetActive(false);
    }
}
