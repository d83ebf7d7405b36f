// The game's start: the host's part. Builds the scene, then runs frames and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static void Main(string[] args)
    {
        Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Execute(line)) break;
    }

    /// <summary>A fresh scene, and its first frame (GameState's: the map, then the main menu).</summary>
    public static void Start()
    {
        Host.Reset();
        Scene.Build();
        Host.Frame(FrameTime);
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "quit": return false;
            case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Host.Frame(FrameTime); break;
            case "key": Host.PressKey(Enum.Parse<KeyCode>(w[1], true)); Host.Frame(FrameTime); break;
            case "mouse": Host.SetMouse(float.Parse(w[1]), float.Parse(w[2])); Host.Frame(FrameTime); break;
            case "click": Host.Click(w.Length > 1 ? int.Parse(w[1]) : 0); Host.Frame(FrameTime); Host.Frame(FrameTime); break;
            case "call": Call(w[1], w.Skip(2).ToArray()); Host.Frame(FrameTime); break;
            case "press": Press(string.Join(" ", w.Skip(1))); Host.Frame(FrameTime); break;
            case "drag": Drag(string.Join(" ", w.Skip(1).SkipLast(2)), float.Parse(w[^2]), float.Parse(w[^1])); Host.Frame(FrameTime); break;
            case "screen": foreach (string t in Screen()) Console.WriteLine(t); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
        return !Host.QuitRequested;
    }

    // What a UI button wired in the scene does: the handler Type.Method on the live object, with its arguments.
    static void Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Type type = typeof(GameState).Assembly.GetType(target.Substring(0, dot), true);
        Object obj = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType);
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .First(x => x.Name == target.Substring(dot + 1) && x.GetParameters().Length == args.Length);
        var values = m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
            : Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        m.Invoke(m.IsStatic ? null : obj, values);
    }

    // press NAME: the shown Button clicked (its onClick) or the shown Toggle flipped (its onValueChanged), as the pointer does.
    static void Press(string name)
    {
        Selectable s = Shown(name, Controls());
        if (s == null) Console.WriteLine("nothing to press: " + name);
        else EventSystem.current.Click(s.gameObject, s.transform.position);
    }
    // drag NAME X Y: the pointer takes the shown UI object NAME (named as for press) where it stands, moves to the screen
    // point X Y and lets go there: BeginDrag, Drag and EndDrag, a frame apart.
    static void Drag(string name, float x, float y)
    {
        EventTrigger t = Shown(name, Draggables());
        if (t == null) { Console.WriteLine("nothing to drag: " + name); return; }
        var data = new PointerEventData(EventSystem.current) { position = t.transform.position, pressPosition = t.transform.position };
        ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.beginDragHandler);
        Host.Frame(FrameTime);
        Host.SetMouse(x, y);
        data.position = new Vector2(x, y);
        ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.dragHandler);
        Host.Frame(FrameTime);
        ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.endDragHandler);
    }
    static IEnumerable<EventTrigger> Draggables() => Object.FindObjectsOfType<EventTrigger>().Where(t => t.triggers.Any(e => e.eventID == EventTriggerType.BeginDrag));
    static IEnumerable<Selectable> Controls() => Object.FindObjectsOfType<Selectable>().Where(s => s is Button || s is Toggle);

    // The one of these shown components named NAME: the field NAME ("Type.field") of a live object, else the one whose
    // own text, or a text under it, reads NAME.
    static T Shown<T>(string name, IEnumerable<T> shown) where T : Component
    {
        T[] all = shown.ToArray();
        return Fields().Where(f => f.name == name).Select(f => f.v).OfType<T>().FirstOrDefault(all.Contains) ?? all.FirstOrDefault(c => Texts(c.gameObject).Contains(name));
    }
    // The fields of the active scene objects, each named "Type.field".
    static IEnumerable<(string name, Object v)> Fields() => Object.FindObjectsOfType<MonoBehaviour>()
        .SelectMany(mb => mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Select(f => (mb.GetType().Name + "." + f.Name, f.GetValue(mb) as Object)));
    // The texts an object shows on it and under it.
    static IEnumerable<string> Texts(GameObject g) => g.GetComponentsInChildren<Component>()
        .Select(c => c is TMPro.TMP_Text t ? t.text : c is Text u ? u.text : null).Where(t => !string.IsNullOrEmpty(t));

    /// <summary>The renderer's stand-in: the panels (GameObject fields named *UI) the active scene objects show, as
    /// "Object.field", the texts they show, as "Object.field: text", the buttons and toggles shown, as "press NAME"
    /// (a toggle with its state), and the UI objects that can be dragged, as "drag NAME (X Y)".</summary>
    public static string[] Screen()
    {
        var fields = Fields().ToArray();
        // What a user names a shown component by: the first field holding it, else its own text or the first text under it.
        string Name(Component c) => fields.FirstOrDefault(f => f.v == c).name ?? Texts(c.gameObject).FirstOrDefault();
        return fields.Select(x => (x.name, ui: x.name.EndsWith("UI"), x.v)).Select(x => x.v is GameObject g ? (x.ui && g.activeSelf ? x.name : null)
            : x.v is Component c && c.gameObject.activeInHierarchy && (c is TMPro.TMP_Text || c is Text)
            ? (c is TMPro.TMP_Text t ? t.text : ((Text)c).text) is string text && text != "" ? x.name + ": " + text : null : null)
            .Concat(Controls().Select(s => Name(s) is string n ? "press " + n + (s is Toggle t ? t.isOn ? " (on)" : " (off)" : "") : null))
            .Concat(Draggables().Select(d => Name(d) is string n ? $"drag {n} ({d.transform.position.x:0} {d.transform.position.y:0})" : null))
            .Where(x => x != null).Distinct().ToArray();
    }
}
