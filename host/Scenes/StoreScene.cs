/*
 * Builds the lobby scene in code. A Lobby root holds UI_Player, and under it a private Builder
 * creates the top bar, champion roster, champion panel, quests, settings, prompts, shared dialogs,
 * speech dialog and loading screen, filling each component's fields by name. BuildScene fixes the
 * order: the parts are made, the root is wired, AfterWire binds objects that exist only after
 * wiring, the floating buttons are added, the collected hidden objects are switched off, and the
 * root is activated. Panels made before the shared dialogs queue their dialog references in
 * `late`, which Make runs once the dialogs exist. SettingControls is public so stage scenes can
 * reuse the same settings controls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby ("StoreScene"): UI_Player at the root with the roster, the selected champion's panel
/// (upgrades, tier box, skins, start tier, purchase), quests, settings, tutorials, prompts and the
/// shared dialogs. Objects are named after the fields that hold them; buttons are bound to the
/// handlers the scene binds.
/// </summary>
public static class StoreSceneBuilder
{
    /// <summary>
    /// Loads a sprite from Resources by file name under Sprites/UI.
    /// </summary>
    static Sprite UiSprite(string name) => Resources.Load<Sprite>("Sprites/UI/" + name);
    /// <summary>
    /// This is a property, so every read loads the click clip again through Resources.Load.
    /// </summary>
    static AudioClip Click => Resources.Load<AudioClip>("Sounds/button_click");

    public static void BuildScene()
    {
        LobbyScenes.Persistent();
        LobbyScenes.Camera();
        var root = Build.Root("Lobby");
        var lobby = root.AddComponent<UI_Player>();
        var builder = new Builder(root, lobby);
        // Make only creates objects and fills fields. AfterWire must come after Build.Wire,
        // because it reaches objects that wiring creates.
        builder.Make();
        Build.Wire(root);
        builder.AfterWire();
        LobbyScenes.FloatingButtons(root);
        // Hide runs after wiring and the floating buttons, just before activation, so the hidden
        // objects start switched off.
        builder.Hide();
        Build.Activate(root);
    }

    /// <summary>The settings' controls under go, wired to panel: volumes, camera shake, language.</summary>
    public static void SettingControls(SettingPanel panel, GameObject go)
    {
        // Each volume gets a translated label, a slider and a text, all created under go as fields
        // of panel.
        Build.TrLabel(go, "musicLabel", "ui_music");
        var music = Build.Make<Slider>(panel, "musicSlider", go);
        Build.Make<Text>(panel, "musicText", go);
        Build.TrLabel(go, "soundLabel", "ui_sound");
        var sound = Build.Make<Slider>(panel, "soundSlider", go);
        Build.Make<Text>(panel, "soundText", go);
        Build.Tr(Build.Make<Toggle>(panel, "shakeToggle", go).gameObject, "ui_camera_shake");
        Build.TrLabel(go, "languageLabel", "ui_language");
        var language = Build.Make<Dropdown>(panel, "languageDropdown", go);
        // Slider and dropdown changes go straight to the panel's setters through listeners added
        // in code.
        music.onValueChanged.AddListener(panel.SetMusicVolume);
        sound.onValueChanged.AddListener(panel.SetSoundVolume);
        language.onValueChanged.AddListener(panel.SelectLanguage);
    }

    /// <summary>The scene's parts, made in hierarchy (drawing) order.</summary>
    class Builder
    {
        readonly GameObject root;
        readonly UI_Player lobby;
        FloatingDialog dialog;
        FloatingMessage message;
        PurchaseDialog purchaseDialog;
        UI_Quest_Detail detail;
        SpeechDialog speech;
        /// <summary>
        /// Objects collected during building and switched off by Hide.
        /// </summary>
        readonly List<GameObject> hidden = new List<GameObject>();

        public Builder(GameObject root, UI_Player lobby)
        {
            this.root = root;
            this.lobby = lobby;
        }

        /// <summary>
        /// These thin forwards to Build keep the part methods short.
        /// </summary>
        static T Make<T>(Component owner, string field, GameObject parent, string name = null) where T : Component
            => Build.Make<T>(owner, field, parent, name);
        static GameObject Obj(Component owner, string field, GameObject parent) => Build.MakeObject(owner, field, parent);
        static GameObject Child(GameObject parent, string name) => Build.Child(parent, name);
        static GameObject Tr(GameObject go, string id) => Build.Tr(go, id);
        static GameObject TrLabel(GameObject parent, string name, string id) => Build.TrLabel(parent, name, id);
        static void Set(object target, string field, object value) => Build.Set(target, field, value);
        static Button Bind(GameObject go, Component target, string method, string arg = null) => Build.Bind(go, target, method, arg);

        /// <summary>
        /// Gives the button a ButtonClickSound that holds the button and the click clip.
        /// </summary>
        void ClickSound(Button b)
        {
            var s = b.gameObject.AddComponent<ButtonClickSound>();
            Set(s, "button", b);
            Set(s, "clip", Click);
        }

        /// <summary>A marker object (GameObject field) with a label so it shows on screen.</summary>
        GameObject Marker(Component owner, string field, GameObject parent, string text, bool startHidden)
        {
            var go = Obj(owner, field, parent);
            Build.Label(go, "label", text);
            // A marker created with startHidden true is switched off by Hide; otherwise it stays
            // visible.
            if (startHidden) hidden.Add(go);
            return go;
        }

        public void Make()
        {
            // The shared dialogs come last in the hierarchy (drawn on top); the panels made before
            // them get their references through `late`.
            TopBar();
            Roster();
            ChampionPanel();
            Quests();
            Settings();
            Prompts();
            var dialogs = Child(root, "dialogs");
            // The shared dialog also becomes the lobby's "dialog" field, while message and
            // purchaseDialog are plain children.
            dialog = Make<FloatingDialog>(lobby, "dialog", dialogs);
            message = Build.Add<FloatingMessage>(dialogs, "message");
            purchaseDialog = Build.Add<PurchaseDialog>(dialogs, "purchaseDialog");
            // The queued setters run here, when dialog, message and purchaseDialog are no longer
            // null. Speech and Loading come after them in the hierarchy, so they draw over the
            // dialogs.
            foreach (var act in late) act();
            Speech();
            Loading();
        }

        /// <summary>
        /// Each action reads the Builder's dialog fields when it runs, not when it is queued, so a
        /// panel made before the dialogs still gets the finished references.
        /// </summary>
        readonly List<System.Action> late = new List<System.Action>();

        void TopBar()
        {
            var bar = Child(root, "top");
            Make<Text>(lobby, "gemText", bar);
            var adGem = Make<Button>(lobby, "adGemButton", bar);
            Bind(adGem.gameObject, lobby, nameof(UI_Player.AdGem));
            ClickSound(adGem);
            Make<Text>(lobby, "adGemCreditText", adGem.gameObject);
            Make<Text>(lobby, "adGemTimeText", adGem.gameObject);

            // The quest list is created here in the top bar; Quests later finds it by type.
            var quest = Build.Add<UI_QuestList>(bar, "questList");
            var open = Build.Btn(bar, "btn_quest");
            Tr(open.gameObject, "ui_quest");
            Bind(open.gameObject, quest, nameof(UI_QuestList.Float));
            ClickSound(open);
            Set(open.gameObject.AddComponent<NavUIElement>(), "button", open);
            // The "!" flag on the quest button and the quest tutorial both start hidden.
            Marker(lobby, "questButtonFlag", open.gameObject, "!", true);
            Marker(lobby, "questTutorial", bar, "Your quest is here: tap the quest button.", true);

            var setting = Build.Btn(bar, "btn_setting");
            Tr(setting.gameObject, "ui_setting");
            // The settings button gets no handler here; Settings finds it by name and adds the
            // listener that opens the window.
            ClickSound(setting);
            Set(setting.gameObject.AddComponent<NavUIElement>(), "button", setting);
        }

        void Roster()
        {
            var holder = Child(root, "champions");
            var cards = new List<UI_ChampionCard>();
            // One card is made per champion id, in table order.
            foreach (var id in ChampionCardTable.GetChampionIds())
            {
                var card = Build.Add<UI_ChampionCard>(holder, "card_" + id);
                // The roster button selects the card it sits on.
                var b = Build.Ensure<Button>(card.gameObject);
                // The card variable is declared inside the loop, so each lambda captures its own
                // card and selects that one.
                b.onClick.AddListener(() => lobby.SelectChampion(card));
                cards.Add(card);
            }
            Set(lobby, "champions", cards.ToArray());
        }

        void ChampionPanel()
        {
            var panel = Child(root, "champion");
            Make<Image>(lobby, "championImage", panel);
            Make<Text>(lobby, "scoreText", panel);
            Make<Text>(lobby, "goldText", panel);
            var adGold = Make<Button>(lobby, "adGoldButton", panel);
            Bind(adGold.gameObject, lobby, nameof(UI_Player.AdGold));
            ClickSound(adGold);
            Make<Text>(lobby, "adGoldCreditText", adGold.gameObject);
            Make<Text>(lobby, "adGoldTimeText", adGold.gameObject);

            // Tier box: current tier icon and one icon per tier from Bronze up.
            var tierBox = Make<TierBox>(lobby, "tierBox", panel);
            tierBox.gameObject.AddComponent<Animator>();
            Make<Image>(tierBox, "currentTierImage", tierBox.gameObject);
            var tiers = new List<Image>();
            // The loop walks the enum from Bronze to Challenger inclusive and adds one image each
            // in that order, so the first entry of tierImages is Bronze.
            for (var t = Tier.Bronze; t <= Tier.Challenger; t++)
            {
                var img = Build.Add<Image>(tierBox.gameObject, "tier_" + t);
                img.sprite = SpriteStorage.GetTierIcon(t);
                tiers.Add(img);
            }
            Set(tierBox, "tierImages", tiers);
            Set(tierBox, "fadeOutValue", 0.3f);
            Bind(Child(tierBox.gameObject, "btn_reverse"), tierBox, nameof(TierBox.Reverse));

            // Upgrade rows, one per upgrade id in table order (the order SelectChampion fills them).
            var holder = Child(panel, "upgrades");
            var rows = new List<UI_Upgrade>();
            // Each row gets a locked panel with its unlock tier and a visible MAX marker; its
            // purchase button is bound later in AfterWire.
            foreach (var id in UpgradeTable.GetUpgradeIds())
            {
                var row = Build.Add<UI_Upgrade>(holder, "upgrade_" + id);
                var unlock = Obj(row, "unlockPanel", row.gameObject);
                Build.Label(unlock, "label", "locked until");
                Make<Text>(row, "unlockTierText", unlock);
                Marker(row, "maxImage", row.gameObject, "MAX", false);
                rows.Add(row);
            }
            Set(lobby, "upgrades", rows.ToArray());

            Skins(panel);

            // The TierStartButton object, named "tierStart", fills the lobby's startButton field,
            // and its own Button is also stored in a field named startButton.
            var start = Make<TierStartButton>(lobby, "startButton", panel, "tierStart");
            var startButton = Make<Button>(start, "startButton", start.gameObject);
            Tr(startButton.gameObject, "ui_start");
            ClickSound(startButton);

            // Purchase panel over the champion panel for a champion not owned yet.
            var purchase = Make<UI_PurchasePanel>(lobby, "purchasePanel", panel);
            purchase.gameObject.AddComponent<CoveringPanel>();
            // Queued, because message and purchaseDialog are still null at this point.
            late.Add(() => { Set(purchase, "floatingMessage", message); Set(purchase, "purchaseDialog", purchaseDialog); });
            Make<Text>(purchase, "championName", purchase.gameObject);
            Make<Image>(purchase, "championImage", purchase.gameObject);
            Make<CreditText>(purchase, "priceText", purchase.gameObject);
            Set(purchase, "conditionHolder", Child(purchase.gameObject, "conditions").transform);
            // The condition template is switched off right away instead of through the hidden
            // list.
            var condition = Make<UI_ChampionPurchaseCondition>(purchase, "conditionPrefab", purchase.gameObject);
            Marker(condition, "check", condition.gameObject, "cleared", false);
            condition.gameObject.SetActive(false);
            TrLabel(purchase.gameObject, "conditionLabel", "ui_purchase_condition");
            // The translated purchase label is itself the button bound to Purchase.
            Bind(TrLabel(purchase.gameObject, "btn_purchase", "ui_purchase"), purchase, nameof(UI_PurchasePanel.Purchase));

            var tutorial = Build.Add<StoreTutorial>(panel, "storeTutorial");
            var tutorialPanel = Obj(tutorial, "tutorialPanel", tutorial.gameObject);
            Tr(Obj(tutorial, "tierSelectObject", tutorialPanel), "ui_tutorial_tier_select");
            // The OK button clears the tutorial, passing TIER_SELECT as its argument.
            Bind(TrLabel(tutorialPanel, "btn_clearTutorial", "ui_ok"), tutorial, nameof(StoreTutorial.ClearTutorial), StoreTutorial.TIER_SELECT);

            Marker(lobby, "damageUpgradeTutorial", panel, "Upgrade damage with the gold you earned.", true);
        }

        void Skins(GameObject panel)
        {
            var skins = Make<SkinPanel>(lobby, "skinPanel", panel);
            var go = skins.gameObject;
            Make<Image>(skins, "selectedSkinImage", go);
            Set(skins, "skinHolder", Child(go, "skins").transform);
            Set(skins, "navHolder", Child(go, "nav").transform);
            // The skin panel gets its display count, flip, moving time and minimum drag values.
            Set(skins, "maxDisplayElement", 3);
            Set(skins, "flip", 100f);
            Set(skins, "movingTime", 0.3f);
            Set(skins, "minDragDelta", 10f);
            Bind(Child(go, "btn_left"), skins, nameof(SkinPanel.Left));
            Bind(Child(go, "btn_right"), skins, nameof(SkinPanel.Right));

            // Templates, kept inactive: a skin card (size, fade group, price and buy button) and a
            // nav dot.
            var card = Make<UI_ChampionSkin>(skins, "skinUIPrefab", go, "skinCard");
            var rect = Build.Ensure<RectTransform>(card.gameObject);
            // The card template is sized 200 by 300.
            rect.sizeDelta = new Vector2(200, 300);
            card.gameObject.AddComponent<CanvasGroup>();
            // Queued for the same reason as the purchase panel's references.
            late.Add(() => { Set(card, "floatingMessage", message); Set(card, "purchaseDialog", purchaseDialog); });
            Make<Image>(card, "skinImage", card.gameObject);
            Make<Text>(card, "buffText", card.gameObject);
            var price = Obj(card, "pricePanel", card.gameObject);
            Make<CreditText>(card, "priceText", price);
            Bind(TrLabel(price, "btn_buy", "ui_purchase"), card, nameof(UI_ChampionSkin.Purchase));
            Set(card, "nearFade", 0.5f);
            Set(card, "focusingTime", 0.2f);
            Set(card, "focusingSize", 1.2f);
            // The card template is deactivated at once, and the nav dot template below likewise.
            card.gameObject.SetActive(false);

            var nav = Build.Btn(go, "navDot");
            Set(skins, "navElementPrefab", nav);
            nav.gameObject.SetActive(false);
        }

        void Quests()
        {
            // Passing true includes inactive objects, so this finds the list that TopBar created.
            var list = root.GetComponentInChildren<UI_QuestList>(true);
            var panel = Make<FloatingUI>(list, "panel", list.gameObject, "questPanel");
            var holder = Child(panel.gameObject, "quests");
            Set(list, "holder", holder.transform);

            detail = Make<UI_Quest_Detail>(list, "detailPanel", panel.gameObject, "questDetail");
            // The dialog reference is queued; stageScene is set to the lobby directly.
            late.Add(() => Set(detail, "dialog", dialog));
            Set(detail, "stageScene", lobby);
            Set(detail, "clearableColor", new Color(0.3f, 1f, 0.3f, 1f));
            Set(detail, "progressingColor", new Color(0.8f, 0.8f, 0.8f, 1f));
            var d = detail.gameObject;
            // Each of these five text fields is created under the detail panel with the field's
            // name.
            foreach (var f in new[] { "titleText", "contentText", "conditionText", "stateText", "tierLimitText" })
                Make<Text>(detail, f, d);
            Make<Image>(detail, "championLimitImage", d);
            Make<CreditText>(detail, "rewardText", d);
            Make<Button>(detail, "clearButton", d);
            Tr(Make<Button>(detail, "btn_eventStage", d).gameObject, "ui_event_stage");
            var tierStage = Make<Button>(detail, "btn_tierStage", d);
            TrLabel(tierStage.gameObject, "label", "ui_tier_stage");
            Make<TierStartButton>(detail, "tierStartButton", tierStage.gameObject);
            Bind(Child(d, "btn_replay"), detail, nameof(UI_Quest_Detail.ReplaySpeech));
            Marker(detail, "rewardTutorial", d, "Clear the quest to take its reward.", true);

            // The row template is saved inactive: UI_QuestList pools copies of it, and a copy wakes
            // (and listens for new quests) only when the list first shows it, so the row on screen
            // is the one that plays a new quest's script and shows quest 102's stage tutorial.
            var row = Make<UI_Quest>(list, "questTemplate", holder, "quest");
            hidden.Add(row.gameObject);
            Set(row, "detailPanel", detail);
            Bind(row.gameObject, row, nameof(UI_Quest.OnClick));
            // The two border images load their sprites from Sprites/UI.
            Set(row, "isStartedBorder", Image(row.gameObject, "isStartedBorder", "ui_border_started"));
            Set(row, "canClearBorder", Image(row.gameObject, "canClearBorder", "ui_border_clear"));
            Marker(row, "stagetutorial", row.gameObject, "Start the quest's stage from its detail.", true);
        }

        static Image Image(GameObject parent, string name, string sprite)
        {
            var img = Build.Add<Image>(parent, name);
            img.sprite = UiSprite(sprite);
            return img;
        }

        void Settings()
        {
            var window = Child(root, "settingWindow");
            // First throws if no button named btn_setting exists, so TopBar must run before
            // Settings, as Make arranges.
            var open = root.GetComponentsInChildren<Button>(true).First(b => b.name == "btn_setting");
            // Opening and closing only toggle the window object.
            open.onClick.AddListener(() => window.SetActive(true));
            Tr(Build.Btn(window, "btn_close", () => window.SetActive(false)).gameObject, "ui_close");
            var panel = Build.Add<SettingPanel>(window, "setting");
            SettingControls(panel, panel.gameObject);
            // The settings window starts hidden.
            hidden.Add(window);
        }

        void Prompts()
        {
            var market = Build.Add<AndroidMarketEvent>(root, "marketEvent");
            var rate = Make<FloatingDialog>(market, "ui", market.gameObject, "ratePrompt");
            var update = Build.Add<UpdateRecord>(root, "updateRecord");
            // The update record takes its version from LobbyScenes.UpdateVersion.
            Set(update, "version", LobbyScenes.UpdateVersion);
            var notice = Make<FloatingDialog>(update, "panel", update.gameObject, "updateNotice");
            // These text keys are applied in AfterWire. A null entry leaves that text alone, so
            // the rate prompt and the update notice get only message keys.
            texts.Add((rate, null, "ui_rate_app"));
            texts.Add((notice, null, "ui_update_notice"));

            var askAd = Build.Add<AskAdDialog>(root, "askAdDialog");
            var askDialog = Make<FloatingDialog>(askAd, "dialog", askAd.gameObject);
            Make<CreditText>(askAd, "creditText", askDialog.gameObject);
            // The ask-ad dialog gets only a title key.
            texts.Add((askDialog, "ui_reward", null));
            Set(lobby, "askAdDialog", askAd);

            var reward = Build.Add<GetAdRewardMessage>(root, "adRewardMessage");
            var rewardPanel = Make<FloatingUI>(reward, "panel", reward.gameObject);
            TrLabel(rewardPanel.gameObject, "label", "ui_get_reward");
            Make<CreditText>(reward, "creditText", rewardPanel.gameObject);
            Set(lobby, "adRewardMessage", reward);
        }

        readonly List<(FloatingDialog dialog, string title, string text)> texts = new List<(FloatingDialog, string, string)>();

        void Speech()
        {
            speech = Build.Add<SpeechDialog>(root, "speechDialog");
            var go = speech.gameObject;
            // The speech dialog object gets a plain Image and stays active; only its panel is
            // hidden.
            go.AddComponent<Image>();
            var panel = Obj(speech, "speechPanel", go);
            Make<Image>(speech, "left", panel);
            Make<Image>(speech, "right", panel);
            Make<Text>(speech, "nameText", panel);
            Make<Text>(speech, "speechText", panel);
            Bind(Tr(Make<Button>(speech, "skipButton", panel).gameObject, "ui_skip"), speech, nameof(SpeechDialog.Skip));
            Bind(Child(panel, "btn_next"), speech, nameof(SpeechDialog.Next));
            hidden.Add(panel);
            var list = root.GetComponentInChildren<UI_QuestList>(true);
            // The quest list receives the speech dialog, found again by type.
            Set(list, "speechDialog", speech);
        }

        void Loading()
        {
            // The loading image is made last under the root, so it draws over everything, and it
            // starts hidden.
            var loading = Make<Image>(lobby, "loadingImage", root);
            Make<Slider>(lobby, "loadingBar", loading.gameObject);
            var tip = Build.Add<LoadingHelper>(loading.gameObject, "tip");
            // The tip's Text is added to the tip's own object and stored in its text field.
            Set(tip, "text", tip.gameObject.AddComponent<Text>());
            hidden.Add(loading.gameObject);
        }

        /// <summary>Bindings to objects that wiring made.</summary>
        public void AfterWire()
        {
            // For each queued dialog, the titleText or contextText object that wiring created gets
            // its translation key.
            foreach (var (d, title, text) in texts)
            {
                if (title != null) Tr(Build.Get<Text>(d, "titleText").gameObject, title);
                if (text != null) Tr(Build.Get<Text>(d, "contextText").gameObject, text);
            }
            // Includes inactive rows; each row's purchaseButton object, made by wiring, is bound
            // to LevelUp.
            foreach (var row in lobby.GetComponentsInChildren<UI_Upgrade>(true))
                Bind(Build.Obj(row, "purchaseButton"), row, nameof(UI_Upgrade.LevelUp));
        }

        public void Hide()
        {
            // Switches off every collected object.
            foreach (var go in hidden) go.SetActive(false);
        }
    }
}
