using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// Serialized fields set by name the way a prefab or scene file would hold them (private
/// [SerializeField] ones too), including lists of a script's private nested types.
/// </summary>
public static class Set
{
    /// <summary>Sets field (any access, declared on the type or a base) and returns target.</summary>
    public static T With<T>(this T target, string field, object value) where T : class
    {
        Build.Set(target, field, value);
        return target;
    }

    /// <summary>An instance of a nested type (e.g. a private [Serializable] row class) with fields set.</summary>
    public static object Nested(Type owner, string typeName, params (string field, object value)[] fields)
    {
        var t = owner.GetNestedType(typeName, BindingFlags.Public | BindingFlags.NonPublic);
        if (t == null) throw new MissingMemberException(owner.Name, typeName);
        var o = Activator.CreateInstance(t, true);
        foreach (var (field, value) in fields) Build.Set(o, field, value);
        return o;
    }

    /// <summary>A List&lt;element type of field&gt; holding items, for fields whose element type is not public.</summary>
    public static object ListFor(object target, string field, params object[] items)
    {
        var f = Build.Field(target.GetType(), field);
        if (f == null) throw new MissingFieldException(target.GetType().Name, field);
        var list = (IList)Activator.CreateInstance(f.FieldType);
        foreach (var item in items) list.Add(item);
        return list;
    }
}
