// Helpers the scene builders use to make objects in code, as the editor's scenes would hold them.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds GameObjects and components in code as an editor scene would hold them. Obj makes the
/// object, with a RectTransform for UI, under an optional parent, and Add attaches a component and
/// runs an optional setter on it. The canvas, image, text, audio, button and teleport helpers are
/// built from these two. Clips and Field fill serialized fields through reflection, and Clips gives
/// each empty AudioClip field a clip from Assets.Clip looked up by that field's name.
/// </summary>
public static class Make
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        // UI objects get their RectTransform at construction, so later UI components find one
        // already in place.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the object's local position, rotation and scale as they are, not its
        // world pose.
        if (parent != null) go.transform.SetParent(parent, false);
        // The object is deactivated after it is parented, so it starts inactive under its parent.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        // The setter runs right after AddComponent, before the caller gets the component.
        set?.Invoke(c);
        return c;
    }

    public static GameObject Canvas(string name, Transform parent = null) { var go = Obj(name, parent, ui: true); go.Add<Canvas>(); return go; }

    public static Image Image(string name, Transform parent, bool enabled = true, Color? color = null, bool active = true)
    {
        var img = Obj(name, parent, active, ui: true).Add<Image>();
        img.enabled = enabled;
        img.color = color ?? Color.white;
        return img;
    }

    public static TMP_Text Text(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, active, ui: true).Add<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static AudioSource Source(string name, Transform parent, AudioClip clip = null)
    {
        var s = Obj(name, parent).Add<AudioSource>();
        s.clip = clip;
        return s;
    }

    /// <summary>A menu button: an Image that is its highlight (off until hovered), a Button wired to
    /// the handlers, a ButtonHoverEffect with its sounds, and a text label.</summary>
    public static Button Button(string name, Transform parent, string label, params UnityAction[] onClick)
    {
        var go = Obj(name, parent, ui: true);
        // The Image starts disabled, so the highlight stays hidden until a hover turns it on.
        go.Add<Image>().enabled = false;
        var button = go.Add<Button>();
        go.Add<AudioSource>();
        Text("Text", go.transform, label);
        var hover = go.Add<ButtonHoverEffect>(h => { h.chooseSound = Assets.Clip("choose"); h.clickSound = Assets.Clip("click"); });
        // ClickAudio is added before the caller's handlers, so the click sound's listener runs
        // first on each click.
        button.onClick.AddListener(hover.ClickAudio);
        foreach (var a in onClick) button.onClick.AddListener(a);
        return button;
    }

    /// <summary>Blank placeholder clips in every empty serialized AudioClip field, as the Inspector holds them.</summary>
    public static T Clips<T>(this T c) where T : Component
    {
        // Walks from the runtime type up through its bases and stops before MonoBehaviour, so only
        // script-declared fields are filled. DeclaredOnly keeps each level to its own fields.
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, Assets.Clip(f.Name));
        return c;
    }

    /// <summary>A private [SerializeField] value, as the Inspector sets it.</summary>
    public static void Field(object target, string name, object value) =>
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The back scene may be null. Every other scene reference comes from the shared Assets.
    /// </summary>
    public static Teleport Teleport(Transform parent, GameSceneEvent back = null) => Obj("Teleport", parent).Add<Teleport>(t =>
    {
        t.sceneLoadEvent = Assets.sceneLoadEvent;
        t.sceneToBack = back;
        t.BossDashengScene = Assets.daSheng;
        t.BossTigerPioneerScene = Assets.tigerPioneer;
        t.trainScene = Assets.train;
        t.mainScene = Assets.mainMenu;
        t.menuScene = Assets.menu;
        t.guideScene = Assets.guide;
    });
}
