/*
 * Loads sprites from Resources folders configured per category and caches them by path in two
 * static dictionaries, one for single sprites and one for sprite sets. Public getters build a path
 * from a category folder, a prefix and the given id, then call LoadSprite for one asset or
 * LoadSprites for all sprites in an asset. LoadSubSprite picks one named sprite out of such a set
 * using the pattern parent_child. A missing single sprite falls back to defaultSprite, while a
 * missing set throws.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class SpriteStorage : SingletonScriptableObject<SpriteStorage>
{
    /// <summary>
    /// These are static, so both caches outlive any one instance and are shared by every caller.
    /// </summary>
    static Dictionary<string, Sprite> cachedSprites = new Dictionary<string, Sprite>();
    static Dictionary<string, Sprite[]> cachedSpriteSets = new Dictionary<string, Sprite[]>();

    [SerializeField]
    private Sprite defaultSprite;
    /// <summary>
    /// Folder fields are relative to Assets/Resources, matching the paths that Resources.Load
    /// expects.
    /// </summary>
    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string mapObjectPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string championPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string monsterPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string projectilePath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string effectPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string uiPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string buffPath;

    [SerializeField]
    [FolderPath(ParentFolder = "Assets/Resources")]
    private string speechPath;

    private static Sprite LoadSprite(string path)
    {
        Sprite res;
        // A failed load is not cached, so each later call retries Resources.Load and logs the
        // warning again.
        if (!cachedSprites.ContainsKey(path))
        {
            res = Resources.Load<Sprite>(path);
            if (res == null)
            {
                Debug.LogWarning("Can't Load " + path);
                return instance.defaultSprite;
            }
            cachedSprites.Add(path, res);
        }

        var result = cachedSprites[path];
        if (result == null)
            throw new System.Exception($"{path.Fill("Red")} is invalid Path");

        return cachedSprites[path];
    }

    private static Sprite LoadSubSprite(string path, string parentName, string childName)
    {
        // Loads every sprite in the asset at path/parentName, then matches by name. For a tier
        // whose int value is 2, GetTierIcon loads uiPath/ui_icon_tier and looks for the sprite
        // named ui_icon_tier_2.
        var sprites = LoadSprites(path + "/" + parentName);
        var childPath = $"{parentName}_{childName}";
        // SingleOrDefault throws if two sprites share the name.
        var result = sprites.Where(s => s.name == childPath).SingleOrDefault();

        if (result == null)
        {
            Debug.LogError($"{childPath.Fill("Red")} is invalid Path");
            return instance.defaultSprite;
        }

        return result;
    }

    private static Sprite[] LoadSprites(string path)
    {
        Sprite[] res;
        if (!cachedSpriteSets.ContainsKey(path))
        {
            res = Resources.LoadAll<Sprite>(path);
            // Unlike LoadSprite, there is no default here: an empty result throws and nothing is
            // cached.
            if (res == null || res.Length == 0)
                throw new System.Exception("Can't Load " + path);

            cachedSpriteSets.Add(path, res);
        }


        var result = cachedSpriteSets[path];
        if (result == null || result.Length == 0)
            throw new System.Exception($"{path.Fill("Red")} is invalid Path");

        return cachedSpriteSets[path];
    }

    public static void ClearCachedSprites()
    {
        // Only the single-sprite cache is emptied; sets held in cachedSpriteSets stay referenced
        // and cached.
        Resources.UnloadUnusedAssets();
        cachedSprites.Clear();
    }

    #region Effect

    public static Sprite[] LoadEffectSprites(string effectName)
    {
        // Each effect's sprites live in one asset named ef_ plus the effect name, and that asset
        // is loaded as a whole set.
        var path = instance.effectPath + "/ef_" + effectName;
        return LoadSprites(path);
    }

    #endregion

    #region UI

    public static Sprite GetChampionThumbNail(string championName)
    {
        var pathFormat = "{0}/ui_face_{1}_on";
        // The unlocked and locked faces differ only by the _on and _off suffix.
        var path = string.Format(pathFormat, instance.uiPath, championName);

        return LoadSprite(path);
    }

    public static Sprite GetLockedChampionThumbNail(string championName)
    {
        var pathFormat = "{0}/ui_face_{1}_off";
        var path = string.Format(pathFormat, instance.uiPath, championName);

        return LoadSprite(path);
    }

    public static Sprite GetTierIcon(Tier tier)
    {
        return LoadSubSprite(instance.uiPath, "ui_icon_tier", $"{(int)tier}");
    }

    public static Sprite GetTierBorder(Tier tier)
    {
        return LoadSubSprite(instance.uiPath, "ui_border_tier", $"{(int)tier}");
    }

    public static Sprite GetUpgradeIcon(string upgradeName)
    {
        return LoadSubSprite(instance.uiPath, "ui_icon_up", $"{upgradeName}");
    }

    // Ingame
    public static Sprite GetRandomBush()
    {
        var path = instance.mapObjectPath + "/oj_sr_bush";
        var sprites = LoadSprites(path);

        // Picks one sprite of the bush set through Random().
        return sprites.Random();
    }

    #endregion

    public static Sprite GetChampionFullSprite(string championId, string skinName = ChampionSkinTable.DefaultSkinId)
    {
        // With the default skin, this looks for the sprite ch_full_<id>_normal inside
        // championPath/ch_full_<id>.
        return LoadSubSprite(instance.championPath, "ch_full_" + championId, skinName);
    }

    #region Buff

    public static Sprite GetBuffIcon(string buffId)
    {
        string path = instance.buffPath + "/bf_" + buffId;

        return LoadSprite(path);
    }

    #endregion

    #region Monster

    public static Sprite GetMonsterThumbNail(string monsterId)
    {
        var path = instance.uiPath + "/ui_face_" + monsterId;

        return LoadSprite(path);
    }

    #endregion

    #region Store

    public static Sprite GetStoreItem(string itemId)
    {
        var path = instance.uiPath + "/oj_" + itemId;

        return LoadSprite(path);
    }

    public static Sprite GetCredit(Credit.Type type)
    {
        // Uses the lowercased enum name after the ui_icon_ prefix.
        var path = instance.uiPath + "/ui_icon_" + type.ToString().ToLower();

        return LoadSprite(path);
    }

    #endregion

    public static Sprite GetSpeechSprite(string name)
    {
        var path = instance.speechPath + "/il_" + name;
        return LoadSprite(path);
    }
}
