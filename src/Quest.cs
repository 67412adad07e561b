/*
 * Base class for quests. Each quest has a target progress, a reward credit, an owning champion and
 * an optional minimum tier, and subclasses decide what advances progress by hooking game events in
 * Initialize. Generate builds a quest from its QuestTable row, picking the subclass from the row's
 * type string and parsing its comma-separated value, then fills the shared fields and calls
 * Initialize. Setting currentProgress raises OnUpdateProgress, and Clear pays the reward and
 * raises OnClear, which subclasses use to unhook their events.
 */
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public abstract class Quest : ISave {    
    /// <summary>
    /// Each subclass picks one: tier-stage quests use TierStage, SceneQuest uses EventStage, and
    /// the champion, upgrade and last quests use None.
    /// </summary>
    public enum ButtonType {
        None,
        TierStage,
        EventStage,
    }    
    public event Action OnUpdateProgress;
    public event Action OnClear;

    public int  id          { get; private set; }
    public int  nextQuestId { get; private set; }
    public Credit reward      { get; private set; }
    public string   championId  { get; private set; }
    /// <summary>
    /// Derived from id: id 7 gives quest_7.
    /// </summary>
    public string   scriptId {
        get {
            return "quest_" + id;
        }
    }

    public ButtonType btnType { get; private set; }
    public Tier tierLimit { get; private set; }
    public readonly int maxProgress;

    private int currentProgress_;
    /// <summary>
    /// Every assignment raises OnUpdateProgress, even when the value is unchanged, including loads
    /// from a save.
    /// </summary>
    public int currentProgress {
        get { return currentProgress_; }
        protected set {
            currentProgress_ = value;
            if (OnUpdateProgress != null) OnUpdateProgress();
        }
    }

    private string type;

    public Quest(int maxProgress, Quest.ButtonType btnType) {
        this.maxProgress = maxProgress;
        this.btnType = btnType;
    }    
    protected abstract void Initialize();

    public ChampionCard GetChampion() {
        return SingletonComponent<Player>.instance.GetChampion(championId);   
    }
    public static Quest Generate(int questId) {
        QuestTable.QuestData data = QuestTable.GetQuestData(questId);
        string value = data.value;
        string[] values = data.value.Split(',').Select(s => s.Trim()).ToArray();

        // tierLimit stays UnRanked when the column is empty or names no Tier; matching ignores
        // case and uses the name's position in Enum.GetNames as the Tier value.
        Tier tierLimit = Tier.UnRanked;
        if (data.tierLimit != string.Empty) {
            var tierNames = Enum.GetNames(typeof(Tier));
            for (int i=0; i<tierNames.Length; ++i) {
                var tierStr = tierNames[i].ToLower();
                if (tierStr == data.tierLimit.ToLower()) {
                    tierLimit = (Tier) i;
                    break;
                }
            }
        }

        Quest result;
		// values is the trimmed comma split of data.value: kill takes monster id and count, item
		// takes monster id, item id, count and drop rate, and upgrade takes upgrade id and level,
		// while scene uses the whole untrimmed value as the stage id.
		switch (data.type) {
            case "scene" :
                result = new SceneQuest(value);
                break;
            case "kill" :                
                string monsterId = values[0];
                int monsterKillCount = values[1].ToInt();
                result = new KillQuest(monsterId, monsterKillCount);
                break;
            case "tier clear" :
                result = new TierClearQuest();
                break;
            case "champion" :
                result = new CharacterQuest();
                break;
            case "hit limit" :
                int hitLimit = values[0].ToInt();
                result = new HitLimitQuest(hitLimit);
                break;
            case "time limit" :
                int timeLimit = values[0].ToInt();
                result = new TimeLimitQuest(timeLimit);
                break;
            case "item" :
                var targetMonsterId = values[0];
                var itemId = values[1];
                int count = values[2].ToInt();
                float rate = values[3].ToFloat();
                result = new ItemQuest(targetMonsterId, itemId, count, rate);
                break;
            case "last" :
                result = new LastQuest();
                break;
            case "upgrade" :
                var upgradeId = values[0];
                var upgradeLevel = values[1].ToInt();
                result = new UpgradeQuest(upgradeId, upgradeLevel);
                break;
			default :
				throw new Exception("Can't Find " + data.type);
		}
        // These are set after construction and before Initialize, so subclass constructors can't
        // read championId, tierLimit or type, but Initialize and GetCondition can.
        result.id = data.id;
        result.nextQuestId = data.nid;
        result.championId = data.champion;
        result.reward = Credit.Parse(data.reward);
        result.type = data.type;
        result.tierLimit = tierLimit;
        result.Initialize();

        return result;
    }

    /// <summary>
    /// Forces completion by setting progress to the goal; it raises OnUpdateProgress but pays no
    /// reward.
    /// </summary>
    public void BugClear() {
        currentProgress = maxProgress;
    }

    public string GetTitle() {
        return Translator.GetText("quest_title_" + id);
    }
    public virtual string GetCondition() {
        return Translator.GetText("quest_condition_" + type);
    }
    public virtual string GetContent() {
        return Translator.GetText("quest_content_" + id);
    }

    /// <summary>
    /// True once progress reaches or passes maxProgress.
    /// </summary>
    public bool CanClear() {
        return maxProgress <= currentProgress;
    }
    /// <summary>
    /// Does nothing until CanClear holds. Gem rewards go to the shared balance and gold to the
    /// quest's champion card; any other type throws before OnClear is raised.
    /// </summary>
    public virtual void Clear() {
        if (!CanClear()) return;

        Credit reward = this.reward;
        switch (reward.type) {
            case Credit.Type.Gem:
                SingletonComponent<Player>.instance.AcquireGem(reward);
                break;
            case Credit.Type.Gold:
                SingletonComponent<Player>.instance.GetChampion(championId).AcquireGold((int) reward);
                break;
            default :
                throw new Exception(reward.type.ToString());
        }
        if (OnClear != null) OnClear();
    }

    protected virtual void GenerateInGamePanel() {
        StaticPrefab<InGameQuestPanel>.instance.SetQuest(this);
    }

    /// <summary>
    /// Only currentProgress is persisted; the other fields come from QuestTable through Generate.
    /// </summary>
    public virtual JSONObject ToSaveData() {
        JSONObject result = new JSONObject();
        result["currentProgress"] = new JSONObject(currentProgress);
        return result;
    }

    public virtual void FromSaveData(JSONObject json) {
        currentProgress = (int) json["currentProgress"].i;
    }

    public string GetIdentifier() {
        throw new NotSupportedException();
    }
}
