// The host's builders for the scenes outside the battle: Persistent, MainMenu, Guide and Menu,
// with the Inspector's wiring done in code.
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Make;

public static class Scenes
{
    /// <summary>
    /// Registers the four menu builders under the scene names used elsewhere, such as the
    /// "Persistent" key that Host.Boot gives to InitialLoad, so renaming one here means renaming
    /// those references too. The battle scenes are registered by BattleScene.
    /// </summary>
    public static void Register()
    {
        World.RegisterScene("Persistent", Persistent);
        World.RegisterScene("MainMenu", MainMenu);
        World.RegisterScene("Guide", Guide);
        World.RegisterScene("Menu", Menu);
        BattleScene.Register();
    }

    /// <summary>
    /// Builds the Persistent scene's objects. SceneLoader and FadeCanvas are given the same
    /// Assets.fadeEvent instance, so both refer to one event object.
    /// </summary>
    static void Persistent()
    {
        Obj("SceneLoader").Add<SceneLoader>(l =>
        {
            l.mainmenuScene = Assets.mainMenu;
            l.menuLoadScene = Assets.menu;
            l.fadeDuration = 0.5f;
            l.afterLoadedEvent = Assets.afterLoadedEvent;
            l.newGameEvent = Assets.newGameEvent;
            l.fadeEvent = Assets.fadeEvent;
            l.loadEvent = Assets.sceneLoadEvent;
        });

        var fade = Canvas("FadeCanvas");
        fade.Add<FadeCanvas>(f => { f.fadeImage = Image("FadeImage", fade.transform, color: Color.clear); f.fadeEvent = Assets.fadeEvent; });
        Obj("CountManager").Add<CountManager>();
        Obj("ToughLevelManager").Add<ToughLevelManager>();
        // This is the only EventSystem these builders create, and Host.Pointer builds its
        // PointerEventData from EventSystem.current.
        Obj("EventSystem").Add<EventSystem>();
    }

    /// <summary>
    /// Builds the main menu: a canvas of buttons, a settings panel that starts hidden, and the
    /// managers it is wired into. Several Assets events are shared between the panel's controls and
    /// MasterAudioManager below, so both sides hold the same instances.
    /// </summary>
    static void MainMenu()
    {
        var teleport = Teleport(null);
        var canvas = Canvas("MainMenuCanvas").transform;
        var masterUI = Obj("MasterUIManager").Add<MasterUIManager>();
        var menu = Obj("Menu").Add<Menu>();
        Obj("ContentManager").Add<ContentManager>();

        // Only the new-game button's GameObject is stored, on Menu. The other buttons are not kept
        // anywhere here.
        menu.newGameButton = Button("NewGameButton", canvas, "新游戏", teleport.GoToMenu).gameObject;
        Button("TrainButton", canvas, "训练场", teleport.GoToTrain);
        Button("GuideButton", canvas, "指南", teleport.GoToGuide);
        // Two actions are passed: opening the settings panel and raising Assets.settingEvent, the
        // same instance MasterAudioManager receives as settingEvent.
        Button("SettingButton", canvas, "设置", masterUI.OpenSetting, Assets.settingEvent.RaisedEvent);
        Button("QuitButton", canvas, "退出", menu.ExitGame);

        var panel = Obj("SettingPanel", canvas, active: false, ui: true).transform;
        var soundContent = Obj("SoundContent", panel, ui: true);
        var slider = Obj("VolumeSlider", soundContent.transform, ui: true);
        slider.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 40);
        var volume = slider.Add<Slider>();
        // Every slider change goes to Assets.volumeEvent, the instance MasterAudioManager also
        // holds as volumeEvent.
        volume.onValueChanged.AddListener(Assets.volumeEvent.RaisedEvent);
        slider.Add<SliderTouchArea>();

        var skillContent = Obj("SkillContent", panel, ui: true);
        var chosen = Assets.chosenBallPrefab;
        var label = Text("ChosenSkillLabel", skillContent.transform).gameObject;
        // BeChosenDisplay and ChosenSkillPrefabs sit on the same label object and reference the
        // same chosenBallPrefab asset.
        var display = label.Add<BeChosenDisplay>(d => d.chosenBallPrefab = chosen);
        label.Add<ChosenSkillPrefabs>().chosenBallPrefab = chosen;
        // Each skill button calls one setter on the shared chosenBallPrefab and then sets the
        // label to the same caption the button shows. Keep the two strings equal when editing.
        Button("ThreeRandomBallButton", skillContent.transform, "三棍合一", chosen.SetThreeRandomBall, () => display.SetText("三棍合一"));
        Button("SlashOnlyButton", skillContent.transform, "全劈棍", chosen.SetSlashOnlyBall, () => display.SetText("全劈棍"));
        Button("StandOnlyButton", skillContent.transform, "全立棍", chosen.SetStandOnlyBall, () => display.SetText("全立棍"));
        Button("JabOnlyButton", skillContent.transform, "全戳棍", chosen.SetJabOnlyBall, () => display.SetText("全戳棍"));

