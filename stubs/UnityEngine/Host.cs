// The host's entry into the engine stand-in: runs frames and the life cycle, feeds input, wires the scene, resets it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static List<(MonoBehaviour mb, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(AsyncOperation op, string name)> loads = new List<(AsyncOperation, string)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Builds a scene by name when the game loads one (SceneManager.LoadSceneAsync), itself loading it (LoadScene);
        /// set by the start.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>One frame of dt seconds: Start (and the invokes of no delay it makes), Update, invokes, coroutines,
        /// LateUpdate, then the destroys due.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Component[] all = Live(typeof(MonoBehaviour), false).Cast<Component>().ToArray();
            var waiting = invokes.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.started && Runs(mb)) { mb.started = true; if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e); }
            Invokes(invokes.Except(waiting)); // an Invoke of no delay made in Start runs before the Updates, as in the engine
            foreach (MonoBehaviour mb in all) if (mb.started && Runs(mb)) Call(mb, "Update");
            Invokes(invokes);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.frame != Time.frameCount && c.owner && c.owner.gameObject.activeInHierarchy) c.Step();
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (MonoBehaviour mb in all) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToArray()) { destroys.Remove(d); DestroyNow(d.obj); }
            foreach (var l in loads.Where(l => l.op.allowSceneActivation).ToArray()) SwitchScene(l.op, l.name);
            objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }
        // The invokes of these that are due, each once.
        static void Invokes(IEnumerable<(MonoBehaviour mb, string name, float time)> those)
        {
            foreach (var inv in those.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.mb) Call(inv.mb, inv.name);
            }
        }
        // A scene load: every root object not kept (DontDestroyOnLoad) goes, the new scene is built.
        static void SwitchScene(AsyncOperation op, string name)
        {
            loads.Remove((op, name));
            foreach (GameObject g in objects.ToArray()) if (g.inScene && g.transform.parent == null && !g.keep) DestroyNow(g);
            SceneBuilder?.Invoke(name);
            Time.levelLoad = Time.time;
            op.isDone = true;
        }
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;

        /// <summary>Destroys the whole scene (OnDisable/OnDestroy run) and clears the engine's and the localization's static state, for a fresh scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); loads.Clear();
            QuitRequested = false;
            Time.Reset(); Input.Reset(); Camera.Reset(); Resources.Reset(); Screen.Reset(); I2.Loc.LocalizationManager.Reset();
        }

        /// <summary>Builds a scene as the engine loads one: the objects made in build stay dormant, then the inspector
        /// fields are wired (WireInspectorFields), then every active object wakes (Awake, OnEnable); Start comes with the next frame.</summary>
        public static void LoadScene(Action build)
        {
            loading = true;
            try { build(); } finally { loading = false; }
            WireInspectorFields();
            foreach (GameObject g in objects.ToArray()) if (g && g.inScene && g.transform.parent == null && g.active) Activate(g, true);
        }
        internal static bool loading;

        /// <summary>Fills the null public or [SerializeField] engine-object fields (not [HideInInspector]) of the game's components, in the scene
        /// and in assets: a game's component type gets the scene's one live component of that type, else a shared placeholder asset
        /// (a GameObject holding that component, itself wired); an engine component, GameObject or Transform field a blank part of
        /// its own under its owner (one named as a prefab: a blank asset); another asset type a new blank one. As the engine's
        /// loading leaves them, null strings become "", null lists and arrays empty, null [Serializable] objects new.</summary>
        public static void WireInspectorFields()
        {
            var made = new Dictionary<Type, Object>();
            var todo = new Queue<Component>(objects.Where(g => g).SelectMany(g => g.comps));
            while (todo.Count > 0)
            {
                Component c = todo.Dequeue();
                if (c.GetType().Assembly != typeof(Host).Assembly) Wire(c, made, todo, 0, c);
            }
        }
        static void Wire(object target, Dictionary<Type, Object> made, Queue<Component> todo, int depth, Component owner)
        {
            foreach (FieldInfo f in Clone.Serialized(target.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (t.IsValueType || v is Object || typeof(Object).IsAssignableFrom(t) && f.IsDefined(typeof(HideInInspector))) continue;
                if (v == null && depth < 10)
                {
                    v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                        : typeof(Object).IsAssignableFrom(t) ? Placeholder(t, f.Name, owner.gameObject.inScene ? null : made, todo, owner) : New(t);
                    f.SetValue(target, v);
                }
                if (v is IList list && !(v is string) && depth < 10)
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Serialized lists hold no null plain objects (the engine's loading makes each element) and, here, no
                        // missing reference (a blank placeholder stands in for it, as for a field).
                        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                        if (list[i] == null && e != typeof(string)) list[i] = typeof(Object).IsAssignableFrom(e) ? Placeholder(e, f.Name, owner.gameObject.inScene ? null : made, todo, owner) : New(e);
                        if (list[i] != null && !(list[i] is Object) && !(list[i] is string)) Wire(list[i], made, todo, depth + 1, owner);
                    }
                else if (v != null && !(v is Object) && !(v is string) && depth < 10) Wire(v, made, todo, depth + 1, owner);
            }
        }
        // A serialized plain object as the engine's loading makes it: by its parameterless constructor, else uninitialised.
        internal static object New(Type t) => t.IsAbstract || !t.IsSerializable && !typeof(IList).IsAssignableFrom(t) ? null
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        // A game's component type with no one live object: a scene component's field gets a placeholder of its own (made is
        // null); an asset's fields share one a type.
        static Object Placeholder(Type t, string name, Dictionary<Type, Object> made, Queue<Component> todo, Component owner)
        {
            // A GameObject, Transform or engine component field that names no prefab holds a part of its owner (a panel, a
            // container, a button, a text): its placeholder is its own, under its owner, so that each copy of the owner has its
            // own. Other placeholders are assets, like prefabs.
            bool engine = t.Assembly == typeof(Host).Assembly;
            if ((t == typeof(GameObject) || engine && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) && !name.ToLowerInvariant().Contains("prefab"))
            {
                var part = new GameObject(name) { blank = true, inScene = owner.gameObject.inScene };
                part.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return part;
                Component p = part.AddComponent(t);
                foreach (Component c in part.comps) todo.Enqueue(c);
                return p;
            }
            made ??= new Dictionary<Type, Object>();
            if (t == typeof(GameObject)) return MakeAsset(new GameObject(name) { blank = true });
            if (t.IsAbstract) return null;
            if (made.TryGetValue(t, out Object o)) return o;
            if (typeof(Component).IsAssignableFrom(t))
            {
                Object[] live = engine ? new Object[0] : Live(t, true).Take(2).ToArray();
                if (live.Length == 1) return made[t] = live[0];
                GameObject g = MakeAsset(new GameObject(t.Name) { blank = true });
                o = g.AddComponent(t);
                foreach (Component c in g.comps) todo.Enqueue(c);
                return made[t] = o;
            }
            ConstructorInfo k = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            if (k == null) return null;
            o = (Object)k.Invoke(k.GetParameters().Select(p => p.ParameterType == typeof(int) ? 1 : p.ParameterType.IsArray ? Array.CreateInstance(p.ParameterType.GetElementType(), 0)
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            o.name = name;
            return o;
        }

        /// <summary>Makes g (and its children) an asset kept outside the scene, like a prefab: no life cycle until instantiated.</summary>
        public static GameObject MakeAsset(GameObject g) { SetInScene(g, false); return g; }
        /// <summary>Makes g (and its children) blank: the missing scene's stand-in, holding whatever child or stand-in component the code looks for on it.</summary>
        public static GameObject MakeBlank(GameObject g) { foreach (GameObject o in g.Tree(true)) o.blank = true; return g; }

        // Key and mouse input for the next frame. PressKey/Click go down now and come up after the next frame.
        public static void Key(KeyCode key, bool down) => Input.Set(key, down);
        public static void PressKey(KeyCode key) { Input.Set(key, true); Input.release.Add(key); }
        public static void SetMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void MouseButton(int button, bool down) => Input.Set(KeyCode.Mouse0 + button, down);
        public static void Click(int button) => PressKey(KeyCode.Mouse0 + button);

        internal static void SetInScene(GameObject g, bool inScene)
        {
            foreach (GameObject o in g.Tree(true)) o.inScene = inScene;
            if (inScene && g.activeInHierarchy) Activate(g, true);
        }

        // The active subtree of g woke up (Awake/OnEnable) or went to sleep (OnDisable, coroutines stop).
        internal static void Activate(GameObject g, bool on)
        {
            if (loading) return;
            foreach (GameObject o in g.Tree(false).ToArray())
                foreach (Component c in o.comps.ToArray()) if (on) c.Wake(); else c.Sleep();
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                GameObject[] tree = g.Tree(true).ToArray();
                foreach (GameObject o in tree) foreach (Component c in o.comps.ToArray()) c.Sleep(); // all disabled before any goes
                foreach (GameObject o in tree) foreach (Component c in o.comps.ToArray()) DestroyNow(c);
                foreach (GameObject o in tree) o.destroyed = o.transform.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Transform) return;
            else if (obj is Component c)
            {
                if (c.gameObject.destroyed) return;
                c.Sleep();
                if (c.awoken) Call(c, "OnDestroy");
                c.gameObject.comps.Remove(c);
            }
            obj.destroyed = true;
        }

        // The live components (or GameObjects) of a type in the scene.
        internal static IEnumerable<Object> Live(Type type, bool includeInactive)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g || !g.inScene || !includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // The methods of a name on a type and its bases, private ones too, most derived first; by parameter count if given.
        internal static MethodInfo Find(Type type, string name, int args) => Methods(type, name).FirstOrDefault(m => args < 0 || m.GetParameters().Length == args);
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
            List<MethodInfo> l = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                l.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && !l.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methods[(type, name)] = l.ToArray();
        }

        internal static object Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name, 0);
            return m == null ? null : Invoke(m, c, null);
        }
        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        internal static void LogException(Exception e) => Console.Error.WriteLine(e);

        // SendMessage/BroadcastMessage: each receiver's method of that name, given the value if it takes one.
        internal static void Send(Component[] targets, string name, object value, SendMessageOptions options, string sender)
        {
            bool received = false;
            foreach (Component c in targets)
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = value == null ? Find(c.GetType(), name, 0) ?? Find(c.GetType(), name, 1)
                    : Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value)) ?? Find(c.GetType(), name, 0);
                if (m == null) continue;
                received = true;
                Invoke(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + sender + ")");
        }
    }
}
