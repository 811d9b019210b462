// The host: boots the game as Unity would, runs the frames and reads typed commands (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Boots the world once, then runs one command per line, read from the file named by the first
    /// argument or from standard input when there is none.
    /// </summary>
    public static void Main(string[] args)
    {
        Host.Boot();
        using var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        // The loop tests World.Quit before each read, so no further line is taken once it is set.
        // End of input also ends the loop.
        string line;
        while (!World.Quit && (line = input.ReadLine()) != null) Host.Execute(line);
    }
}

public static class Host
{
    /// <summary>A fresh world whose first scene holds InitialLoad, then one frame.</summary>
    public static void Boot()
    {
        // Scenes are registered before the boot scene is built, so the "Persistent" name given to
        // InitialLoad already has a builder. The final Frame advances the world once before any
        // command is read.
        World.Reset();
        Assets.Create();
        Scenes.Register();
        World.SetBootScene("Boot");
        World.BeginBuild();
        new GameObject("InitialLoad").AddComponent<InitialLoad>().persistentScene = new UnityEngine.AddressableAssets.AssetReference("Persistent");
        World.EndBuild();
        World.Frame();
    }

    public static void Execute(string line)
    {
        // Splitting drops empty entries, so "  tap   j " gives the words tap and j. An empty line,
        // or one whose first word starts with #, does nothing.
        var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Numbers parse with the invariant culture, so "0.5" means one half under any system
        // locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": World.Run(F(1)); break;
            case "press": Keyboard.Press(w[1]); break;
            case "release": Keyboard.Release(w[1]); break;
            // tap holds the key for exactly one frame: press, advance a frame, release, then
            // advance another frame.
            case "tap": Keyboard.Press(w[1]); World.Frame(); Keyboard.Release(w[1]); World.Frame(); break;
            case "click":
                // Find prefers an active object, but the click still needs its Button to be active
                // and enabled. Otherwise a message is printed and no listener runs.
                var button = Find(w[1])?.GetComponent<Button>();
                if (button == null || !button.isActiveAndEnabled) World.Print($"No active button '{w[1]}'");
                else World.Guard(button.onClick.Invoke);
                break;
            case "pointer": Pointer(w[1], w[2]); break;
            case "touch": Keyboard.Touch(w[1], int.Parse(w[2]), F(3), F(4)); break;
            case "show": World.Print(Describe(w[1])); break;
            default: World.Print($"Unknown command: {line}"); break;
        }
    }

    /// <summary>The named object, an active one first.</summary>
    public static GameObject Find(string name) =>
        World.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

    static void Pointer(string kind, string name)
    {
        var go = Find(name);
        if (go == null) { World.Print($"No object '{name}'"); return; }
        var data = new PointerEventData(EventSystem.current);
        switch (kind)
        {
            case "enter": EventSystem.Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data)); break;
            case "exit": EventSystem.Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data)); break;
            case "down": EventSystem.Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data)); break;
            case "up": EventSystem.Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data)); break;
            default: World.Print($"Unknown pointer event: {kind}"); break;
        }
    }

    /// <summary>Active, position, animator state, and the public fields of the object's components.</summary>
    public static string Describe(string name)
    {
        var go = Find(name);
        if (go == null) return $"No object '{name}'";
        var anim = go.GetComponent<Animator>();
        var text = $"{go.name}: active={go.activeInHierarchy} position={go.transform.position}" +
                   (anim != null ? $" state={anim.currentState}@{anim.normalizedTime:0.00}" : "") +
                   (go.transform.childCount > 0 ? $"\n  children: {string.Join(", ", go.transform.Cast<Transform>().Select(c => c.name + $" {c.position}"))}" : "");
        // Skip(1) drops the first component, which in Unity is always the Transform, whose
        // position is already printed above.
        foreach (var c in go.GetComponents<Component>().Skip(1))
        {
            var t = c.GetType();
            // Public instance fields come first, then public properties without indexers that are
            // not declared on Component or UnityEngine.Object, minus the two named ones. Shown
            // then drops every value that is not null, a string, a Unity object or a value type.
            var values = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, v: f.GetValue(c)))
                .Concat(t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object)
                                && p.Name is not ("isActiveAndEnabled" or "runtimeAnimatorController"))
                    .Select(p => (p.Name, v: p.GetValue(c))))
                .Where(x => Shown(x.v)).Select(x => $"{x.Name}={Format(x.v)}");
            text += $"\n  {t.Name}: {string.Join(", ", values)}";
        }
        return text;
    }

    static bool Shown(object v) => v is null or string or UnityEngine.Object || v.GetType().IsValueType;
    /// <summary>
    /// Floats get at most three decimals, so 0.5f prints as 0.5 and 2f as 2. The cast makes the
    /// null test use UnityEngine.Object's equality, under which a destroyed object equals null in
    /// Unity.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        float f => f.ToString("0.###", CultureInfo.InvariantCulture),
        GameObject or Component => (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name,
        _ => v.ToString(),
    };
}
