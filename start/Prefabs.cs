// The building prefabs, made from Resources/Buildings.txt as the engine's prefab assets held them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.Code;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Buildings.txt, line by line (';' also ends a line, '#' starts a comment):
/// "[name]" starts a prefab, a GameObject kept outside the scene; "[name &lt; base]" starts with base's lines.
/// "Type ..." adds components to the prefab; "path, path: Type ..." to the children at those paths (made if missing).
/// "field = value" sets, on each object of the last such line, the first of its named components with that field.
/// </summary>
public static class Prefabs
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Type[] types = typeof(Building).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
        .Where(t => typeof(Component).IsAssignableFrom(t)).ToArray();
    static Dictionary<string, GameObject> made;

    /// <summary>The Building of every prefab that has one, in file order.</summary>
    public static List<Building> Make()
    {
        var sections = new List<(string name, List<string> lines)>();
        foreach (string raw in Resources.Load<TextAsset>("Buildings").text.Split('\n'))
        {
            foreach (string line in Split(raw.Split('#')[0], ';'))
                if (line.StartsWith("["))
                {
                    string[] nb = Split(line.Trim('[', ']'), '<');
                    sections.Add((nb[0], nb.Length > 1 ? new List<string>(sections.Last(s => s.name == nb[1]).lines) : new List<string>()));
                }
                else sections.Last().lines.Add(line);
        }
        made = new Dictionary<string, GameObject>();
        foreach (var (name, lines) in sections) made[name] = Build(name, lines);
        return sections.Select(s => made[s.name].GetComponent<Building>()).Where(b => b != null).ToList();
    }

    static GameObject Build(string name, List<string> lines)
    {
        GameObject root = Host.MakeAsset(new GameObject(name));
        var targets = new List<Component[]>();
        var sets = new List<Action>(); // after every part is made, so a value may name a later one
        foreach (string line in lines)
        {
            int eq = line.IndexOf('='), colon = line.IndexOf(':');
            if (eq >= 0)
            {
                string field = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                foreach (Component[] cs in targets)
                    sets.Add(() => { if (!cs.Any(c => Set(c, field, value, root))) throw new Exception("Buildings.txt: no field " + field + " in " + name); });
                continue;
            }
            string[] paths = colon < 0 ? new[] { "." } : Split(line.Substring(0, colon), ',');
            Type[] ts = Split(line.Substring(colon + 1), ' ').Select(n => types.FirstOrDefault(x => x.Name == n) ?? throw new Exception("Buildings.txt: no component " + n)).ToArray();
            targets = paths.Select(p => Child(root, p, true)).Select(g => ts.Select(t => g.GetComponent(t) ?? g.AddComponent(t)).ToArray()).ToList();
        }
        sets.ForEach(a => a());
        return root;
    }

    // The child at a path under root ("." is root itself), made if asked.
    static GameObject Child(GameObject root, string path, bool make)
    {
        Transform t = root.transform;
        if (path != ".")
            foreach (string part in path.Split('/'))
            {
                Transform c = t.Find(part);
                if (c == null && make) (c = new GameObject(part).transform).SetParent(t, false);
                t = c ?? throw new Exception("Buildings.txt: no child " + path + " in " + root.name);
            }
        return t.gameObject;
    }

    // A field (private ones of base classes too) or else a property, by name; false if the component has neither.
    static bool Set(Component target, string name, string value, GameObject root)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All);
            if (f != null) { f.SetValue(target, Parse(f.FieldType, value, root)); return true; }
            PropertyInfo p = t.GetProperty(name, All);
            if (p != null && p.CanWrite) { p.SetValue(target, Parse(p.PropertyType, value, root)); return true; }
        }
        return false;
    }

    // Numbers, bools, strings, enums by name; ResourceAmount as "Tree 20, Stone 5"; "-" for none; a GameObject or
    // component as the path of a child or as "@name", an earlier prefab; another asset (mesh, material) as a new blank
    // one of that name, a Material's naming its shader; arrays and lists split at ','; other structs and [Serializable] classes as their fields in order,
    // split at spaces (a Vector3 as "x y z").
    static object Parse(Type t, string s, GameObject root)
    {
        if (t == typeof(string)) return s;
        if (s == "-") return null;
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t.IsPrimitive) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        if (t == typeof(ResourceAmount))
        {
            ResourceAmount r = default(ResourceAmount);
            foreach (string[] kv in Split(s, ',').Select(x => Split(x, ' ')))
                r.Add(ResourceAmount.Make(Enum.Parse<FreeResourceType>(kv[0]), int.Parse(kv[1])));
            return r;
        }
        if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
        {
            GameObject g = s[0] == '@' ? made[s.Substring(1)] : Child(root, s, false);
            return t == typeof(GameObject) ? g : g.GetComponent(t) ?? throw new Exception("Buildings.txt: no " + t.Name + " on " + s + " in " + root.name);
        }
        if (typeof(Object).IsAssignableFrom(t))
        {
            Object a = t == typeof(Material) ? new Material(new Shader { name = s }) : (Object)Activator.CreateInstance(t, true);
            a.name = s;
            return a;
        }
        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        if (e != null)
        {
            object[] items = Split(s, ',').Select(x => Parse(e, x, root)).ToArray();
            Array a = Array.CreateInstance(e, items.Length);
            Array.Copy(items, a, items.Length);
            return t.IsArray ? a : Activator.CreateInstance(t, a);
        }
        object o = Activator.CreateInstance(t, true);
        FieldInfo[] fs = t.GetFields(All).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).ToArray();
        string[] parts = Split(s, ' ');
        for (int i = 0; i < parts.Length; i++) fs[i].SetValue(o, Parse(fs[i].FieldType, parts[i], root));
        return o;
    }

    static string[] Split(string s, char c) => s.Split(c, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
}
