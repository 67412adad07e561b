/*
 * Holds the player's persistent state: device id, gem balance, champion cards, total play time and
 * ad cooldowns, and saves it as JSON through FileManager. Initialize builds one card per
 * ChampionCardTable entry, applies any existing save over them, raises OnInitializeChampions and
 * then adds the QuestManager. Gold lives on each champion card while gems are shared, so HasCredit
 * and SpendCredit route by credit type and champion id. Rewards from finished runs arrive through
 * StageManager.OnGameEnd.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Advertisements;

public class Player : SingletonComponent<Player>, ISave {
    public event Action OnInitializeChampions;

    private string id_;
    /// <summary>
    /// Setting the id also reports it to Unity Analytics as the user id.
    /// </summary>
    private string id {
        get { return id_; }
        set {
            id_ = value;
            UnityEngine.Analytics.Analytics.SetUserId(id);
        }
    }
    [ShowInInspector]
    public Credit gem { get; private set; }
    [ShowInInspector]
    public List<ChampionCard> champions { get; private set; }
    [ShowInInspector]
    public float elapsedTime { get; private set; }
    /// <summary>
    /// The reward grows with champion progress: 10 plus the sum of every card's tier as an int, so
    /// cards at tiers 1 and 3 give 14 gems.
    /// </summary>
    public Credit adGem {
        get { return Credit.Gem(10 + champions.Sum(c => (int) c.tier)); }
    }

    [SerializeField]
    private int adGemCooltime;
    [SerializeField]
    private int adGoldCooltime;
    private DateTime canAdGoldTime;
    private DateTime canAdGemTime;
    /// <summary>
    /// These are negative once the cooldown has passed, which is what CanAdGold and CanAdGem test
    /// for.
    /// </summary>
    public TimeSpan remainingAdGoldTime { get { return canAdGoldTime.Subtract(DateTime.Now); } }
    public TimeSpan remainingAdGemTime { get { return canAdGemTime.Subtract(DateTime.Now); }}

    /// <summary>
    /// The id must be set before loading because FromSaveData rejects a save with a different id,
    /// and the cards must exist first so the save can be applied to them.
    /// </summary>
    protected override void Initialize() {
        id = SystemInfo.deviceUniqueIdentifier;

        this.gem = Credit.Gem(0);
        gem.OnUpdate += SaveFile;
        // Starting a day in the past makes both ads available on a fresh install; a loaded save
        // overrides these times.
        canAdGoldTime = canAdGemTime = DateTime.Now.AddDays(-1);
        champions = new List<ChampionCard>();
        foreach (ChampionCardData data in ChampionCardTable.GetDatas()) {
            ChampionCard newCard = new ChampionCard(this, data);
            newCard.OnUpdate += SaveFile;
            champions.Add(newCard);
        }

        StageManager.OnGameEnd += OnGameEnd;
        if (FileManager.ExistData()) {
            FromSaveData(FileManager.LoadPlayerData());
        }
        if (OnInitializeChampions != null) {
            OnInitializeChampions();
        }

        gameObject.AddComponent<QuestManager>();
        SaveFile();
    }

    public void AdGem(Action OnSuccess = null, Action OnFail = null) {
        if (!CanAdGem()) {
            if (OnFail != null) OnFail();
            return;
        }
        // On success the gem reward is granted, the cooldown restarts and state is saved; OnFail
        // is handed straight to AdManager.
        AdManager.Show("rewardedVideo",        
            () => {
                gem.Acquire((int) adGem);
                canAdGemTime = DateTime.Now + TimeSpan.FromMinutes(adGemCooltime);
                if (OnSuccess != null) OnSuccess();
                SaveFile();
            },
            OnFail);
    }

    /// <summary>
    /// Only starts the gold cooldown and saves; no gold is granted here.
    /// </summary>
    public void AdGold() {
        canAdGoldTime = DateTime.Now + TimeSpan.FromMinutes(adGoldCooltime);
        SaveFile();
    }

    public bool CanAdGem() {
        return AdManager.CanShow() && remainingAdGemTime.TotalSeconds < 0;
    }

    public bool CanAdGold() {
        return AdManager.CanShow() && remainingAdGoldTime.TotalSeconds < 0;
    }

    public void SaveFile() {
        FileManager.SavePlayerData(ToSaveData());
    }

    /// <summary>
    /// Rounds down to whole minutes, then down to a multiple of ten: 1530 seconds is 25 minutes,
    /// reported as 20.
    /// </summary>
    public int GetElapsedTimeAsMinute() {
        int minute = (int) (elapsedTime / 60f);
        int remainder = minute % 10;
        minute -= remainder;
        return minute;
    }
    public void Elapsed(float elapsedTime) {
        this.elapsedTime += elapsedTime;
    }

    /// <summary>
    /// Gems are compared with the shared balance and gold with the given champion's card; any other
    /// credit type throws.
    /// </summary>
    public bool HasCredit(Credit credit, string championId) {
        if (credit.type == Credit.Type.Gem) {
            return (int) credit <= (int) this.gem;
        } else if (credit.type == Credit.Type.Gold) {
            return (int) credit <= (int) GetChampion(championId).gold;
        }
        throw new Exception("Type Mismatch " + credit.type);
    }

    public void SpendCredit(Credit credit, string championId) {
        switch (credit.type) {
            case Credit.Type.Gem:
                SpendGem((int)credit);
                break;
            case Credit.Type.Gold:
                GetChampion(championId).SpendGold((int)credit);
                break;
            default :
                throw new Exception("Type Mismatch " + credit.type);
        }
    }

    public ChampionCard GetChampion(string id) {
        // SingleOrDefault also throws if two cards share an id; no match becomes an explicit
        // exception.
        ChampionCard result = champions.Where(c => c.id == id).SingleOrDefault();
        if (result == null) throw new Exception("Can't Find Champion Card " + id);
        return result;
    }

    public void AcquireGem(Credit gem) {
        this.gem.Acquire(gem);
    }

    /// <summary>
    /// Refuses and logs rather than overspending, leaving the balance unchanged and returning
    /// false.
    /// </summary>
    public bool SpendGem(int toSpendGem) {
        if ((int) gem < toSpendGem) {
            Debug.LogError("Spend Error " + gem + " - " + toSpendGem);
            return false;
        }

        gem.Spend(toSpendGem);
        SaveFile();
        return true;
    }

    public bool CanPurchase(Product product) {
        if ((int) gem < (int) product.GetPrice()) {
            return false;
        }
        return true;
    }

    public string GetIdentifier() {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Cooldown times are stored with DateTime.ToBinary so FromSaveData can restore them with
    /// FromBinary.
    /// </summary>
    public JSONObject ToSaveData() {
        JSONObject result = new JSONObject();
        result["champion"] = champions.ToSaveData();
        result["id"] = JSONObject.StringObject(id);
        result["elapsed time"] = new JSONObject(elapsedTime);
        result["can ad gold time"] = new JSONObject(canAdGoldTime.ToBinary());
        result["can ad gem time"] = new JSONObject(canAdGemTime.ToBinary());
        result.AddISave(gem);
        return result;
    }

    public void FromSaveData(JSONObject json) {
        // A save whose id differs from this device's identifier is rejected before any field is
        // overwritten.
        if (json["id"].str != id) {
            throw new Exception("ID Error]" + json["id"].str + "," + id);
        }
        this.elapsedTime = json["elapsed time"].f;
        champions.RecoveryFromSaveData(json["champion"]);
        canAdGoldTime = DateTime.FromBinary(json["can ad gold time"].i);
        canAdGemTime = DateTime.FromBinary(json["can ad gem time"].i);
        this.gem.Assigned(json);
    }

    /// <summary>
    /// Gold goes to the run's champion card and gems to the shared balance, then the card records
    /// the tier and score before saving.
    /// </summary>
    private void OnGameEnd(string championId, Tier tier, int gold, int gem, int highScore) {
        ChampionCard card = GetChampion(championId);
        card.AcquireGold(gold);
        this.gem.Acquire(gem);
        card.NewRecord(tier, highScore);
        SaveFile();
    }
}
