// Stand-in for JSONObject (Defective Studios' JSONObject for Unity): a JSON value tree, parsed and printed as JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// One JSON value: for an OBJECT `keys` and `list` hold names and values in order, for an ARRAY
// `list` holds the items; a NUMBER keeps both `i` (64-bit integer) and `f` (float), a STRING `str`,
// a BOOL `b`. Parsing hands on to Newtonsoft.Json; ToString prints compact JSON.
public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float f;
    public long i;
    public bool b;
    // Integer numbers print from i, others from f.
    bool useInt;

    public JSONObject() { }

    public JSONObject(bool b)
    {
        type = Type.BOOL;
        this.b = b;
    }

    public JSONObject(float f)
    {
        type = Type.NUMBER;
        this.f = f;
        i = (long)f;
    }

    public JSONObject(int i) : this((long)i) { }

    public JSONObject(long l)
    {
        type = Type.NUMBER;
        i = l;
        f = l;
        useInt = true;
    }

    // Parses JSON text; null or empty text gives a NULL value. maxDepth, storeExcessLevels and
    // strict are accepted for the callers and not used.
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        // The library's own parser uses maxDepth, storeExcessLevels and strict. Here all input is
        // read by Newtonsoft's reader, to any depth, whatever those arguments say.
        if (string.IsNullOrEmpty(str)) return;
        using (var reader = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None })
            Assign(JToken.ReadFrom(reader));
    }

    public static JSONObject StringObject(string val)
    {
        return new JSONObject { type = Type.STRING, str = val };
    }

    public JSONObject this[int index]
    {
        get { return list != null && index >= 0 && index < list.Count ? list[index] : null; }
        set { if (list != null && index >= 0 && index < list.Count) list[index] = value; }
    }

    // Get: the field's value, or null if there is none. Set: replaces the field or adds it (a NULL
    // value becomes an OBJECT).
    public JSONObject this[string index]
    {
        get
        {
            if (type != Type.OBJECT) return null;
            int at = keys.IndexOf(index);
            return at < 0 ? null : list[at];
        }
        set
        {
            if (type != Type.OBJECT)
            {
                if (type != Type.NULL) throw new InvalidOperationException("JSONObject: cannot set field '" + index + "' on a " + type);
                type = Type.OBJECT;
                keys = new List<string>();
                list = new List<JSONObject>();
            }
            int at = keys.IndexOf(index);
            if (at >= 0) list[at] = value;
            else
            {
                keys.Add(index);
                list.Add(value);
            }
        }
    }

    void Assign(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                keys = new List<string>();
                list = new List<JSONObject>();
                foreach (var p in ((JObject)token).Properties())
                {
                    keys.Add(p.Name);
                    list.Add(From(p.Value));
                }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (var item in (JArray)token) list.Add(From(item));
                break;
            case JTokenType.Integer:
                type = Type.NUMBER;
                useInt = true;
                var v = ((JValue)token).Value;
                if (v is BigInteger big)
                {
                    f = (float)big;
                    i = big > long.MaxValue ? long.MaxValue : big < long.MinValue ? long.MinValue : (long)big;
                }
                else
                {
                    i = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                    f = i;
                }
                break;
            case JTokenType.Float:
                type = Type.NUMBER;
                double d = Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                f = (float)d;
                i = double.IsNaN(d) || double.IsInfinity(d) ? 0 : (long)d;
                break;
            case JTokenType.Boolean:
                type = Type.BOOL;
                b = (bool)token;
                break;
            case JTokenType.String:
                type = Type.STRING;
                str = (string)token;
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    static JSONObject From(JToken token)
    {
        var o = new JSONObject();
        o.Assign(token);
        return o;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.OBJECT:
                sb.Append('{');
                for (int n = 0; n < list.Count; n++)
                {
                    if (n > 0) sb.Append(',');
                    sb.Append(JsonConvert.ToString(keys[n])).Append(':');
                    PrintValue(sb, list[n]);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int n = 0; n < list.Count; n++)
                {
                    if (n > 0) sb.Append(',');
                    PrintValue(sb, list[n]);
                }
                sb.Append(']');
                break;
            case Type.NUMBER:
                if (useInt) sb.Append(i.ToString(CultureInfo.InvariantCulture));
                else if (float.IsNaN(f)) sb.Append("NaN");
                else if (float.IsInfinity(f)) sb.Append(f > 0 ? "Infinity" : "-Infinity");
                else sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.STRING:
                sb.Append(str == null ? "null" : JsonConvert.ToString(str));
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    static void PrintValue(StringBuilder sb, JSONObject value)
    {
        if (value == null) sb.Append("null");
        else value.Print(sb);
    }
}
