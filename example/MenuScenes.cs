// The host's builders for the scenes outside the battle: Persistent, MainMenu, Guide and Menu,
// with the Inspector's wiring done in code.
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Make;

public static class Scenes
{
    public static void Register()
    {
        World.RegisterScene("Persistent", Persistent);
        World.RegisterScene("MainMenu", MainMenu);
        World.RegisterScene("Guide", Guide);
    }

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

        var audio = Obj("AudioManager");
        audio.Add<AudioManager>(m =>
        {
            m.PlayerFXEvent = Assets.playerFXEvent;
            m.EnemyFXEvent = Assets.enemyFXEvent;
            m.UIFXEvent = Assets.uiFXEvent;
            m.BGMEvent = Assets.bgmEvent;
            m.volumeEvent = Assets.volumeEvent;
            m.pauseEvent = Assets.pauseEvent;
            m.syncVolumeEvent = Assets.syncVolumeEvent;
            m.BGMSource = Source("BGMSource", audio.transform, Assets.Clip("bgm", 90));
            m.PlayerFXSource = Source("PlayerFXSource", audio.transform);
            m.EnemyFXSource = Source("EnemyFXSource", audio.transform);
            m.UIFXSource = Source("UIFXSource", audio.transform);
            m.mixer = Assets.mixer;
        });

        var fade = Canvas("FadeCanvas");
        fade.Add<FadeCanvas>(f => { f.fadeImage = Image("FadeImage", fade.transform, color: Color.clear); f.fadeEvent = Assets.fadeEvent; });
        Obj("CountManager").Add<CountManager>();
        Obj("ToughLevelManager").Add<ToughLevelManager>();
        Obj("EventSystem").Add<EventSystem>();
    }

    static void MainMenu()
    {
        var teleport = Teleport(null);
        var canvas = Canvas("MainMenuCanvas").transform;
        var masterUI = Obj("MasterUIManager").Add<MasterUIManager>();
        var menu = Obj("Menu").Add<Menu>();
        Obj("ContentManager").Add<ContentManager>();

        menu.newGameButton = Button("NewGameButton", canvas, "新游戏", teleport.GoToMenu).gameObject;
        Button("TrainButton", canvas, "训练场", teleport.GoToTrain);
        Button("GuideButton", canvas, "指南", teleport.GoToGuide);
        Button("SettingButton", canvas, "设置", masterUI.OpenSetting, Assets.settingEvent.RaisedEvent);
        Button("QuitButton", canvas, "退出", menu.ExitGame);

        var panel = Obj("SettingPanel", canvas, active: false, ui: true).transform;
        var soundContent = Obj("SoundContent", panel, ui: true);
        var slider = Obj("VolumeSlider", soundContent.transform, ui: true);
        slider.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 40);
        var volume = slider.Add<Slider>();
        volume.onValueChanged.AddListener(Assets.volumeEvent.RaisedEvent);
        slider.Add<SliderTouchArea>();

        var skillContent = Obj("SkillContent", panel, ui: true);
        var chosen = Assets.chosenBallPrefab;
        Button("ThreeRandomBallButton", skillContent.transform, "三棍合一", chosen.SetThreeRandomBall);
        Button("SlashOnlyButton", skillContent.transform, "全劈棍", chosen.SetSlashOnlyBall);
        Button("StandOnlyButton", skillContent.transform, "全立棍", chosen.SetStandOnlyBall);
        Button("JabOnlyButton", skillContent.transform, "全戳棍", chosen.SetJabOnlyBall);
        var label = Text("ChosenSkillLabel", skillContent.transform).gameObject;
        label.Add<BeChosenDisplay>().chosenBallPrefab = chosen;
        label.Add<ChosenSkillPrefabs>().chosenBallPrefab = chosen;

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
            s.buttonBackImage = Image(name + "Back", button.transform, enabled: false);
        });
        return button;
    }

    static void Guide()
    {
        var teleport = Teleport(null, back: Assets.mainMenu);
        var canvas = Canvas("GuideCanvas").transform;
        Text("GuideText", canvas, "指南");
        Button("GuideBackButton", canvas, "返回", teleport.BackToPreviousScene);
    }
}
