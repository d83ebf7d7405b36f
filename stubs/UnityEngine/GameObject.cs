// Stand-in for the engine's UnityEngine.GameObject: a named object holding components and children.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool inScene = true, active = true, keep, blank;
        public Transform transform { get; internal set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this(null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name ?? "New Game Object";
            // Every object gets a RectTransform (a Transform with UI anchors): the scene's blank placeholders stand for UI and world objects alike.
            transform = (Transform)Attach(new RectTransform());
            Host.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        internal Component Attach(Component c) { c.gameObject = this; comps.Add(c); return c; }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform)) return transform is RectTransform rt ? rt : transform.SwapTo(new RectTransform());
            if (type == typeof(Transform)) return transform;
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (inScene && activeInHierarchy && !Host.loading) c.Wake();
            return c;
        }

        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType) ?? (Component)Fill(type);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault() ?? (T)Fill(typeof(T));
        // A blank placeholder (the missing scene's stand-in) holds, blank, whatever stand-in component (engine, UI, libraries)
        // the code looks for on it; a component of the game's own it lacks, as in the engine, is null.
        object Fill(Type type) => blank && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == typeof(Host).Assembly ? AddComponent(type) : null;
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(comps.OfType<T>()); }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault() ?? (T)Fill(typeof(T));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => (includeInactive || activeInHierarchy ? Tree(includeInactive) : new GameObject[0]).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>()); }
        /// <summary>
        /// Parents are searched whether active or not; Unity's default search ignores components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (T c in t.gameObject.comps.OfType<T>()) return c;
            return default;
        }

        // This object and its descendants, depth first; children not active themselves skipped unless asked for.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                if (includeInactive || c.gameObject.active)
                    foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (inScene && was != activeInHierarchy) Host.Activate(this, value);
        }

        // A cube: a unit box mesh (24 vertices, a face each 4), a renderer and a box collider.
        static Mesh cube;
        /// <summary>
        /// Whatever the type, this builds the cube with a BoxCollider, and only the name follows
        /// type. Unity makes the matching sphere, capsule, cylinder, plane or quad and its own
        /// collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>().sharedMesh = cube ??= Cube();
            g.AddComponent<MeshRenderer>();
            g.AddComponent<BoxCollider>();
            return g;
        }
        static Mesh Cube()
        {
            var v = new List<Vector3>(); var n = new List<Vector3>(); var uv = new List<Vector2>(); var t = new List<int>();
            foreach (Vector3 d in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
            {
                Vector3 a = d.y != 0 ? Vector3.forward : Vector3.up, b = Vector3.Cross(a, d);
                int i = v.Count;
                foreach (Vector2 c in new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) })
                { v.Add((d + b * (2 * c.x - 1) + a * (2 * c.y - 1)) * 0.5f); n.Add(d); uv.Add(c); }
                t.AddRange(new[] { i, i + 1, i + 2, i, i + 2, i + 3 });
            }
            return new Mesh { name = "Cube", vertices = v.ToArray(), normals = n.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
        }

        // The layer of this object and all its children (the game's helper, listed with the engine's members).
        public void SetLayers(int layer) { foreach (GameObject g in Tree(true)) g.layer = layer; }

        /// <summary>
        /// Only whole names match; Unity's also reads a name containing '/' as a path down the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g && g.inScene && g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Host.Send(comps.ToArray(), methodName, value, options, name);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => Host.Send(GetComponentsInChildren<Component>(), methodName, parameter, options, name);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
    }
}
