// The project's assets as the host makes them: the ScriptableObject events and settings, the
// scenes' GameSceneEvents, the audio mixer and blank placeholder clips. Created once at boot and
// shared by every scene, as assets are.
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;

/// <summary>
/// Create must run before any scene is built. Every field starts null, and the battle scene reads
/// these fields directly, for example when Health wires dataEvent, so building first would fail.
/// </summary>
public static class Assets
{
    public static VoidEvent afterLoadedEvent, newGameEvent, settingEvent, pauseEvent, cameraShakeEvent;
    public static FadeEvent fadeEvent;
    public static SceneLoadEvent sceneLoadEvent;
    public static AudioEvent playerFXEvent, enemyFXEvent, uiFXEvent, bgmEvent;
    public static FloatEventSO volumeEvent, syncVolumeEvent;
    public static DataEvent dataEvent;
    public static CombatRecord combatRecord;
    public static ChosenBallPrefab chosenBallPrefab;
    public static DaSheng_ToughLevel daShengToughLevel;
    public static HXF_ToughLevel hxfToughLevel;
    public static GameSceneEvent mainMenu, menu, guide, daSheng, tigerPioneer, train;
    public static ComboStepDefinition[] comboSteps;
    public static AudioMixer mixer;

    /// <summary>
    /// Each call makes fresh instances and overwrites every field, so objects built earlier keep
    /// references to the previous set.
    /// </summary>
    public static void Create()
    {
        afterLoadedEvent = So<VoidEvent>("AfterLoadedEvent");
        newGameEvent = So<VoidEvent>("NewGameEvent");
        settingEvent = So<VoidEvent>("SettingEvent");
        pauseEvent = So<VoidEvent>("PauseEvent");
        cameraShakeEvent = So<VoidEvent>("CameraShakeEvent");
        fadeEvent = So<FadeEvent>("FadeEvent");
        sceneLoadEvent = So<SceneLoadEvent>("SceneLoadEvent");
        playerFXEvent = So<AudioEvent>("PlayerFXEvent");
        enemyFXEvent = So<AudioEvent>("EnemyFXEvent");
        uiFXEvent = So<AudioEvent>("UIFXEvent");
        bgmEvent = So<AudioEvent>("BGMEvent");
        volumeEvent = So<FloatEventSO>("VolumeEvent");
        syncVolumeEvent = So<FloatEventSO>("SyncVolumeEvent");
        dataEvent = So<DataEvent>("DataEvent");
        combatRecord = So<CombatRecord>("CombatRecord");
        chosenBallPrefab = So<ChosenBallPrefab>("ChosenBallPrefab");
        daShengToughLevel = So<DaSheng_ToughLevel>("DaSheng_ToughLevel");
        hxfToughLevel = So<HXF_ToughLevel>("HXF_ToughLevel");
        // The difficulty assets as saved in the editor: at the first level.
        daShengToughLevel.SetToughLevel_xingzhe();
        hxfToughLevel.SetToughLevel_xingzhe();
        // Step ids run from 1 to 5, and each step's state name is one the boss controller defines.
        // Only slash is marked both attack and heavy.
        comboSteps = new[]
        {
            Step(1, "slash", attack: true, heavy: true), Step(2, "jab", attack: true), Step(3, "solidStone", spell: true),
            Step(4, "appel", evade: true, appelAudio: true), Step(5, "evadeFront", evade: true, dodgeAudio: true),
        };
        mainMenu = Scene("MainMenu", SceneType.Menu);
        menu = Scene("Menu", SceneType.Menu);
        guide = Scene("Guide", SceneType.Menu);
        daSheng = Scene("DaSheng", SceneType.Location);
        tigerPioneer = Scene("TigerPioneer", SceneType.Location);
        train = Scene("Train", SceneType.Location);
        mixer = new AudioMixer { name = "MasterMixer" };
    }

    /// <summary>
    /// Every asset here comes through this method, so each one is named; for example, the combo
    /// step for jab is named ComboStep_jab.
    /// </summary>
    static T So<T>(string name) where T : ScriptableObject
    {
        var so = ScriptableObject.CreateInstance<T>();
        so.name = name;
        return so;
    }

    /// <summary>
    /// The trigger name is always the state name. Step(2, "jab", attack: true) yields stepId 2,
    /// state and trigger jab, isAttack true and every other flag false.
    /// </summary>
    static ComboStepDefinition Step(int id, string state, bool attack = false, bool heavy = false, bool spell = false, bool evade = false, bool appelAudio = false, bool dodgeAudio = false)
    {
        var step = So<ComboStepDefinition>("ComboStep_" + state);
        (step.stepId, step.animStateName, step.animTriggerName) = (id, state, state);
        (step.isAttack, step.isHeavyAttack, step.isSpell, step.isEvade, step.playAppelAudio, step.playDodgeAudio) = (attack, heavy, spell, evade, appelAudio, dodgeAudio);
        return step;
    }

    /// <summary>
    /// The key serves both as the asset's name and as its AssetReference key. The scene type
    /// separates the three menus from the three battle locations.
    /// </summary>
    static GameSceneEvent Scene(string key, SceneType type)
    {
        var e = So<GameSceneEvent>(key);
        e.sceneType = type;
        e.sceneReference = new AssetReference(key);
        return e;
    }

    /// <summary>A blank placeholder clip of the given length.</summary>
    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
