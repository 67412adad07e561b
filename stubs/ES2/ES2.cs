// Stand-in for ES2 (Easy Save 2): Save/Load/Exists of values by "file?tag=TAG&encrypt=true&password=PW" under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

// One JSON file per save file holds an object of tag -> {"encrypted": bool, "value": ...}.
// Encrypted values are the value's JSON text, AES-encrypted with a key derived from the password
// (salt, IV and an HMAC stored alongside, base64); loading with another password throws.
public static class ES2
{
    public static void Save<T>(T param, string identifier)
    {
        var id = Identifier.Parse(identifier);
        // Every save rereads and rewrites the whole file as indented JSON. Easy Save 2 instead
        // writes its own binary format, so its save files are not interchangeable with the ones
        // this stub produces.
        var entries = ReadFile(id.path) ?? new JObject();
        var json = JsonConvert.SerializeObject(param);
        var entry = new JObject { ["encrypted"] = id.encrypt };
        entry["value"] = id.encrypt ? (JToken)Encrypt(json, id.password) : Parse(json);
        entries[id.tag] = entry;
        var dir = Path.GetDirectoryName(id.path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(id.path, entries.ToString(Formatting.Indented));
    }

    public static T Load<T>(string identifier)
    {
        var id = Identifier.Parse(identifier);
        var entries = ReadFile(id.path);
        if (entries == null) throw new FileNotFoundException("ES2: no file " + id.path);
        if (!(entries[id.tag] is JObject entry)) throw new KeyNotFoundException("ES2: no tag '" + id.tag + "' in " + id.path);
        bool encrypted = entry.Value<bool>("encrypted");
        if (encrypted != id.encrypt)
            throw new CryptographicException("ES2: tag '" + id.tag + "' was saved " + (encrypted ? "encrypted" : "unencrypted"));
        if (encrypted)
            return Parse(Decrypt(entry.Value<string>("value"), id.password)).ToObject<T>();
        return entry["value"].ToObject<T>();
    }

    // Without a tag: whether the file exists; with one: whether the file holds that tag.
    public static bool Exists(string identifier)
    {
        var id = Identifier.Parse(identifier);
        if (!File.Exists(id.path)) return false;
        if (!id.hasTag) return true;
        var entries = ReadFile(id.path);
        return entries != null && entries[id.tag] != null;
    }

    static JObject ReadFile(string path)
    {
        if (!File.Exists(path)) return null;
        var text = File.ReadAllText(path);
        return string.IsNullOrWhiteSpace(text) ? new JObject() : (JObject)Parse(text);
    }

    // Strings stay strings (no date guessing).
    static JToken Parse(string json)
    {
        using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            return JToken.ReadFrom(reader);
    }

    struct Identifier
    {
        public string path, tag, password;
        public bool hasTag, encrypt;

        public static Identifier Parse(string identifier)
        {
            var id = new Identifier { tag = "", password = "" };
            int q = identifier.IndexOf('?');
            var file = q < 0 ? identifier : identifier.Substring(0, q);
            if (q >= 0)
            {
                foreach (var part in identifier.Substring(q + 1).Split('&'))
                {
                    int eq = part.IndexOf('=');
                    var key = eq < 0 ? part : part.Substring(0, eq);
                    var value = eq < 0 ? "" : part.Substring(eq + 1);
                    switch (key)
                    {
                        case "tag": id.tag = value; id.hasTag = true; break;
                        case "encrypt": id.encrypt = value == "true"; break;
                        case "password": id.password = value; break;
                    }
                }
            }
            id.path = Path.Combine(Application.persistentDataPath, file);
            return id;
        }
    }

    const int Iterations = 1000;

    static void DeriveKeys(string password, byte[] salt, out byte[] aesKey, out byte[] macKey)
    {
        using (var kdf = new Rfc2898DeriveBytes(password ?? "", salt, Iterations, HashAlgorithmName.SHA256))
        {
            aesKey = kdf.GetBytes(32);
            macKey = kdf.GetBytes(32);
        }
    }

    static string Encrypt(string plain, string password)
    {
        var salt = new byte[16];
        using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
        DeriveKeys(password, salt, out var aesKey, out var macKey);
        using (var aes = Aes.Create())
        {
            aes.Key = aesKey;
            aes.GenerateIV();
            byte[] cipher;
            using (var enc = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(plain);
                cipher = enc.TransformFinalBlock(bytes, 0, bytes.Length);
            }
            var body = Concat(salt, aes.IV, cipher);
            using (var hmac = new HMACSHA256(macKey))
                return Convert.ToBase64String(Concat(body, hmac.ComputeHash(body)));
        }
    }

    static string Decrypt(string data, string password)
    {
        var all = Convert.FromBase64String(data);
        if (all.Length < 16 + 16 + 32) throw new CryptographicException("ES2: corrupt encrypted data");
        var body = new byte[all.Length - 32];
        Array.Copy(all, body, body.Length);
        var salt = new byte[16];
        var iv = new byte[16];
        Array.Copy(body, 0, salt, 0, 16);
        Array.Copy(body, 16, iv, 0, 16);
        DeriveKeys(password, salt, out var aesKey, out var macKey);
        using (var hmac = new HMACSHA256(macKey))
        {
            var mac = hmac.ComputeHash(body);
            for (int i = 0; i < 32; i++)
                if (mac[i] != all[body.Length + i]) throw new CryptographicException("ES2: wrong password or corrupt data");
        }
        using (var aes = Aes.Create())
        {
            aes.Key = aesKey;
            aes.IV = iv;
            using (var dec = aes.CreateDecryptor())
            {
                var plain = dec.TransformFinalBlock(body, 32, body.Length - 32);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    static byte[] Concat(params byte[][] parts)
    {
        int n = 0;
        foreach (var p in parts) n += p.Length;
        var result = new byte[n];
        int at = 0;
        foreach (var p in parts)
        {
            Array.Copy(p, 0, result, at, p.Length);
            at += p.Length;
        }
        return result;
    }
}
