// Stand-in for UnityEngine.Resources (Unity engine): assets the host registered under a path, tables
// (ScriptableObjects) built from <app dir>/Resources/<path>.json, and blank named assets (sprites, clips, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Host side: makes an asset (a prefab GameObject, a sprite, ...) loadable under a Resources path.</summary>
        public static void Register(string path, Object asset) => registered[Norm(path)] = asset;

        internal static void ResetLoaded() => loaded.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (registered.TryGetValue(path, out var asset) && asset)
            {
                var match = Match(asset, type);
                if (match) return match;
            }
            if (loaded.TryGetValue(path, out var done) && done && type.IsInstanceOfType(done)) return done;
            Object made = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) made = LoadTable(path, type);
            else if (IsBlank(type)) made = loaded[path] = Blank(type, path);
            if (made == null) Engine.Log("Warning: Resources.Load: nothing at '" + path + "' for " + type.Name);
            return made;
        }

        /// <summary>Registered assets at or under path; for blank types also the names listed in &lt;path&gt;.json (a sprite sheet).</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = Norm(path);
            var list = registered.Where(kv => path == "" || kv.Key == path || kv.Key.StartsWith(path + "/"))
                .Select(kv => Match(kv.Value, typeof(T)) as T).Where(a => a).ToList();
            if (IsBlank(typeof(T)) && list.Count == 0)
            {
                // Blank art: a sheet's frame names come from SpriteSheets.json, else one frame named after the sheet.
                var sheets = FilePath("SpriteSheets");
                var names = File.Exists(sheets) ? JObject.Parse(File.ReadAllText(sheets))[path]?.Values<string>() : null;
                foreach (var name in names ?? new[] { path.Substring(path.LastIndexOf('/') + 1) })
                {
                    var sub = path + "/" + name;
                    if (!(loaded.TryGetValue(sub, out var o) && o is T)) o = loaded[sub] = Blank(typeof(T), sub);
                    list.Add((T)o);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Finishes at once and frees nothing in this stub, unlike Unity, where it starts an
        /// asynchronous unload of assets that nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

        static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');
        static string FilePath(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");

        static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset is Component c && type == typeof(GameObject)) return c.gameObject;
            return null;
        }

        static bool IsBlank(Type t) => !t.IsAbstract && typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject)
            && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

        static Object Blank(Type t, string path)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }

        // ---- tables ----
        static Object LoadTable(string path, Type type)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (type.IsAbstract || type == typeof(ScriptableObject) || type == typeof(Object))
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t) && type.IsAssignableFrom(t));
            var file = FilePath(path);
            if (type == null || !File.Exists(file)) return null;
            var table = (ScriptableObject)Activator.CreateInstance(type, true);
            table.name = name;
            loaded[path] = table;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))))
                    Serializer.Populate(reader, table);
            }
            catch (Exception e) { Engine.LogException(e); }
            table.Initialize();
            return table;
        }

        static JsonSerializer serializer;
        static JsonSerializer Serializer => serializer ?? (serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter(), new ObjectConverter() },
        }));

        /// <summary>Game types are read through their serialized fields only (public or [SerializeField]).</summary>
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                t.Namespace?.StartsWith("System") == true ? base.GetSerializableMembers(t) : Engine.SerializedFields(t).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo) p.Readable = p.Writable = true;
                return p;
            }
        }

        /// <summary>A string in a field of an Object type is a Resources path; an inline object fills a new ScriptableObject.</summary>
        sealed class ObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override bool CanWrite => false;
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) => throw new NotSupportedException();

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer s)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    var path = (string)reader.Value;
                    return string.IsNullOrEmpty(path) ? null : Load(path, type);
                }
                if (reader.TokenType == JsonToken.StartObject && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                {
                    var so = (ScriptableObject)Activator.CreateInstance(type, true);
                    s.Populate(reader, so);
                    so.Initialize();
                    return so;
                }
                if (reader.TokenType != JsonToken.Null) JToken.Load(reader);
                return null;
            }
        }
    }
}
