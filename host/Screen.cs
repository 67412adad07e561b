using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the player sees, as text: active objects in hierarchy order with their texts, sprites,
/// buttons, sliders, toggles and dropdowns. Objects with nothing to show are left out unless a
/// child shows something.
/// </summary>
public static class ScreenView
{
    public class Entry
    {
        public string key;    // path with sibling indices, unique
        public string path;   // path with names
        public int depth;
        public string name;
        public string desc;
    }

    /// <summary>Active root objects in hierarchy order.</summary>
    public static List<GameObject> Roots()
    {
        return Object.FindObjectsOfType<Transform>()
            .Where(t => t.parent == null)
            .Select(t => t.gameObject)
            .ToList();
    }

    /// <summary>Every object under the active roots (inactive ones too), in hierarchy order.</summary>
    public static IEnumerable<GameObject> All()
    {
        foreach (var root in Roots())
            foreach (var go in Walk(root.transform))
                yield return go;
    }

    static IEnumerable<GameObject> Walk(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (var go in Walk(t.GetChild(i)))
                yield return go;
    }

    /// <summary>The name, with "[k]" (1-based) when siblings share it.</summary>
    public static string Label(Transform t)
    {
        var p = t.parent;
        if (p == null) return t.name;
        int same = 0, rank = 0;
        for (int i = 0; i < p.childCount; i++)
        {
            var c = p.GetChild(i);
            if (c.name != t.name) continue;
            same++;
            if (c == t) rank = same;
        }
        return same > 1 ? t.name + "[" + rank + "]" : t.name;
    }

    public static string PathOf(GameObject go)
    {
        var parts = new List<string>();
        for (var t = go.transform; t != null; t = t.parent) parts.Add(Label(t));
        parts.Reverse();
        return string.Join("/", parts);
    }

    public static List<Entry> Snapshot()
    {
        var result = new List<Entry>();
        var roots = Roots();
        for (int i = 0; i < roots.Count; i++)
            Collect(roots[i].transform, 0, "", i.ToString(), result);
        return result;
    }

    static bool Collect(Transform t, int depth, string path, string key, List<Entry> result)
    {
        var go = t.gameObject;
        if (!go.activeSelf) return false;
        var label = Label(t);
        path = path.Length == 0 ? label : path + "/" + label;
        var me = new Entry { key = key, path = path, depth = depth, name = label, desc = Describe(go) };
        int at = result.Count;
        result.Add(me);
        bool any = false;
        for (int i = 0; i < t.childCount; i++)
            any |= Collect(t.GetChild(i), depth + 1, path, key + "." + i, result);
        if (!any && me.desc.Length == 0)
        {
            result.RemoveAt(at);
            return false;
        }
        return true;
    }

    static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>The visible state of one object, "" if none.</summary>
    public static string Describe(GameObject go)
    {
        var parts = new List<string>();
        var text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
        var image = go.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
            parts.Add("<" + image.sprite.name + ">" + (image.fillAmount < 1 ? " " + F(image.fillAmount * 100) + "%" : ""));
        var button = go.GetComponent<Button>();
        if (button != null)
            parts.Add(button.interactable && button.enabled && GroupInteractable(go) ? "[button]" : "[button, disabled]");
        var slider = go.GetComponent<Slider>();
        if (slider != null)
            parts.Add($"[slider {F(slider.value)} of {F(slider.minValue)}..{F(slider.maxValue)}]");
        var toggle = go.GetComponent<Toggle>();
        if (toggle != null)
            parts.Add(toggle.isOn ? "[toggle on]" : "[toggle off]");
        var dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null)
        {
            var names = dropdown.options.Select(o => o.text).ToList();
            var current = dropdown.value >= 0 && dropdown.value < names.Count ? names[dropdown.value] : "-";
            parts.Add($"[dropdown {dropdown.value}: {current} of {string.Join(", ", names)}]");
        }
        if (parts.Count > 0)
        {
            var group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha < 0.01f) parts.Add("(alpha 0)");
        }
        return string.Join(" ", parts);
    }

    /// <summary>False when a CanvasGroup on the object or above it blocks interaction.</summary>
    public static bool GroupInteractable(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
        {
            var g = t.GetComponent<CanvasGroup>();
            if (g != null && !g.interactable) return false;
        }
        return true;
    }

    /// <summary>
    /// The active covering panel drawn over the object (a later sibling of it or of a parent), or
    /// null: in the engine such a panel takes the tap.
    /// </summary>
    public static GameObject CoveredBy(GameObject go)
    {
        for (var t = go.transform; t.parent != null; t = t.parent)
        {
            bool later = false;
            for (int i = 0; i < t.parent.childCount; i++)
            {
                var c = t.parent.GetChild(i);
                if (later && c.gameObject.activeInHierarchy && c.GetComponent<CoveringPanel>() != null) return c.gameObject;
                later |= c == t;
            }
        }
        return null;
    }

    public static string Render(List<Entry> entries)
    {
        var sb = new StringBuilder();
        foreach (var e in entries)
        {
            sb.Append(' ', 2 * e.depth).Append(e.name);
            if (e.desc.Length > 0) sb.Append(' ').Append(e.desc);
            sb.Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>Lines added, changed ("~") or removed ("-") between two snapshots.</summary>
    public static List<string> Diff(List<Entry> before, List<Entry> after)
    {
        var old = before.GroupBy(e => e.key).ToDictionary(g => g.Key, g => g.First());
        var now = new HashSet<string>(after.Select(e => e.key));
        var lines = new List<string>();
        foreach (var e in before)
            if (!now.Contains(e.key) && e.desc.Length > 0) lines.Add("- " + e.path);
        foreach (var e in after)
        {
            if (e.desc.Length == 0) continue;
            if (!old.TryGetValue(e.key, out var o)) lines.Add("+ " + e.path + " " + e.desc);
            else if (o.desc != e.desc || o.path != e.path) lines.Add("~ " + e.path + " " + e.desc);
        }
        return lines;
    }
}

/// <summary>Set by a scene builder on a panel the game's layout draws over its earlier siblings.</summary>
public class CoveringPanel : MonoBehaviour { }
