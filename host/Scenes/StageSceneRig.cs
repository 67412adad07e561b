/*
 * Builds a stage scene's non-stage objects in code and connects them to the Stage passed in. Each
 * public step (Camera, Services, Background, Hud) creates a root or children and fills component
 * fields by name through chained With calls. Finish then wires and switches on the roots. Hud
 * needs the stage and, for the scrolling background, a Services root, which it creates itself if
 * Services was not called first. Panels and dialogs that must start hidden are collected in
 * `closed` while being built and are switched off in Finish before any root is activated.
 * StoreItemButtons gives each cloned shop row its purchase bindings and a tappable name.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every stage scene holds besides its Stage: the camera, the HUD (UI_Stage, UI_Monster,
/// GamePad, dialogs, shop, pause), the shared services (DamageText, PoolingSystem, "Boss Appear",
/// scrolling background) and the StageManager. Objects are named so `tap &lt;name&gt;` reaches them.
/// </summary>
public sealed class StageSceneRig
{
    /// <summary>
    /// The roots that Finish wires and activates; any left null because its step was not called is
    /// skipped there.
    /// </summary>
    public GameObject cameraRoot, stageRoot, hud, services, managerRoot;
    public Stage stage;
    public StageManager manager;
    public GamePad pad;
    public GameObject attackButton, ultimateButton;
    public UI_Monster monsterUI;
    public FloatingDialog dialog;
    public Text tierText;
    public Image tierIcon;

    /// <summary>Objects to switch off after wiring (closed panels and dialogs).</summary>
    readonly List<GameObject> closed = new List<GameObject>();

    /// <summary>
    /// The stage's own GameObject serves as the stage root, so Background adds children to it and
    /// Finish activates it with the other roots.
    /// </summary>
    public StageSceneRig(Stage stage)
    {
        this.stage = stage;
        stageRoot = stage.gameObject;
    }

    // ------------------------------------------------------------------ camera and services

    public void Camera()
    {
        cameraRoot = Build.Root("Main Camera");
        cameraRoot.tag = "MainCamera";
        // The camera is placed at (6, 3, -10) with an orthographic half-height of 6 units; the
        // numeric boundaries component is added but switched off.
        cameraRoot.transform.position = new Vector3(6, 3, -10);
        var cam = cameraRoot.AddComponent<Camera>();
        cam.orthographicSize = 6f;
        cameraRoot.AddComponent<ProCamera2D>();
        cameraRoot.AddComponent<ProCamera2DShake>();
        cameraRoot.AddComponent<ProCamera2DNumericBoundaries>().UseNumericBoundaries = false;
        cameraRoot.AddComponent<CameraVisibility>();
    }

    public void Services()
    {
        services = Build.Root("Services");

        var damage = Build.Child(services, "DamageText");
        // The damage text prefab is built once and cached, so every rig hands DamageText the same
        // prefab object.
        damage.AddComponent<DamageText>().With("prefab", DamageTextPrefab());

        // The pooling system starts with an empty pre-spawn table.
        Build.Child(services, "PoolingSystem").AddComponent<PoolingSystem>()
            .With("preSpawnCounts", new Dictionary<PoolableObject, int>());

        // BossEvent finds this by name, shows the boss's name on its Text during the intro.
        var appear = Build.Child(services, "Boss Appear");
        appear.AddComponent<Animator>();
        Build.Label(appear, "Boss Name", "");
    }

    /// <summary>The stage's own children: the jungle-fading background.</summary>
    public void Background()
    {
        var bg = Build.Child(stageRoot, "Background");
        var jungle = Build.Child(bg, "Jungle");
        Prefabs.Look(Build.Child(jungle, "Jungle Trees"), "Sprites/Backgrounds/bg_jungle_trees");
        Prefabs.Look(Build.Child(jungle, "Jungle Grass"), "Sprites/Backgrounds/bg_jungle_grass");
        // BackgroundHandler gets the jungle group and a fading time of 1.
        bg.AddComponent<BackgroundHandler>().With("jungleFadingTime", 1f).With("jungle", jungle);
        // The stage's platformInterval is set to 0, the same value the StageManager receives in
        // Hud.
        stage.With("platformInterval", 0f);
    }

    /// <summary>
    /// Two copies of the sky sit side by side under one "Backgrounds" strip; the component is
    /// returned so Hud can pass it to the StageManager.
    /// </summary>
    ScrollingBackground Scrolling()
    {
        var go = Build.Child(services, "Scrolling Background");
        var strip = Build.Child(go, "Backgrounds");
        var left = Prefabs.Look(Build.Child(strip, "Left"), "Sprites/Backgrounds/bg_sky");
        // A new sprite with 20 by 12 bounds replaces the one Look assigned. The right copy reuses
        // it and is placed 20 units over, exactly one sprite width, so the two edges meet.
        left.sprite = new Sprite("bg_sky") { bounds = new Bounds(Vector3.zero, new Vector3(20, 12, 0)) };
        var right = Prefabs.Look(Build.Child(strip, "Right"), "Sprites/Backgrounds/bg_sky");
        right.sprite = left.sprite;
        right.transform.localPosition = new Vector3(20, 0, 0);
        return go.AddComponent<ScrollingBackground>().With("rate", 0.3f).With("backgrounds", strip.transform).With("left", left);
    }

    // ------------------------------------------------------------------ HUD

    public void Hud(bool withStore = true)
    {
        hud = Build.Root("HUD");
        // The HUD root gets a RectTransform before any children are added under it.
        hud.AddComponent<RectTransform>();

        // Tier panel (TierStage.SetTier fills it; StageUILoader plays it).
        var tierPanel = Build.Child(hud, "Tier Panel");
        tierPanel.AddComponent<CanvasGroup>();
        var tierAnimator = tierPanel.AddComponent<Animator>();
        tierPanel.AddComponent<Image>().sprite = Prefabs.Sprite("Sprites/UI/ui_tier_panel");
        // The tier icon and name are kept in fields; only a TierStage receives them, further down.
        tierIcon = Build.Add<Image>(tierPanel, "Tier Icon");
        tierText = Build.Add<Text>(tierPanel, "Tier Name");

        // UIStage returns the Top Bar rather than the UI_Stage object, so the loader below
        // animates just the bar together with the tier panel.
        var topBar = UIStage();
        monsterUI = MonsterUI();

        // The pause button is bound at the end of Hud, once the StageManager exists.
        var pause = Build.Btn(hud, "Pause Button");
        Pad();

        // Stage clear banner (Stage.clearAnimator) and the opening curtain (StageManager).
        var clear = Build.Child(hud, "Stage Clear");
        clear.AddComponent<Animator>();
        // Every stage gets the monster UI and the clear animator; only a TierStage also gets the
        // tier icon and text.
        stage.With("monsterUI", monsterUI).With("clearAnimator", clear.GetComponent<Animator>());
        if (stage is TierStage) stage.With("tierIcon", tierIcon).With("tierText", tierText);

        var loader = Build.Child(hud, "StageUILoader").AddComponent<StageUILoader>();
        loader.With("tierPanelAnimator", tierAnimator).With("targets", new[] { topBar, tierPanel })
              .With("staringTime", 0.5f).With("loadingSize", 1.5f).With("srcToMidTime", 0.3f)
              .With("midAlpha", 0.8f).With("MidToDstTime", 0.2f).With("interval", 0.1f);

        dialog = Dialog();
        // When withStore is false, no purchase dialog or shop is made, purchase stays null, and
        // the sibling reordering below skips it.
        var purchase = withStore ? PurchaseDialog() : null;
        if (withStore) Store(purchase);

        var res = ResurrectionDialog();
        var gameOver = GameOverDialog();
        var gameClear = GameClearDialog();
        var pausePanel = PausePanel();
        // The curtain is created here and moved to the last sibling once all other HUD children
        // exist.
        var curtain = Build.Add<Image>(hud, "Black Curtain");

        // Hud can run without Services; in that case this creates the root, so the scrolling
        // background has a parent and Finish still wires and activates it.
        services = services ?? Build.Root("Services");
        var scrolling = Scrolling();

        managerRoot = Build.Root("StageManager");
        manager = managerRoot.AddComponent<StageManager>();
        // The manager receives the pad, HUD panels and dialogs made above, so it has to be built
        // after all of them; its platformHolder is the stage root.
        manager.With("deadingTime", 2f).With("gamePad", pad).With("monsterUI", monsterUI).With("resDialog", res)
               .With("gameOverDialog", gameOver).With("gameClearDialog", gameClear).With("scrollingBackground", scrolling)
               .With("pausePanel", pausePanel).With("blackCurtain", curtain).With("dialog", dialog)
               .With("platformInterval", 0f).With("platformHolder", stageRoot.transform);

        // Drawn last = on top: the dialogs above the shop and the pause panel, the curtain above all.
        if (purchase != null) purchase.transform.SetAsLastSibling();
        // Each SetAsLastSibling moves its object to the end in call order: purchase first, then
        // dialog, then curtain. The children therefore end with purchase, dialog, curtain, and the
        // curtain is drawn over everything.
        dialog.transform.SetAsLastSibling();
        curtain.transform.SetAsLastSibling();

        // The pause panel's buttons are bound here rather than in PausePanel, because they call
        // the manager, which did not exist yet when the panel was made.
        pause.onClick.AddListener(manager.Pause);
        var m = manager;
        Build.Btn(pausePanel.gameObject, "Resume", m.PauseClose);
        Build.Btn(pausePanel.gameObject, "Pause Retry", m.PauseRetry);
        Build.Btn(pausePanel.gameObject, "Pause Exit", m.PauseExit);
    }

    GameObject UIStage()
    {
        var go = Build.Child(hud, "UI_Stage");
        var top = Build.Child(go, "Top Bar");
        top.AddComponent<CanvasGroup>();
        top.AddComponent<Image>().sprite = Prefabs.Sprite("Sprites/UI/ui_top_bar");
        // UI_Stage sits on the UI_Stage object, while its gold, score, map slider and face image
        // live under the Top Bar child.
        var ui = go.AddComponent<UI_Stage>();

        var slot = Build.Child(go, "Item Slot");
        var hp = Build.Child(go, "HP");
        var hpFill = Build.Add<Image>(hp, "HP Fill");
        hpFill.sprite = Prefabs.Sprite("Sprites/UI/ui_hp_fill");
        var hpBar = hp.AddComponent<HPBar>().With("fillImage", hpFill);

        // Each With call creates the child it names and fills one field; the combo, both skills
        // and the buff prefab are built by helpers.
        ui.With("goldText", Build.Label(top, "Gold", "0"))
          .With("scoreText", Build.Label(top, "Score", ""))
          .With("mapSlider", Build.Add<Slider>(top, "Map Progress"))
          .With("championImage", Build.Add<Image>(top, "Champion Face"))
          .With("itemImage", Build.Add<Image>(slot, "Posion Item"))
          .With("ui_combo", Combo(go))
          .With("ui_skillB", Skill(go, "Skill B"))
          .With("ui_skillU", Skill(go, "Skill U"))
          .With("damagedImage", Build.Add<Image>(go, "Damaged"))
          .With("minHpRate", 0.3f).With("maxDamageFade", 0.5f).With("damageFade", 0.3f).With("damageFadingTime", 0.2f)
          .With("hpBar", hpBar)
          .With("buffHolder", Build.Child(go, "Buffs").transform)
          .With("buffPrefab", BuffPrefab());
        // The Top Bar is returned so the StageUILoader can target it.
        return top;
    }

    static UI_Combo Combo(GameObject parent)
    {
        var go = Build.Child(parent, "Combo");
        var ui = go.AddComponent<UI_Combo>();
        var count = Build.Label(go, "Combo Count", "");
        var word = Build.Label(go, "Combo Word", "COMBO");
        // Both combo texts start switched off.
        count.gameObject.SetActive(false);
        word.gameObject.SetActive(false);
        return ui.With("comboIntText", count).With("comboStringText", word)
                 .With("guageImage", Build.Add<Image>(go, "Combo Gauge"))
                 .With("fireAnimaor", Build.Child(go, "Combo Fire").AddComponent<Animator>());
    }

    static UI_Skill Skill(GameObject parent, string name)
    {
        var go = Build.Child(parent, name);
        return go.AddComponent<UI_Skill>()
            .With("chargedColor", Color.white).With("chargingColor", new Color(0.5f, 0.5f, 0.5f, 1f))
            .With("guageImage", Icon(go, name + " Gauge", "Sprites/UI/ui_skill_" + name.Substring(name.Length - 1).ToLower()))
            .With("guageText", Build.Label(go, name + " Percent", ""))
            .With("guageDuring", 0.2f);
    }

    static Image Icon(GameObject parent, string name, string sprite)
    {
        var image = Build.Add<Image>(parent, name);
        image.sprite = Prefabs.Sprite(sprite);
        return image;
    }

    UI_Monster MonsterUI()
    {
        var go = Build.Child(hud, "UI_Monster");
        var hp = Build.Child(go, "Monster HP");
        var ui = go.AddComponent<UI_Monster>()
            .With("monsterImage", Build.Add<Image>(go, "Monster Face"))
            .With("hpBar", hp.AddComponent<HPBar>().With("fillImage", Icon(hp, "Monster HP Fill", "Sprites/UI/ui_hp_fill")));
        // The monster panel starts hidden because it goes into the closed list.
        closed.Add(go);
        return ui;
    }

    void Pad()
    {
        var go = Build.Child(hud, "GamePad");
        pad = go.AddComponent<GamePad>();
        var p = pad;
        Build.Btn(go, "Jump", p.PressJump);
        // One tap of the attack button presses and releases skill A in the same call.
        attackButton = Build.Btn(go, "Attack Button", () => { p.PressSkillA(); p.PressUpSkillA(); }).gameObject;
        ultimateButton = Build.Btn(go, "Ultimate Button", p.PressSkillU).gameObject;
        Build.Btn(go, "Posion Button", p.PressPosion);
    }

    // ------------------------------------------------------------------ dialogs

    FloatingDialog Dialog()
    {
        var go = Build.Child(hud, "Dialog");
        var d = go.AddComponent<FloatingDialog>();
        // The shared dialog can be closed with the back button; it starts hidden through the
        // closed list.
        d.With("useBackButtonClose", true)
         .With("titleText", Build.Label(go, "Dialog Title", ""))
         .With("contextText", Build.Label(go, "Dialog Message", ""));
        Build.Btn(go, "Dialog Accept", d.Accept);
        Build.Btn(go, "Dialog Reject", d.Reject);
        closed.Add(go);
        return d;
    }

    PurchaseDialog PurchaseDialog()
    {
        var go = Build.Child(hud, "PurchaseDialog");
        var d = go.AddComponent<PurchaseDialog>();
        // Built like Dialog, plus a CreditText showing the price.
        d.With("useBackButtonClose", true)
         .With("titleText", Build.Label(go, "Purchase Title", ""))
         .With("contextText", Build.Label(go, "Purchase Message", ""))
         .With("creditText", CreditText(go, "Purchase Price"));
        Build.Btn(go, "Purchase Accept", d.Accept);
        Build.Btn(go, "Purchase Reject", d.Reject);
        closed.Add(go);
        return d;
    }

    /// <summary>
    /// Makes a child carrying CreditText, with an icon and an amount label named after it, e.g.
    /// "Purchase Price Icon" and "Purchase Price Amount".
    /// </summary>
    static CreditText CreditText(GameObject parent, string name)
    {
        var go = Build.Child(parent, name);
        return go.AddComponent<CreditText>()
            .With("image", Build.Add<Image>(go, name + " Icon"))
            .With("text", Build.Label(go, name + " Amount", ""));
    }

    /// <summary>The stage shop (opened by the ItemStore portal of Platform Set 2).</summary>
    void Store(PurchaseDialog purchase)
    {
        var go = Build.Child(hud, "UI_ItemStore");
        var store = go.AddComponent<UI_ItemStore>();
        var panelGo = Build.Child(go, "Store Panel");
        // The shop panel is a FloatingMessage, and its close button calls that panel's Close.
        var panel = panelGo.AddComponent<FloatingMessage>().With("messageText", Build.Label(panelGo, "Store Title", "Shop"));

        var owner = Build.Child(panelGo, "Store Owner");
        var ownerText = Build.Label(owner, "Store Owner Script", "");
        var items = Build.Child(panelGo, "Store Items");

        var template = Build.Child(panelGo, "Store Item");
        // The template row's UI_StoreItem; the store receives it as itemTemplate and clones it per
        // item.
        var ui = template.AddComponent<UI_StoreItem>();
        var check = Build.Label(template, "Purchased", "v");
        var priceGem = Build.Label(template, "Price Gem", "");
        var priceGold = Build.Label(template, "Price Gold", "");
        ui.With("itemImage", Build.Add<Image>(template, "Item Image"))
          .With("nameText", Build.Label(template, "Item Name", ""))
          .With("contentText", Build.Label(template, "Item Content", ""))
          .With("checkObjects", new[] { check.gameObject })
          .With("priceObjects", new[] { priceGem.gameObject, priceGold.gameObject })
          .With("price_gem", priceGem).With("purchaseButton_gem", Build.Btn(template, "Buy Gem"))
          .With("price_gold", priceGold).With("purchaseButton_gold", Build.Btn(template, "Buy Gold"));
        // Every clone of the template carries StoreItemButtons, which binds that clone's buy
        // buttons.
        template.AddComponent<StoreItemButtons>();

        Build.Btn(panelGo, "Store Close", panel.Close);

        store.With("scriptObject", owner).With("scriptText", ownerText)
             .With("gemText", CreditText(panelGo, "Store Gem")).With("goldText", CreditText(panelGo, "Store Gold"))
             .With("itemHolder", items.transform).With("itemTemplate", ui).With("panel", panel)
             .With("purchaseDialog", purchase).With("dialog", dialog);
        // The panel, the owner's script and the template start hidden, while the UI_ItemStore
        // object itself stays active.
        closed.Add(panelGo);
        closed.Add(owner);
        closed.Add(template);
    }

    ResurrectionDialog ResurrectionDialog()
    {
        var go = Build.Child(hud, "ResurrectionDialog");
        var d = go.AddComponent<ResurrectionDialog>();
        var panelGo = Build.Child(go, "Revive Panel");
        // The "no ad" label is passed as a GameObject, not as its Text.
        var noAd = Build.Label(panelGo, "No Ad", "no ad available");
        d.With("panel", panelGo.AddComponent<FloatingUI>())
         .With("titleText", Build.Label(panelGo, "Revive Title", ""))
         .With("contentText", Build.Label(panelGo, "Revive Content", ""))
         .With("goldText", Build.Label(panelGo, "Revive Price", ""))
         .With("noADText", noAd.gameObject)
         .With("adCoinButton", Build.Btn(panelGo, "Revive Ad", d.ResAsAd))
         .With("resCoinButton", Build.Btn(panelGo, "Revive Coin", d.ResAsCoin));
        Build.Btn(panelGo, "Revive Exit", d.Exit);
        closed.Add(panelGo);
        return d;
    }

    GameOverDialog GameOverDialog()
    {
        var go = Build.Child(hud, "GameOverDialog");
        var d = go.AddComponent<GameOverDialog>();
        var panelGo = Build.Child(go, "GameOver Panel");
        // The game-over panel is a FloatingUI; the trailing values set its delay, gold count-up
        // time, tier scale and tier time.
        d.With("panel", panelGo.AddComponent<FloatingUI>())
         .With("tierImage", Build.Add<Image>(panelGo, "GameOver Tier Icon"))
         .With("tierText", Build.Label(panelGo, "GameOver Tier", ""))
         .With("goldText", Build.Label(panelGo, "GameOver Gold", ""))
         .With("highScoreText", Build.Label(panelGo, "GameOver High Score", ""))
         .With("scoreText", Build.Label(panelGo, "GameOver Score", ""))
         .With("preDelay", 1f).With("goldDuring", 0.5f).With("tierScale", 2f).With("tierDuring", 0.2f);
        Build.Btn(panelGo, "GameOver Retry", d.Retry);
        Build.Btn(panelGo, "GameOver Exit", d.Exit);
        closed.Add(panelGo);
        return d;
    }

    GameClearDialog GameClearDialog()
    {
        var go = Build.Child(hud, "GameClearDialog");
        var d = go.AddComponent<GameClearDialog>();
        var panelGo = Build.Child(go, "Clear Panel");
        // The clear panel's FloatingMessage is both the dialog's message and the target of the
        // close button.
        var message = panelGo.AddComponent<FloatingMessage>().With("messageText", Build.Label(panelGo, "Clear Message", ""));
        d.With("message", message)
         .With("tierText", Build.Label(panelGo, "Clear Tier", ""))
         .With("scoreText", Build.Label(panelGo, "Clear Score", ""))
         .With("highScoreText", Build.Label(panelGo, "Clear High Score", ""))
         .With("preDelay", 1f).With("killDuring", 1f);
        Build.Btn(panelGo, "Clear Close", message.Close);
        closed.Add(panelGo);
        return d;
    }

    FloatingMessage PausePanel()
    {
        var go = Build.Child(hud, "Pause Panel");
        var m = go.AddComponent<FloatingMessage>().With("messageText", Build.Label(go, "Pause Title", "Paused"));
        // The settings sit in the pause panel; their SettingPanel is on the HUD, so it applies the
        // saved camera shake when the stage loads.
        StoreSceneBuilder.SettingControls(hud.AddComponent<SettingPanel>(), go);
        // The pause panel starts hidden through the closed list.
        closed.Add(go);
        return m;
    }

    // ------------------------------------------------------------------ prefabs used by the HUD

    static UI_Buff buffPrefab;
    static DamageTextInstance damagePrefab;

    /// <summary>
    /// The static field keeps the buff prefab, so only the first call in the process creates and
    /// wires it; later rigs reuse it.
    /// </summary>
    static UI_Buff BuffPrefab()
    {
        if (buffPrefab != null) return buffPrefab;
        var root = Engine.NewPrefab("UI_Buff");
        root.AddComponent<RectTransform>();
        var panel = Build.Child(root, "Buff Panel");
        panel.AddComponent<RectTransform>();
        buffPrefab = root.AddComponent<UI_Buff>()
            .With("buffImage", Build.Add<Image>(root, "Buff Icon"))
            .With("timer", Build.Add<Image>(root, "Buff Timer"))
            .With("buffPanel", panel.AddComponent<CanvasGroup>())
            .With("buffNameText", Build.Label(panel, "Buff Name", ""))
            .With("buffContentText", Build.Label(panel, "Buff Content", ""))
            .With("floatingTime", 1f).With("closingTime", 1f);
        // The prefab root is wired only after all its fields are set.
        Engine.Wire(root);
        return buffPrefab;
    }

    static DamageTextInstance DamageTextPrefab()
    {
        // Cached in the same way as the buff prefab.
        if (damagePrefab != null) return damagePrefab;
        var root = Engine.NewPrefab("Damage Text");
        damagePrefab = root.AddComponent<DamageTextInstance>()
            .With("text", Build.Label(root, "Damage", ""))
            .With("background", Build.Label(root, "Damage Shadow", ""))
            .With("movingDuring", 0.5f).With("movingDistance", 0.5f);
        // The shadow copy is hidden from the screen listing; the number shows once.
        Build.Get<Text>(damagePrefab, "background").enabled = false;
        Engine.Wire(root);
        return damagePrefab;
    }

    // ------------------------------------------------------------------ finishing

    /// <summary>
    /// Wires every root, closes the panels, then activates in the order the Awakes need: camera
    /// (Camera.main), services, the stage (UI_Stage finds it), the HUD, and the StageManager.
    /// </summary>
    public void Finish()
    {
        // The array order is also the activation order.
        var roots = new[] { cameraRoot, services, stageRoot, hud, managerRoot };
        // Wiring runs on every root before anything is activated.
        foreach (var r in roots) if (r != null) Engine.Wire(r);
        // Closed objects are switched off after wiring and before activation, so they are already
        // inactive when their roots come on.
        foreach (var go in closed) go.SetActive(false);
        foreach (var r in roots) if (r != null) r.SetActive(true);
    }
}

/// <summary>
/// Scene wiring for the shop's item template: each clone's buy buttons call
/// UI_ItemStore.Purchase with that clone (a scene file binds it per instance), and the clone is
/// renamed after its item so `tap Buy &lt;item id&gt;` reaches it.
/// </summary>
public class StoreItemButtons : MonoBehaviour
{
    /// <summary>
    /// Set only on clones; it stays null on the template, which lets Start skip it.
    /// </summary>
    UI_StoreItem ui;

    void Awake()
    {
        // The template itself sits under the store panel; clones are made at the scene root.
        if (transform.parent != null) return;
        ui = GetComponent<UI_StoreItem>();
        foreach (var field in new[] { "purchaseButton_gem", "purchaseButton_gold" })
            Build.Get<Button>(ui, field).onClick.AddListener(() => UI_ItemStore.instance.Purchase(ui));
    }

    void Start()
    {
        // Returns for the template, where ui is null, and for a row with no item.
        if (ui == null || ui.item == null) return;
        name = "Store Item " + ui.item.id;
        // Only the button of the item's currency is shown; it takes the short name.
        foreach (var field in new[] { "purchaseButton_gem", "purchaseButton_gold" })
        {
            var b = Build.Get<Button>(ui, field);
            // Example: for item id 7 with the gem button active and the gold button inactive, the
            // names become "Buy 7" and "purchaseButton_gold 7", so only the visible button answers
            // to "Buy 7".
            b.name = b.gameObject.activeSelf ? "Buy " + ui.item.id : field + " " + ui.item.id;
        }
    }
}
