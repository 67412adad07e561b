using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera's part in Unity's OnBecameVisible / OnBecameInvisible: each frame, a platform set
/// whose renderer's bounds enter the main camera's view gets OnBecameVisible (which makes the
/// stage spawn the next set), and OnBecameInvisible when they leave it or it is switched off.
/// (Only platform sets use these messages.) The engine stand-in does not send them: this
/// component on the host's camera does.
/// </summary>
public class CameraVisibility : MonoBehaviour
{
    readonly HashSet<Renderer> visible = new HashSet<Renderer>();
    Camera cam;

    void Awake()
    {
        cam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        var h = cam.orthographicSize;
        var w = h * cam.aspect;
        var p = transform.position;

        visible.RemoveWhere(r => r == null || !r.gameObject.activeInHierarchy);
        foreach (var set in FindObjectsOfType<PlatformSet>())
        {
            var r = set.GetComponent<Renderer>();
            if (r == null) continue;
            var b = r.bounds;
            var now = r.enabled && b.max.x >= p.x - w && b.min.x <= p.x + w && b.max.y >= p.y - h && b.min.y <= p.y + h;
            if (now && visible.Add(r)) Engine.SendMessage(r, "OnBecameVisible", null);
            else if (!now && visible.Remove(r)) Engine.SendMessage(r, "OnBecameInvisible", null);
        }
    }
}
