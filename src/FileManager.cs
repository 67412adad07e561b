/*
 * Saves and loads JSON through ES2 as tagged entries in data.txt, optionally encrypted with the
 * configured password. Player data is wrapped together with the current version number. On load, a
 * differing saved version is upgraded one step at a time by ConvertData before the inner data is
 * returned.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class FileManager : SingletonComponent<FileManager>
{
    [SerializeField] int version = 0;

    [SerializeField] bool useEncrypt = true;
    [ShowIf("useEncrypt", true), SerializeField] string pw;

    const string PLAYER_PATH = "Data";

    /// <summary>
    /// Checks only that the file exists, not that any particular tag is present.
    /// </summary>
    public static bool ExistData() => ES2.Exists("data.txt");

    public static void SaveData(string id, JSONObject json) => ES2.Save(json.ToString(), GetId(id));

    public static void SavePlayerData(JSONObject json)
    {
        var data = new JSONObject();
        data["data"] = json;
        data["version"] = new JSONObject(instance.version);
        SaveData(PLAYER_PATH, data);
    }

    public static JSONObject LoadData(string id) => new JSONObject(ES2.Load<string>(GetId(id)));

    public static JSONObject LoadPlayerData()
    {
        JSONObject data = LoadData(PLAYER_PATH);
        var json = data["data"];
        // The JSON number is read as a long via .i and then narrowed to int.
        int version = (int)data["version"].i;
        // ConvertData edits json in place, so the returned json carries the upgrades even though
        // the result is assigned to data.
        if (instance.version != version)
            data = ConvertData(json, version, instance.version);

        return json;
    }

    private static JSONObject ConvertData(JSONObject srcData, int srcVersion, int dstVersion)
    {
        // 버전 증가는 1씩이라 가정
        for (; srcVersion != dstVersion; ++srcVersion)
        {
            // Each case upgrades from srcVersion to srcVersion + 1. For saved version 2 and
            // current version 4, case 2 adds id, then case 3 adds elapsed time.
            switch (srcVersion)
            {
                case 1:
                    foreach (var c in srcData["champion"].list)
                        c["high score"] = new JSONObject(0); break;
                case 2:
                    {
                        string id = SystemInfo.deviceUniqueIdentifier;
                        srcData["id"] = JSONObject.StringObject(id);
                    } break;
                case 3:
                    srcData["elapsed time"] = new JSONObject(0); break;
                case 4:
                    {
                        // Both ad timestamps start at the moment of conversion, stored as DateTime
                        // binary.
                        var adTime = DateTime.Now.ToBinary();
                        srcData["can ad gold time"] = new JSONObject(adTime);
                        srcData["can ad gem time"] = new JSONObject(adTime);
                    }
                    break;
            }
        }

        return srcData;
    }

    private static string GetId(string path)
    {
        // Builds an ES2 path specifier from the file name and tag, adding encryption parameters
        // when encryption is enabled.
        string id = "data.txt?tag=" + path;
        if (instance.useEncrypt) id += "&encrypt=true&password=" + instance.pw;
        return id;
    }
}
