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

    /// <summary>A fresh start: the splash scene, then frames until its SceneSwitcher has let the main scene in (Scene.Build,
    /// whose GameState makes the map, then the main menu) and gone.</summary>
    public static void Start()
    {
        Host.Reset();
        Host.SceneBuilder = name => Scene.Build();
        Scene.Splash();
        for (int i = 0; i < 1800 && Object.FindObjectOfType<Assets.SceneSwitcher>(); i++) Host.Frame(FrameTime);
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
            case "mouse": EventSystem.current.SetPointerOver(null); Host.SetMouse(float.Parse(w[1]), float.Parse(w[2])); Host.Frame(FrameTime); break;
            case "click": Host.Click(w.Length > 1 ? int.Parse(w[1]) : 0); Host.Frame(FrameTime); Host.Frame(FrameTime); break;
            case "call": Call(w[1], w.Skip(2).ToArray()); Host.Frame(FrameTime); break;
            case "press": Press(string.Join(" ", w.Skip(1))); Host.Frame(FrameTime); break;
            case "set": Set(w.Skip(1).ToArray()); Host.Frame(FrameTime); break;
            case "hover": Hover(string.Join(" ", w.Skip(1))); Host.Frame(FrameTime); break;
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

    // press NAME: the shown Button clicked (its onClick) or the shown Toggle flipped (its onValueChanged), as the pointer does;
    // a VR controller's touchpad region: the thumb on it, the touchpad pressed down and, a frame later, up, the thumb off.
    static void Press(string name)
    {
        Component s = Shown(name, Controls());
        if (s == null) Console.WriteLine("nothing to press: " + name);
        else if (s is Selectable) EventSystem.current.Click(s.gameObject, s.transform.position);
        else
        {
            var pad = s.GetComponentInParent<VRTK.VRTK_ControllerEvents>();
            ExecuteEvents.Execute(s.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
            pad.Press(VRTK.VRTK_ControllerEvents.ButtonAlias.TouchpadPress, true);
            Host.Frame(FrameTime);
            pad.Press(VRTK.VRTK_ControllerEvents.ButtonAlias.TouchpadPress, false);
            ExecuteEvents.Execute(s.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        }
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
    // set NAME VALUE: the shown slider moved to VALUE, the dropdown's option VALUE (its text, else its index) picked, or the
    // input field clicked, VALUE typed in place of its text and Return pressed; each raising its own events; a control the
    // pointer cannot use (disabled or not interactable) left as it is.
    static void Set(string[] w)
    {
        for (int i = w.Length - 1; i > 0; i--)
            if (Shown(string.Join(" ", w.Take(i)), Settables()) is Selectable s && Usable(s))
            {
                string v = string.Join(" ", w.Skip(i));
                int o = Options(s) is string[] opts ? Array.IndexOf(opts, v) is int k && k >= 0 ? k : int.Parse(v) : 0;
                if (s is Slider sl) sl.value = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
                else if (s is Dropdown d) d.value = o;
                else if (s is TMPro.TMP_Dropdown td) td.value = o;
                else if (s is InputField f) f.text = v;
                else if (s is TMPro.TMP_InputField t)
                {
                    EventSystem.current.Click(t.gameObject, t.transform.position);
                    t.text = v;
                    t.onSubmit.Invoke(t.text);
                    t.DeactivateInputField();
                }
                return;
            }
        Console.WriteLine("nothing to set: " + string.Join(" ", w));
    }
    // hover NAME: the pointer leaves the UI object it was on and enters the shown one NAME that handles its entering.
    static void Hover(string name)
    {
        MonoBehaviour h = Shown(name, Object.FindObjectsOfType<MonoBehaviour>().Where(m => m is IPointerEnterHandler));
        if (h == null) Console.WriteLine("nothing to hover: " + name);
        else EventSystem.current.SetPointerOver(h.gameObject);
    }
    static IEnumerable<Selectable> Settables() => Object.FindObjectsOfType<Selectable>()
        .Where(s => s is Slider || s is InputField || s is TMPro.TMP_InputField || Options(s) != null);
    // A dropdown's options as shown: each its text (rich text tags dropped), else its image's name; null for another control.
    static string[] Options(Selectable s) => (s is Dropdown d ? d.options.Select(o => (o.text, o.image)) : s is TMPro.TMP_Dropdown t ? t.options.Select(o => (o.text, o.image)) : null)
        ?.Select(o => string.IsNullOrEmpty(o.text) ? o.image?.name : System.Text.RegularExpressions.Regex.Replace(o.text, "<[^>]*>", "")).ToArray();
    // A control the pointer can use: enabled and interactable.
    static bool Usable(Selectable s) => s.IsActive() && s.IsInteractable();
    static IEnumerable<EventTrigger> Draggables() => Object.FindObjectsOfType<EventTrigger>().Where(t => t.triggers.Any(e => e.eventID == EventTriggerType.BeginDrag));
    static IEnumerable<Component> Controls() => Object.FindObjectsOfType<Selectable>().Where(s => (s is Button || s is Toggle) && Usable(s))
        .Concat<Component>(Object.FindObjectsOfType<VRTK.VRTK_ControllerEvents>().SelectMany(e => e.GetComponentsInChildren<EventTrigger>()));

    // The one of these shown components named NAME: the field NAME ("Type.field") of a live object, else the one whose
    // own text, or a text under it, reads NAME (trimmed), else the one whose object is named NAME; NAME#N: the Nth of them.
    static T Shown<T>(string name, IEnumerable<T> shown) where T : Component
    {
        T[] all = shown.ToArray();
        int h = name.LastIndexOf('#'), n;
        if (h > 0 && int.TryParse(name.Substring(h + 1), out n)) name = name.Substring(0, h); else n = 1;
        var held = Fields().Where(f => f.name == name).Select(f => f.v).ToHashSet();
        return new Func<T, bool>[] { held.Contains, c => Texts(c.gameObject).Contains(name), c => c.name == name }
            .Select(m => all.Where(m).ToArray()).FirstOrDefault(m => m.Length > 0)?.ElementAtOrDefault(n - 1);
    }
    // The fields of the active scene objects, each named "Type.field".
    static IEnumerable<(string name, Object v)> Fields() => Object.FindObjectsOfType<MonoBehaviour>()
        .SelectMany(mb => mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Select(f => (mb.GetType().Name + "." + f.Name, f.GetValue(mb) as Object)));
    // The texts an object shows on it and under it, trimmed.
    static IEnumerable<string> Texts(GameObject g) => g.GetComponentsInChildren<Component>()
        .Select(c => (c is TMPro.TMP_Text t ? t.text : c is Text u ? u.text : null)?.Trim()).Where(t => !string.IsNullOrEmpty(t));

    // What a slider, input field or dropdown shows: its number, its text, its chosen option.
    static string Value(Selectable s) => s is Slider l ? l.value.ToString(System.Globalization.CultureInfo.InvariantCulture) : s is InputField f ? f.text
        : s is TMPro.TMP_InputField t ? t.text : Options(s).ElementAtOrDefault(s is Dropdown d ? d.value : ((TMPro.TMP_Dropdown)s).value);

    /// <summary>The renderer's stand-in: the panels (GameObject fields named *UI) the active scene objects show, as
    /// "Object.field", the texts they show, as "Object.field: text", the buttons and toggles shown that the pointer can use, as
    /// "press NAME" (a toggle with its state), the sliders, dropdowns and input fields shown, as "set NAME (value)" (a dropdown's
    /// options after "of"), or "NAME: value" where the pointer cannot use them, the UI objects that can be dragged, as
    /// "drag NAME (X Y)", and the VR objects the right controller can use, as "use NAME (X Y)"; a name shown before numbered
    /// "NAME#2", ….</summary>
    public static string[] Screen()
    {
        var fields = Fields().ToArray();
        // What a user names a shown component by: the first field holding it, else its own text or the first text under it,
        // else its object's name.
        string Name(Component c) => fields.FirstOrDefault(f => f.v == c).name ?? Texts(c.gameObject).FirstOrDefault() ?? c.name;
        // Each shown component by its name, the second and later of a name numbered "NAME#2", "NAME#3", ….
        IEnumerable<(T c, string n)> Named<T>(IEnumerable<T> shown) where T : Component
        {
            var seen = new Dictionary<string, int>();
            return shown.Select(c => (c, n: Name(c))).Select(x => (x.c, (seen[x.n] = seen.GetValueOrDefault(x.n) + 1) > 1 ? x.n + "#" + seen[x.n] : x.n)).ToArray();
        }
        return fields.Select(x => (x.name, ui: x.name.EndsWith("UI"), x.v)).Select(x => x.v is GameObject g ? (x.ui && g.activeInHierarchy ? x.name : null)
            : x.v is Component c && c.gameObject.activeInHierarchy && (c is TMPro.TMP_Text || c is Text)
            ? (c is TMPro.TMP_Text t ? t.text : ((Text)c).text) is string text && text != "" ? x.name + ": " + text : null : null)
            .Concat(Named(Controls()).Select(x => "press " + x.n + (x.c is Toggle t ? t.isOn ? " (on)" : " (off)" : "")))
            .Concat(Named(Settables()).Select(x => !Usable(x.c) ? $"{x.n}: {Value(x.c)}" : $"set {x.n} ({Value(x.c)})" + (Options(x.c) is string[] o && o.Length > 0 ? " of " + string.Join(" | ", o) : "")))
            .Concat(Named(Draggables()).Select(x => $"drag {x.n} ({x.c.transform.position.x:0} {x.c.transform.position.y:0})"))
            .Concat(Object.FindObjectsOfType<VRTK.VRTK_InteractableObject>().Select(i => (n: Texts(i.gameObject).FirstOrDefault(), p: Camera.main.WorldToScreenPoint(i.transform.position)))
                .Select(i => i.n != null && i.p.z > 0 ? $"use {i.n} ({i.p.x:0} {i.p.y:0})" : null))
            .Where(x => x != null).Distinct().ToArray();
    }
}
