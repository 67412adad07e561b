/*
 * A stage tied to a difficulty tier. SetTier shows the tier's icon, translated name and color.
 * After the base setup, Initialize adds a handler that sends an Analytics custom event when the
 * champion dies.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class TierStage : Stage
{
    public Tier tier { get; private set; }
    [SerializeField] private Image tierIcon;
    [SerializeField] private Text tierText;

    public void SetTier(Tier tier)
    {
        this.tier = tier;
        tierIcon.sprite = SpriteStorage.GetTierIcon(tier);
        tierText.text = Translator.GetText(tier.ToString());
        tierText.color = TierTable.GetColor(tier);
    }

    private BossPlatformSet boss;

    public override void Initialize(StageManager.GlobalData globalData, Champion champion)
    {
        base.Initialize(globalData, champion);

        champion.OnDead += () =>
        {
            // The event name joins the champion id and tier. The data carries the global life
            // count and the id of the prefab for the current slot.
            var eventName = $"DEAD] {champion.id}_{tier}";

            var eventData = new Dictionary<string, object>();
            eventData.Add("life", StageManager.globalData.life);
            eventData.Add("platform set", GetCurrentPlatformSet().GetId());

            Analytics.CustomEvent(eventName, eventData);
        };
    }

    /// <summary>
    /// Stage.Initialize calls this only for quest stages, so tier stages build their sets from the
    /// tier data instead.
    /// </summary>
    protected override void GeneratePlatformSets()
    {

    }
}