        // The sound tab is kept because MasterUIManager receives it below as
        // defaultSettingsButton.
        var soundTab = Tab("SoundTab", panel, "声音", soundContent);
        Tab("SkillTab", panel, "技能", skillContent);
        Button("CloseSettingButton", panel, "返回", masterUI.CloseSetting);

        masterUI.settingPanel = panel.gameObject;
        masterUI.volumeSlider = volume;
        masterUI.defaultSettingsButton = soundTab;
        masterUI.blackMask = Image("BlackMask", canvas, color: Color.clear);
        masterUI.syncVolumeEvent = Assets.syncVolumeEvent;

        Obj("MasterAudioManager").Add<MasterAudioManager>(m =>
        {
            m.UIFXSource = Source("MenuUIFXSource", m.transform);
            m.mixer = Assets.mixer;
            m.syncVolumeEvent = Assets.syncVolumeEvent;
            m.settingEvent = Assets.settingEvent;
            m.volumeEvent = Assets.volumeEvent;
            m.UIFXEvent = Assets.uiFXEvent;
        });
    }

    /// <summary>A settings tab: a button with a back image that shows its content through ContentManager.</summary>
    static Button Tab(string name, Transform panel, string label, GameObject content)
    {
        var button = Button(name, panel, label);
        button.gameObject.Add<SettingLabel>(s =>
        {
            s.content = content;
            // Each tab's back image is a child of its button and starts disabled.
            s.buttonBackImage = Image(name + "Back", button.transform, enabled: false);
        });
        return button;
    }

    static void Guide()
    {
        // Unlike the other builders, Guide passes Assets.mainMenu as the teleport's back scene,
        // and its only button calls BackToPreviousScene.
        var teleport = Teleport(null, back: Assets.mainMenu);
        var canvas = Canvas("GuideCanvas").transform;
        Text("GuideText", canvas, "指南");
        Button("GuideBackButton", canvas, "返回", teleport.BackToPreviousScene);
    }

    /// <summary>
    /// Builds the boss menu: choosing a boss, viewing past records, then picking a difficulty by
    /// long press, which leads on through teleport.GoToBossScene.
    /// </summary>
    static void Menu()
    {
        var teleport = Teleport(null);
        var canvas = Canvas("MenuCanvas").transform;
        var manager = Obj("MenuManager").Add<MenuManager>();
        var record = Assets.combatRecord;

        // Both listeners take the same boss number, 1 here and 2 for the tiger, so MenuManager and
        // the combat record name the same boss. A new boss button needs one number used in both
        // places.
        Button("DaShengButton", canvas, "大圣残躯", () => manager.SetBoss(1), () => record.Set_Bossname(1));
        Button("TigerPioneerButton", canvas, "虎先锋", () => manager.SetBoss(2), () => record.Set_Bossname(2));
        Button("MenuBackButton", canvas, "返回", teleport.GoToMainScene);

        manager.daShengCanQu_picture = Obj("DaShengPicture", canvas, active: false, ui: true);
        manager.tigerPioneer_picture = Obj("TigerPioneerPicture", canvas, active: false, ui: true);
        manager.daSheng_BossRecord = BossRecord("DaShengRecord", canvas);
        manager.hXF_BossRecord = BossRecord("HXFRecord", canvas);

        // The past-records view, with its own hover tab over the current choice's best time.
        var repeat = Obj("RepeatBattle", canvas, ui: true).transform;
        manager.repeatBattle = repeat.gameObject;
        var recordButton = Button("PastRecordButton", repeat, "战绩");
        var recordContent = Obj("PastRecordContent", repeat, ui: true);
        var hover = recordButton.gameObject.Add<HoverShowRecord>(h =>
        {
            h.content = recordContent;
            h.buttonBackImage = Image("PastRecordButtonBack", recordButton.transform, enabled: false);
        });
        // The record button shows the content, and the close button inside it hides the content
        // again, both through the same HoverShowRecord.
        recordButton.onClick.AddListener(hover.ActivateContent);
        Button("ClosePastRecordButton", recordContent.transform, "关闭", hover.DeactivateContent);
        EachRecord("PastRecordTime", recordContent.transform);

        var choose = Obj("ChooseDifficulty", canvas, active: false, ui: true).transform;
        manager.chooseDiffculty = choose.gameObject;
        Button("BackToChooseBossButton", choose, "返回", manager.BackToChooseBoss);
        // All three difficulty buttons share these name texts and the two objects below. The
        // texts' components start disabled while their objects stay active; the prompt and
        // description objects start inactive.
        var names = new[] { Text("XingzheName", choose, "行者"), Text("RushengName", choose, "入圣"), Text("QitianName", choose, "齐天") };
        foreach (var n in names) n.enabled = false;
        var challenge = Text("LongPressToChallenge", choose, "长按挑战", active: false).gameObject;
        var describe = Text("Describe", choose, "难度说明", active: false).gameObject;
        // Builds one difficulty button under ChooseDifficulty with its own audio source and a
        // progress image that starts empty. It wires the button to the shared texts, both bosses'
        // tough-level assets and the combat record. Hovering calls
        // Show_Best_Record_by_menuManager, and a finished long press calls GoToBossScene.
        LongPressToBegin Difficulty(string name, Difficulty difficulty)
        {
            var go = Obj(name, choose, ui: true);
            go.Add<AudioSource>().clip = Assets.Clip("longPress", 1.1f);
            return go.Add<LongPressToBegin>(l =>
            {
                l.progressSlider = Image(name + "Progress", go.transform);
                l.progressSlider.fillAmount = 0;
                l.currentSelectedDiffculty = difficulty;
                (l.xingzhe_name, l.rusheng_name, l.qitian_name) = (names[0], names[1], names[2]);
                l.longpress_to_challenge = challenge;
                l.discribe = describe;
                l.daSheng_ToughLevel = Assets.daShengToughLevel;
                l.hXF_ToughLevel = Assets.hxfToughLevel;
                l.combatRecord = record;
                l.hoverShowBossRecord.AddListener(manager.Show_Best_Record_by_menuManager);
                l.LongPressCompleted.AddListener(teleport.GoToBossScene);
            });
        }
        // Inside Menu the name Difficulty means the local function above, so global:: is needed to
        // reach the Difficulty enum's values.
        manager.xingzhe_longPressToBegin = Difficulty("XingzheButton", global::Difficulty.xingzhe);
        manager.rusheng_longPressToBegin = Difficulty("RushengButton", global::Difficulty.rusheng);
        manager.qitian_longPressToBegin = Difficulty("QitianButton", global::Difficulty.qitian);

        // TimeManager's texts and objects are made on the menu canvas; its panel and animation
        // objects start inactive. It shares the combat record with the record views.
        Obj("TimeManager").Add<TimeManager>(t =>
        {
            t.speedText_1 = Text("MenuSpeedText1", canvas);
            t.speedText_2 = Text("MenuSpeedText2", canvas);
            t.panel_new = Obj("MenuPanelNew", canvas, active: false, ui: true);
            t.anim_new = Obj("MenuAnimNew", canvas, active: false, ui: true);
            t.combatRecord = record;
        });
    }

    /// <summary>A boss's record panel: the prompts and one best-time panel per difficulty.</summary>
    static GameObject BossRecord(string name, Transform canvas)
    {
        var go = Obj(name, canvas, active: false, ui: true);
        go.Add<BestRecord>(b =>
        {
            b.combatRecord = Assets.combatRecord;
            b.haveATry = Text(name + "HaveATry", go.transform, "来试试吧");
            b.bestRecord = Text(name + "BestRecord", go.transform, "最佳记录");
            b.xingzhe_record = EachRecord(name + "Xingzhe", go.transform, false);
            b.rusheng_record = EachRecord(name + "Rusheng", go.transform, false);
            b.qitian_record = EachRecord(name + "Qitian", go.transform, false);
        });
        return go;
    }

    /// <summary>
    /// Creates a UI object holding EachLevel_Record, with its TimeSpend text as a child named after
    /// it plus "Time". Every instance reads Assets.combatRecord. The object is active by default,
    /// as under PastRecordContent, and inactive for the three that BossRecord builds.
    /// </summary>
    static GameObject EachRecord(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active, ui: true);
        go.Add<EachLevel_Record>(e => { e.combatRecord = Assets.combatRecord; e.TimeSpend = Text(name + "Time", go.transform); });
        return go;
    }
}
