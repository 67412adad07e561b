/*
 * Stores ISave objects in a JSONObject under a key per object and restores them by looking up that
 * same key, either one object at a time or for a whole collection. Saving and restoring must use
 * the same keying: sequences use each element's GetIdentifier, while dictionaries use their own
 * keys. A dictionary saved by key can therefore only be restored through the sequence overload if
 * each value's identifier equals its key.
 */
using System.Collections.Generic;

/// <summary>
/// Collections are saved as one object keyed by each element's identifier (or dictionary key), so
/// loading matches elements by key and leaves elements missing from the save untouched.
/// </summary>
public static class Extension_Save
{
    public static JSONObject AddISave(this JSONObject json, ISave save)
    {
        // Assigning overwrites any entry already stored under this identifier. If two elements
        // share an identifier, only the last one's data survives.
        json[save.GetIdentifier()] = save.ToSaveData();
        return json;
    }

    public static void Assigned(this ISave save, JSONObject json)
    {
        // A null json does nothing, so a caller can pass a missing save section straight through
        // without checking it first.
        if (json == null) return;
        var data = json[save.GetIdentifier()];
        if (data != null)
        {
            save.FromSaveData(data);
        }
    }

    public static JSONObject ToSaveData<T>(this IEnumerable<T> saves) where T : ISave
    {
        var json = new JSONObject();
        foreach (var save in saves)
        {
            json.AddISave(save);
        }
        return json;
    }

    public static JSONObject ToSaveData<T>(this Dictionary<string, T> saves) where T : ISave
    {
        var json = new JSONObject();
        foreach (var kv in saves)
        {
            // The dictionary key is used instead of GetIdentifier, so the value's own identifier
            // plays no part in this overload.
            json[kv.Key] = kv.Value.ToSaveData();
        }
        return json;
    }

    public static void RecoveryFromSaveData<T>(this IEnumerable<T> saves, JSONObject json) where T : ISave
    {
        if (json == null) return;
        foreach (var save in saves)
        {
            save.Assigned(json);
        }
    }

    public static void RecoveryFromSaveData<T>(this Dictionary<string, T> saves, JSONObject json) where T : ISave
    {
        if (json == null) return;
        foreach (var kv in saves)
        {
            var data = json[kv.Key];
            if (data != null)
            {
                kv.Value.FromSaveData(data);
            }
        }
    }
}
