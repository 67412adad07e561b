/*
 * Runs one play session of a stage scene. The static StartStage methods copy the champion's
 * upgrades, skin buffs and high score into the static generateData and build a new GlobalData
 * before loading the scene; the scene's instance then spawns the champion in Generate and wires
 * the game pad, camera and stage to it. StartStage(Tier) replaces neither static, so resurrections
 * used, collected buffs and run gold carry across tiers. A death leads to a resurrection offer or
 * GameOver, and a clear leads to the next tier, a clear dialog or, for quest stages, the store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Sirenix.OdinInspector;

public class StageManager : StaticComponent<StageManager>
{
    /// <summary>
    /// Inputs of the run, taken once in StartStage. tier moves forward on each tier clear, while
    /// startedTier keeps the first tier for Retry.
    /// </summary>
    public class StageGenerateData
    {
        public Tier tier;
        public Tier startedTier;

        public string championId;
        public string skinId;
        /// <summary>
        /// The keys "posion", "hp", "damage", "cooltime" and "magnetic" are read with the indexer,
        /// so a champion lacking one of them throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, float> upgrades;
        public IEnumerable<Buff> skinBuffs;

        public int highScore;

        public string sceneName;
    }

    /// <summary>
    /// Raised only for runs started in "StageScene", before that scene starts loading.
    /// </summary>
    public static event Action<StageGenerateData> OnInitialStart;
    public static event Action<Stage> OnLoadStage;
    public static event Action<Stage> OnClearStage;

    public delegate void GameEndEvent(string cid, Tier tier, int gold, int gem, int highScore);
    public static event GameEndEvent OnGameEnd;

    public static Tier currentTier => generateData.tier;

    private Stack<Buff> bugs = new Stack<Buff>();
    public static GlobalData globalData { get; private set; }

    /// <summary>
    /// Resurrections allowed per run in "StageScene"; every other scene gets zero.
    /// </summary>
    const int maxResCount = 2;
    /// <summary>
    /// Shared between the static starters and the scene instance. Because it is static, it outlives
    /// scene loads.
    /// </summary>
    static StageGenerateData generateData;

    [SerializeField] private StageGenerateData m_stageData;

    [Header("Stage Manager")]
    [SerializeField] private float deadingTime;
    [SerializeField] private GamePad gamePad;
    [SerializeField] private UI_Monster monsterUI;
    [SerializeField] private ResurrectionDialog resDialog;
    [SerializeField] private GameOverDialog gameOverDialog;
    [SerializeField] private GameClearDialog gameClearDialog;
    [SerializeField] private ScrollingBackground scrollingBackground;
    [SerializeField] private FloatingMessage pausePanel;
    [SerializeField] private Image blackCurtain;

    [SerializeField] private FloatingDialog dialog;

    [Header("Platform Sets")]
    [SerializeField] private float platformInterval;
    [SerializeField] private Transform platformHolder;

    private string sceneName;

    public Stage stage { get; private set; }
    public float progress { get; private set; }

    private Champion champion;

    /// <summary>
    /// Event stages use the "normal" skin and load a scene named "Stage_" plus the given name. That
    /// name is never "StageScene", so the run gets no resurrections.
    /// </summary>
    public static AsyncOperation StartEventStage(Tier tier, string championId, string sceneName)
    {
        TimeManager.Clear();

        return StartStage(tier, championId, "normal", "Stage_" + sceneName);
    }

    /// <summary>
    /// Builds generateData and globalData before the load starts, so the next scene's StageManager
    /// finds them ready when its Start calls Generate. Returns the load operation to the caller.
    /// </summary>
    public static AsyncOperation StartStage(Tier tier, string championId, string skinId, string sceneName = "StageScene")
    {
        int startingTier = 1;

        var playerData = SingletonComponent<Player>.instance;
        var globalPlayerGem = playerData.gem;
        var globalPlayerGold = playerData.GetChampion(championId).gold;

        var highScore = playerData.GetChampion(championId).highScore;

        var skinBuffs = playerData.GetChampion(championId).GetBuffs();

        var upgrades = new Dictionary<string, float>();
        foreach (var kv in playerData.GetChampion(championId).upgrades)
            upgrades.Add(kv.Key, kv.Value.GetValue());

        var data = new StageGenerateData
        {
            tier = tier,
            startedTier = tier,
            championId = championId,
            skinId = skinId,
            upgrades = upgrades,
            skinBuffs = skinBuffs,
            highScore = highScore,
            sceneName = sceneName
        };

        // Pushes the potion upgrade into a static on ItemSpawner, where it stays until the next
        // call to this method.
        ItemSpawner.posionIncrease = upgrades["posion"];

        generateData = data;

        // Only "StageScene" fires OnInitialStart and gets maxResCount resurrections. The else
        // branch passes 0, so life is 0 and the first death goes straight to GameOver.
        if (sceneName == "StageScene")
        {
            if (OnInitialStart != null)
                OnInitialStart(data);

            globalData = new StageManager.GlobalData(maxResCount, tier, globalPlayerGem, globalPlayerGold);
        }
        else
        {
            globalData = new StageManager.GlobalData(0, tier, globalPlayerGem, globalPlayerGold);
        }

        return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Advances an ongoing run. Only the tier changes, generateData and globalData are kept, and
    /// "StageScene" is loaded synchronously whatever generateData.sceneName holds.
    /// </summary>
    public static void StartStage(Tier tier)
    {
        TimeManager.Clear();

        generateData.tier = tier;
        SceneManager.LoadScene("StageScene");
    }

    void Awake()
    {
        TimeManager.Clear();
        // The curtain starts fully covering the screen and fades to transparent over 2.5 s.
        blackCurtain.gameObject.SetActive(true);
        blackCurtain.DOFade(0, 2.5f);

		System.GC.Collect();

        // Paired with the removal in OnDestroy. Pause and PauseClose swap which of the two the
        // back button calls.
        InputManager.AddBackButtonEvent(Pause);

        AudioManager.PlayMusic("bgm_battle", 0.3f);
    }

    void OnDestroy()
    {
        InputManager.RemoveBackButtonEvent(Pause);
    }

    void Start()
    {
        Generate();
    }

    /// <summary>
    /// Needs a Stage in the loaded scene and the statics set by StartStage.
    /// </summary>
    public void Generate()
    {
        stage = FindObjectOfType<Stage>();

        GameObjectPoolingSystem.Clear();

        // generate champion
        champion = Champion.Generate(generateData.championId, generateData.skinId,
            new Champion.UpgradeValue { hp = generateData.upgrades["hp"], damage = generateData.upgrades["damage"], cooltime = generateData.upgrades["cooltime"], magnetic = generateData.upgrades["magnetic"] });

        Analytics.CustomEvent($"START] {champion.id}_{generateData.tier}");

        // Shifts the champion 3 units right of where Champion.Generate placed it.
        champion.transform.position += Vector3.right * 3;

        // Reapplies buffs collected in earlier tiers of this run, because globalData survives the
        // scene reload.
        foreach (var buff in globalData.buffs)
            champion.AddBuff(buff);

        // life is maxResCount - resCount. With maxResCount 2, the first two deaths offer
        // resurrection (life 2, then 1) and the third calls GameOver. The dialog is told whether
        // the champion's stored gold covers the tier's coin cost and whether an ad can be shown,
        // and it receives AdRes, CoinRes and GameOver as its choices.
        champion.OnDead += () =>
         {
             if (0 < globalData.life)
             {
                 var resCoin = TierTable.GetResCoin(generateData.tier);
                 var isCoinAvaliable = resCoin <= SingletonComponent<Player>.instance.GetChampion(generateData.championId).gold;
                 var isAdAvaliable = SingletonComponent<AdManager>.instance.canShow;

                 resDialog.Float(globalData.resCount, maxResCount, resCoin, isCoinAvaliable, isAdAvaliable, AdRes, CoinRes, GameOver);
             }
             else
             {
                 GameOver();
             }
         };


        // Skin buffs are applied directly and are not stored in globalData.buffs.
        if (generateData.skinBuffs != null)
            generateData.skinBuffs.ForEach(champion.AddBuff);

        // set champion control
        InitChampionController(champion);

        // set camera to champion
        ProCamera2D.Instance.AddCameraTarget(champion.transform, 1, 0, 0, new Vector2(3f, 0));

        // Only tier stages get the tier and pass their acquired buffs into the run's buff set
        // through AddStageBuff.
        if (stage is TierStage)
        {
            // generate tier stage
            var tierStage = (TierStage)stage;

            tierStage.SetTier(generateData.tier);
            tierStage.OnAcquireBuff += bf => AddStageBuff(bf);
        }

        // initialize stage
        stage.Initialize(globalData, champion);
        stage.OnClear += OnStageClear;

        if (OnLoadStage != null)
            OnLoadStage(stage);

        // release memory
        System.GC.Collect();
    }

    void InitChampionController(Champion champion)
    {
        gamePad.OnPressLeft += champion.MoveLeft;
        gamePad.OnPressRight += champion.MoveRight;
        gamePad.OnStop += champion.Stop;
        gamePad.OnPressJump += champion.Jump;
        gamePad.OnPressDownA += champion.PressAttack;
        gamePad.OnPressUpA += champion.ReleaseAttack;
        gamePad.OnPressPosion += champion.UsePosionItem;
        gamePad.OnPressU += () => champion.SkillU();
    }

    void Update()
    {

    }

    void OnStageClear()
    {
        if (OnClearStage != null)
            OnClearStage(stage);

        // Quest stages, the tutorial included, return here: the curtain fades at 3 s and Exit runs
        // at 4 s, with no shake, heal or StageEndEvent. The other stages fall through to the 4 s
        // fade and 5 s close below, and tier stages log analytics first.
        if (stage is QuestStage)
        {
            Action StartClearAnimation = () => blackCurtain.DOFade(1, 1f);
            Action ChangeUI = () => Exit();

            StartCoroutine(Extension_Coroutine.After(StartClearAnimation, 3));
            StartCoroutine(Extension_Coroutine.After(ChangeUI, 4));
            return;
        }
        else if (stage is TierStage)
        {
            Analytics.CustomEvent($"STAGE_CLEAR] {champion.id}_{generateData.tier}",
                new Dictionary<string, object>
                {
                    { "gold", stage.stageGold },
                    { "elapsed time", stage.stageElapsedTime },
                });
        }

        Camera.main.DOShakePosition(.6f, .4f, 100, 90, true);

        // Sends the end analytics once. Later calls from GameOver or GameEnd are skipped by the
        // stageEndEvent flag.
        StageEndEvent();

        // For Challenger there is no fade, and at 5 s the clear dialog shows score and high score
        // instead of loading another tier.
        if (generateData.tier != Tier.Challenger)
        {
            Action FadeCurtain = () => blackCurtain.DOFade(1, 1f);
            StartCoroutine(Extension_Coroutine.After(FadeCurtain, 4));
        }

        // Restores the champion during the wait before the next stage loads.
        champion.Heal(100000);

        Action Close = () =>
        {
            if (generateData.tier == Tier.Challenger)
                gameClearDialog.Float(globalData.score, generateData.highScore, Exit);
            else
            {
                // Moves to the next enum value. StartStage(Tier) then keeps the same run data and
                // reloads StageScene.
                ++generateData.tier;
                StartStage(generateData.tier);
            }
        };

        StartCoroutine(Extension_Coroutine.After(Close, 5));
    }

    /// <summary>
    /// Makes the StageEndEvent analytics go out at most once per StageManager instance.
    /// </summary>
    private bool stageEndEvent;

    void StageEndEvent()
    {
        if (stageEndEvent)
            return;

        stageEndEvent = true;

        Analytics.CustomEvent($"STAGE_END] {champion.id}_{generateData.tier}",
            new Dictionary<string, object>
            {
                { "gold", stage.stageGold },
                { "elapsed time", stage.stageElapsedTime },
            });
    }

    /// <summary>
    /// Charges the tier's resurrection cost to the champion's stored gold, not to globalData.gold,
    /// and then revives.
    /// </summary>
    void CoinRes()
    {
        Analytics.CustomEvent($"REVIVE] {champion.id}_{generateData.tier}",
            new Dictionary<string, object>
            {
                { "life", globalData.life },
                { "type", "gold" },
            });

        var resCoin = TierTable.GetResCoin(generateData.tier);
        var playerChampion = SingletonComponent<Player>.instance.GetChampion(champion.id);
        playerChampion.SpendGold(resCoin);

        Res();
    }

    /// <summary>
    /// The revive runs only through the callback passed to AdManager.Show.
    /// </summary>
    void AdRes()
    {
        Analytics.CustomEvent($"REVIVE] {champion.id}_{generateData.tier}",
            new Dictionary<string, object>
            {
                { "life", globalData.life },
                { "type", "ad" },
            });

        AdManager.Show(Res);
    }

    /// <summary>
    /// Each revive raises resCount, which lowers life by one.
    /// </summary>
    void Res()
    {
        champion.Invinsible(3);
        ++globalData.resCount;
        champion.Resurrection();
    }

    /// <summary>
    /// The dialog offers Retry and Exit. Both call GameEnd again, and that second call does
    /// nothing.
    /// </summary>
    void GameOver()
    {
        Analytics.CustomEvent($"GAME_OVER] {champion.id}_{generateData.tier}");

        StageEndEvent();
        GameEnd();
        TimeManager.Clear();

        gameOverDialog.Float(generateData.tier, globalData.gold, generateData.highScore, globalData.score,
            Retry, Exit);
    }

    /// <summary>
    /// GameEnd is called from GameOver, Retry, Exit and the pause menu; this flag makes the elapsed
    /// time and OnGameEnd report only once.
    /// </summary>
    private bool isEnd;

    void GameEnd()
    {
        if (isEnd)
            return;

        isEnd = true;

        StageEndEvent();

        // startingTime is set when StartStage(..., sceneName) builds GlobalData, so this measures
        // the whole run across tier reloads.
        var time = Time.time - globalData.startingTime;
        SingletonComponent<Player>.instance.Elapsed(time);

        if (OnGameEnd != null)
            OnGameEnd(generateData.championId, generateData.tier, globalData.gold, globalData.gem, globalData.score);
    }

    private bool isPaused;

    /// <summary>
    /// A second call while paused does nothing. Time is frozen with timeScale 0, and the back
    /// button is switched to PauseClose.
    /// </summary>
    public void Pause()
    {
        if (isPaused)
            return;

        isPaused = true;
        Time.timeScale = 0;
        InputManager.RemoveBackButtonEvent(Pause);
        InputManager.AddBackButtonEvent(PauseClose);
        pausePanel.Float();
    }

    public void PauseClose()
    {
        isPaused = false;
        InputManager.RemoveBackButtonEvent(PauseClose);
        InputManager.AddBackButtonEvent(Pause);
        Time.timeScale = 1;
        pausePanel.Close();
    }

    /// <summary>
    /// Asks for confirmation through the dialog. It unpauses before leaving, so timeScale is back
    /// at 1 for the next scene.
    /// </summary>
    public void PauseRetry()
    {
        dialog.Float(Translator.GetText("ask_retry"),
            () => { PauseClose(); GameEnd(); Retry(); TimeManager.Clear(); }, null);
    }

    public void PauseExit()
    {
        dialog.Float(Translator.GetText("ask_exit"),
            () => { PauseClose(); GameEnd(); Exit(); TimeManager.Clear(); }, null) ;
    }

    void Retry()
    {
        TimeManager.Clear();

        // A retry starts from the tier the run began at, capped at Platinum.
        var retryTier = (Tier)Mathf.Min((int)generateData.startedTier, (int)Tier.Platinum);

        // Keeps the run's scene name, so an event stage retries in its own scene. For example, a
        // start tier whose enum value is above Platinum retries at Platinum, and any other start
        // tier retries at itself.
        StartStage(retryTier, generateData.championId, generateData.skinId, generateData.sceneName);
        GameEnd();
    }

    /// <summary>
    /// Ends the run and returns to the store scene.
    /// </summary>
    void Exit()
    {
        TimeManager.Clear();
        GameEnd();
        SceneManager.LoadScene("StoreScene");
    }

    /// <summary>
    /// Records the equipment id so that HasEquipment reports it, then applies the buff like any
    /// stage buff.
    /// </summary>
    public static void AddEquipment(Buff buff, string equipmentId)
    {
        globalData.AddEquipment(equipmentId);
        AddStageBuff(buff);
    }

    /// <summary>
    /// Shows a localized toast whose name parameter is read lazily from the buff. It stores the
    /// buff so Generate reapplies it in later tiers, then adds it to the current champion through
    /// the instance. A buff already in the HashSet leaves the set unchanged, but champion.AddBuff
    /// is still called.
    /// </summary>
    public static void AddStageBuff(Buff buff)
    {
        var getBuff = new TransString(Translator.GetText("get_bf"));
        getBuff.AddParam("name", () => buff.GetName());
        Toast.Float(getBuff);

        globalData.buffs.Add(buff);
        AudioManager.PlaySound("buff");
        StageManager.instance.champion.AddBuff(buff);
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Per-run state kept across tier reloads: resurrections, score, buffs and equipment. gold and
    /// gem count what was collected during the run; they start at 0 and are separate from the
    /// stored currencies in storeGem and storeGold.
    /// </summary>
    public class GlobalData
    {
        public readonly int maxResCount;
        public readonly Tier startTier;
        public readonly float startingTime;

        public int gem { get; private set; }
        public int gold { get; private set; }

        public Credit storeGem { get; private set; }
        public Credit storeGold { get; private set; }

        public int resCount;
        public int life => maxResCount - resCount;

        public int score;

        public HashSet<Buff> buffs;
        public HashSet<string> equipments;

        public GlobalData(int maxResCount, Tier startTier, Credit playerGem, Credit championGold)
        {
            this.startTier = startTier;
            this.maxResCount = maxResCount;
            this.resCount = 0;

            startingTime = Time.time;

            buffs = new HashSet<Buff>();
            equipments = new HashSet<string>();

            storeGem = playerGem;
            storeGold = championGold;
        }

        public bool HasEquipment(string id)
        {
            return equipments.Contains(id);
        }

        public void AddEquipment(string itemId)
        {
            equipments.Add(itemId);
        }

        public void GetCoin()
        {
            ++gold;
        }

        /// <summary>
        /// Subtracts the amount from the run's gold only; the stored currencies are left alone.
        /// </summary>
        public void SpendCoin(int gold)
        {
            Debug.Log("Spend GLobal " + this.gold + "," + gold);
            this.gold -= gold;
            Debug.Log(this.gold);
        }

        public void GetGem()
        {
            ++gem;
        }

    }
}
