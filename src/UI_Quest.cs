/*
 * Shows one quest row: the title, the progress condition, the reward, an optional tier limit, and
 * a border for whether the quest can be cleared. SetQuest unhooks the previous quest's
 * OnUpdateProgress before hooking the new one, so only the quest on show refreshes the row;
 * OnDestroy unhooks it. Apart from that, each instance listens to the static
 * QuestManager.OnNewQuest and floats the new main quest's speech script. Clicking the row opens
 * the detail panel with the script.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_Quest : MonoBehaviour
{
    [SerializeField]
    Text titleText;

    [SerializeField]
    Text conditionText;

    [SerializeField]
    CreditText rewardText;

    [Header("Border")]
    [SerializeField]
    Image isStartedBorder;

    [SerializeField]
    Image canClearBorder;

    [Header("Limit")]
    [SerializeField]
    Text tierLimitText;

    [Header("Detail")]
    [SerializeField]
    UI_Quest_Detail detailPanel;

    [Header("Text")]
    [SerializeField]
    string conditionForm = "{0}: {1} <color=white>({2}/{3})</color>";

    [Header("Tutorial")]
    [SerializeField]
    GameObject stagetutorial;

    [SerializeField]
    string tierLimitForm = "{0} ▲";

    public Quest quest { get; private set; }

    IEnumerable<Image> GetBorders()
    {
        yield return isStartedBorder;
        yield return canClearBorder;
    }

    public void SetQuest(Quest quest)
    {
        RemoveEvent();

        this.quest = quest;
        AddEvent();

        titleText.text = quest.GetTitle();
        // UpdateState replaces this right away with the formatted line that includes progress.
        conditionText.text = quest.GetCondition();
        rewardText.SetCredit(quest.reward);

        // UnRanked means no limit, so the label is hidden and not filled in.
        tierLimitText.gameObject.SetActive(quest.tierLimit != Tier.UnRanked);
        if (quest.tierLimit != Tier.UnRanked)
        {
            var text = string.Format(tierLimitForm, Translator.GetText(quest.tierLimit.ToString()));
            text = text.Fill(TierTable.GetColor(quest.tierLimit));
            tierLimitText.text = text;
        }

        // Both borders are hidden first; UpdateState then turns exactly one of them back on.
        GetBorders().ForEach(b => b.gameObject.SetActive(false));
        UpdateState();
        UpdateState();
    }


    private void AddEvent()
    {
        quest.OnUpdateProgress += UpdateState;
    }

    void RemoveEvent()
    {
        if (quest == null)
            return;
        quest.OnUpdateProgress -= UpdateState;
    }

    void Awake()
    {
        // The event is static, so every live row subscribes on its own, and each one must
        // unsubscribe in OnDestroy.
        QuestManager.OnNewQuest += PlayScript;
    }

    new void OnDestroy()
    {
        QuestManager.OnNewQuest -= PlayScript;
        RemoveEvent();
    }

    void PlayScript()
    {
        var quest = QuestManager.instance.mainQuest;
        // The callback starts as an empty action so it is never null; for quest 102 it also turns
        // on the stage tutorial when the speech ends.
        System.Action act = () => { };
        if (quest.id == 102)
        {
            act += () =>
            {
                stagetutorial.gameObject.SetActive(true);
            };
        }

        SpeechDialog.FloatScript(quest.scriptId, act);
    }

    void UpdateState()
    {
        // With the default form this shows the champion name, the condition and current/max, e.g.
        // "X: Kill 3 <color=white>(1/3)</color>".
        conditionText.text = string.Format(
            conditionForm,
            Translator.GetText(quest.championId),
            quest.GetCondition(),
            quest.currentProgress,
            quest.maxProgress);

        // CanClear picks which border shows, so exactly one of the two is active.
        isStartedBorder.gameObject.SetActive(!quest.CanClear());
        canClearBorder.gameObject.SetActive(quest.CanClear());
    }

    public void OnClick()
    {
        detailPanel.Float(quest, true);
    }
}
