/*
 * Detail dialog for one quest: the title, content, tier and champion limits, reward, progress, a
 * clear button and a start button that depends on the quest's button type. Float moves the
 * subscription to the new quest's OnUpdateProgress, fills in the fixed fields, floats the quest's
 * speech script if asked, and calls UpdateState, which progress events also trigger. The clear
 * button and StartEventStage both ask for confirmation through FloatingDialog before acting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Quest_Detail : MonoBehaviour
{
    [SerializeField]
    FloatingDialog dialog;

    [SerializeField]
    UI_Player stageScene;

    [Header("Texts")]
    [SerializeField]
    Text titleText;

    [SerializeField]
    Text contentText;

    [SerializeField]
    Text conditionText;

    [SerializeField]
    Text clearText;

    [Header("State")]
    [SerializeField]
    Color clearableColor;

    [SerializeField]
    Color progressingColor;

    [SerializeField]
    Text stateText;

    [Header("Credit")]
    [SerializeField]
    CreditText rewardText;

    [Header("Button")]
    [SerializeField]
    Button clearButton;

    [SerializeField]
    Button btn_tierStage;

    [SerializeField]
    Button btn_eventStage;

    [SerializeField]
    TierStartButton tierStartButton;

    Button startButton;

    [Header("Limit")]
    [SerializeField]
    Text tierLimitText;

    [SerializeField]
    Image championLimitImage;

    [SerializeField]
    string conditionForm = "{0} <color=white>({1}/{2})</color>";

    [Header("Tutorial")]
    [SerializeField]
    GameObject rewardTutorial;

    [SerializeField]
    string tierLimitForm = "{0} ▲";

    Quest quest;

    Dictionary<Quest.ButtonType, Button> typeButton;

    private void Awake()
    {
        btn_eventStage.onClick.AddListener(StartEventStage);
        // The lambda reads the quest field at click time, so it clears whichever quest is shown
        // then.
        clearButton.onClick.AddListener(() =>
        {
            dialog.Float(Translator.GetText("ask_clear_quest"), quest.Clear);
        });
    }

    public void StartEventStage()
    {
        // The cast throws InvalidCastException unless the shown quest is a SceneQuest.
        var sceneQuest = (SceneQuest)quest;

        var stageId = sceneQuest.stageId;
        var transString = new TransString(Translator.GetText("ask_go_event_stage"));
        // The stage name is translated, put in brackets and filled white when the text is built.
        transString.AddParam("stage", () => ("[" + Translator.GetText(stageId) + "]").Fill("white"));
        dialog.Float(transString, () =>
        {
            // stageId is captured now, but the tier and champion are read from the quest field
            // when the player confirms.
            StageManager.StartEventStage(quest.tierLimit, quest.championId, stageId);
        });
    }

    public void ReplaySpeech()
    {
        SpeechDialog.FloatScript(quest.scriptId, null, true);
    }

    public void Float(Quest quest, bool floatScript = true)
    {
        RemoveEvent();

        this.quest = quest;
        AddEvent();

        titleText.text = quest.GetTitle();
        contentText.text = quest.GetContent();
        tierLimitText.gameObject.SetActive(quest.tierLimit != Tier.UnRanked);
        if (quest.tierLimit != Tier.UnRanked)
        {
            var text = string.Format(tierLimitForm, Translator.GetText(quest.tierLimit.ToString()));
            text = text.Fill(TierTable.GetColor(quest.tierLimit));
            tierLimitText.text = text;
        }
        // An empty championId means no champion limit, so the thumbnail is hidden.
        championLimitImage.gameObject.SetActive(quest.championId != string.Empty);
        if (quest.championId != string.Empty)
            championLimitImage.sprite = SpriteStorage.GetChampionThumbNail(quest.championId);

        rewardText.SetCredit(quest.reward);

        btn_eventStage.gameObject.SetActive(false);
        btn_tierStage.gameObject.SetActive(false);

        if (floatScript)
            SpeechDialog.FloatScript(quest.scriptId, null, true);

        // The reward tutorial is turned on only for quest 101 when it can already be cleared on
        // opening; nothing here turns it off.
        if (quest.id == 101 && quest.CanClear())
            rewardTutorial.gameObject.SetActive(true);
        UpdateState();
    }

    /// <summary>
    /// This is handed to tierStartButton in UpdateState, and it reads the tier from that button
    /// when it is called.
    /// </summary>
    void StartTierStage()
    {
        stageScene.StartStage(quest.championId, tierStartButton.tier);
    }

    void AddEvent()
    {
        quest.OnUpdateProgress += UpdateState;
    }

    void RemoveEvent()
    {
        if (quest == null)
            return;
        quest.OnUpdateProgress -= UpdateState;
    }

    new void OnDestroy()
    {
        RemoveEvent();
    }

    void UpdateState()
    {
        conditionText.text =
            string.Format(conditionForm, quest.GetCondition(), quest.currentProgress, quest.maxProgress);

        clearButton.gameObject.SetActive(quest.CanClear());

        stateText.text = Translator.GetText(quest.CanClear() ? "can clear" : "progressing");
        stateText.color = quest.CanClear() ? clearableColor : progressingColor;

        // The buttons are reset on every refresh, so at most one start button shows, and only
        // while the quest cannot be cleared.
        startButton = null;
        btn_eventStage.gameObject.SetActive(false);
        btn_tierStage.gameObject.SetActive(false);
        switch (quest.btnType)
        {
            case Quest.ButtonType.None:
                break;
            case Quest.ButtonType.EventStage:
                startButton = btn_eventStage;
                break;
            case Quest.ButtonType.TierStage:
                startButton = btn_tierStage;
                tierStartButton.SetChampionCard(quest.GetChampion(), StartTierStage, quest.tierLimit);
                tierStartButton.SetTier(quest.tierLimit);
                break;
            default:
                break;
        }
        if (startButton != null)
            startButton.gameObject.SetActive(!quest.CanClear());
    }

    public void Clear()
    {
        // Unlike the clear button, this clears right away with no confirmation.
        quest.Clear();
    }
}
