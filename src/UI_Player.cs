/*
 * Main menu controller. Start binds the player's champions to the card list, selects the first,
 * runs the first-launch tutorial and hooks quests and the back button; Update refreshes currency,
 * the quest flag and ad-reward timers each frame. Selecting a champion pushes it to the upgrade,
 * tier, skin, purchase and start widgets. StartStage loads the stage scene with the chosen tier
 * and saved skin while a loading bar follows the async operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Player : MonoBehaviour
{
    [SerializeField] private FloatingDialog dialog;
    [Header("Loading")]
    [SerializeField] private Image loadingImage;
    [SerializeField] private Slider loadingBar;
    [Header("Global")]
    [SerializeField] private Text gemText;
    [SerializeField] private UI_ChampionCard[] champions;
    [SerializeField] private UI_Upgrade[] upgrades;
    [Header("Local")]
    [SerializeField] private Text scoreText;
    [SerializeField] private Text goldText;
    [SerializeField] private Image championImage;
    [SerializeField] private UI_PurchasePanel purchasePanel;
    [SerializeField] private SkinPanel skinPanel;
    [SerializeField] private TierBox tierBox;
    [Header("Start")]
    [SerializeField] private TierStartButton startButton;
    [SerializeField] private GameObject questButtonFlag;
    [Header("Advertisement")]
    [SerializeField] private AskAdDialog askAdDialog;
    [SerializeField] private GetAdRewardMessage adRewardMessage;
    [SerializeField] private Button adGemButton;
    [SerializeField] private Button adGoldButton;
    [SerializeField] private Text adGemTimeText;
    [SerializeField] private Text adGoldTimeText;
    [SerializeField] private Text adGemCreditText;
    [SerializeField] private Text adGoldCreditText;
    [Header("Tutorial")]
    [SerializeField] private GameObject questTutorial;
    [SerializeField] private GameObject damageUpgradeTutorial;
    private ChampionCard champion;
    private Player player;
    private Quest quest;

    void Start()
    {
        AudioManager.PlayMusic("bgm_ui", 0.3f);
        player = SingletonComponent<Player>.instance;
        // Needs at least as many cards as the player has champions; extra cards keep their
        // placeholder.
        for (int i = 0; i < player.champions.Count; ++i)
        {
            champions[i].SetChampion(player.champions[i]);
        }
        // champion is still null here, so selecting card 0 plays no select sound.
        SelectChampion(champions[0]);
        // tutorial check
        var tutorial = PlayerPrefs.GetInt("TUTORIAL", 1) == 1;
        if (tutorial)
        {
            quest = SingletonComponent<QuestManager>.instance.mainQuest;
            quest.OnUpdateProgress += ShowQuestTutorial;
            SpeechDialog.FloatScript(SingletonComponent<QuestManager>.instance.mainQuest.scriptId, () =>
            {
                questTutorial.gameObject.SetActive(true);
            }, false);
            PlayerPrefs.SetInt("TUTORIAL", 0);
        }
        // Checked once for the current quest, then again on each new one.
        OnNewQuest();
        QuestManager.OnNewQuest += OnNewQuest;
        InputManager.AddBackButtonEvent(Exit);
    }
    void Exit()
    {
        dialog.Float(Translator.GetText("ask_exit"), () =>
        {
            // Declining registers Exit again so the back button can ask once more.
            Application.Quit();
        }, ()=>{
            InputManager.AddBackButtonEvent(Exit);
        });
    }
    void OnDestroy()
    {
        QuestManager.OnNewQuest -= OnNewQuest;
        // The tutorials' handlers come off the quest they were added to.
        if (quest != null)
        {
            quest.OnUpdateProgress -= ShowQuestTutorial;
            quest.OnClear -= HideDamageUpgradeTutorial;
        }
    }
    void ShowQuestTutorial()
    {
        questTutorial.gameObject.SetActive(true);
    }
    void HideDamageUpgradeTutorial()
    {
        damageUpgradeTutorial.gameObject.SetActive(false);
    }
    void OnNewQuest()
    {
        // When the main quest's id is 103, the damage upgrade tutorial shows until that quest
        // clears.
        if(SingletonComponent<QuestManager>.instance.mainQuest.id == 103)
        {
            damageUpgradeTutorial.gameObject.SetActive(true);
            // quest is overwritten, so OnDestroy unhooks only from the latest quest stored here.
            quest = SingletonComponent<QuestManager>.instance.mainQuest;
            quest.OnClear += HideDamageUpgradeTutorial;
        }
    }
    void Update()
    {
        // Nothing is refreshed until a champion is selected.
        if (champion == null)
        {
            return;
        }
        
        questButtonFlag.gameObject.SetActive(SingletonComponent<QuestManager>.instance.mainQuest.CanClear());

        goldText.text = champion.gold.ToString();
        gemText.text = player.gem.ToString();

        var canAdGem = player.CanAdGem();
        adGemButton.interactable = canAdGem;
        adGemCreditText.gameObject.SetActive(canAdGem);
        adGemTimeText.gameObject.SetActive(!canAdGem);
        if (player.CanAdGem())
        {
            adGemCreditText.text = "+" + player.adGem;
        }
        else
        {
            // Shows minutes and seconds as two digits each, e.g. 4 min 7 s as 04:07; hours are not
            // shown.
            adGemTimeText.text = $"{player.remainingAdGemTime.Minutes:D2}:{player.remainingAdGemTime.Seconds:D2}";
        }

        var canAdGold = champion.CanAdGold();
        adGoldButton.interactable = canAdGold;
        adGoldCreditText.gameObject.SetActive(canAdGold);
        adGoldTimeText.gameObject.SetActive(!canAdGold);
        if (champion.CanAdGold())
        {
            adGoldCreditText.text = "+" + champion.adGold;
        }
        else
        {
            adGoldTimeText.text = $"{champion.remainingAdGoldTime.Minutes:D2}:{champion.remainingAdGoldTime.Seconds:D2}";
        }
    }
    public void AdGem()
    {
        // The reward message and grant run only in the dialog's confirm callback.
        askAdDialog.Float(player.adGem, () =>
        {
            adRewardMessage.Float(player.adGem);
            player.AdGem(null, null);
        });
    }
    public void AdGold()
    {
        askAdDialog.Float(champion.adGold, () =>
        {
            adRewardMessage.Float(champion.adGold);
            champion.AdGold(null, null);
        });
    }
    public void SelectChampion(UI_ChampionCard ui_champion)
    {
        // Cards with no champion bound are ignored.
        if (ui_champion.champion == null)
        {
            return;
        }

        if (champion != null)
        {
            AudioManager.PlaySound("select");
        }
        champion = ui_champion.champion;

        scoreText.text = "Score " + champion.highScore.ToString();
        int i = 0;
        // Upgrades fill the UI slots in the dictionary's enumeration order.
        foreach (var upgrade in champion.upgrades.Values)
        {
            upgrades[i++].SetUpgrade(this, upgrade);
        }
        tierBox.SetChampion(champion);
        skinPanel.SetChampion(champion);

        purchasePanel.gameObject.SetActive(!champion.isPurchased);
        if (!champion.isPurchased)
        {
            purchasePanel.SetChampion(champion);
        }
        // Last started tier for this champion, keyed by upper-case id, Bronze by default.
        var tier = (Tier)PlayerPrefs.GetInt("STARING_TIER_" + champion.id.ToUpper(), (int)Tier.Bronze);
        // SetChampionCard applies the default UnRanked limit first; the saved tier is shown next.
        startButton.SetChampionCard(champion, StartStage);
        startButton.SetTier(tier);
    }
    public void StartStage(string championId, Tier tier)
    {
        // Refuses to start a tier the champion cannot play.
        if (!player.GetChampion(championId).CanStart(tier))
        {
            throw new Exception($"Tier Error {startButton.tier} ,{champion}");
        }
        
        // The skin id comes from the index saved by the skin panel, 0 by default.
        var operation = StageManager.StartStage(tier, championId, player.GetChampion(championId).skins[PlayerPrefs.GetInt("skin_" + championId, 0)].id, "StageScene");
       
        // The tier is saved only after the stage start was issued.
        PlayerPrefs.SetInt("STARING_TIER_" + championId.ToUpper(), (int)tier);
        StartCoroutine(Loading(operation));
    }
    public void StartStage()
    {
        StartStage(champion.id, startButton.tier);
    }
    IEnumerator Loading(AsyncOperation operation)
    {
        // The loop has no exit; it keeps copying progress each frame until this object is
        // destroyed.
        loadingImage.gameObject.SetActive(true);
        while(true)
        {
            loadingBar.value = operation.progress;
            yield return new WaitForEndOfFrame();
        }
    }
}
