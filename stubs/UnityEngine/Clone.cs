// Part of the engine stand-in: Object.Instantiate's copy, by the engine's serialization rules (public or [SerializeField] fields, deep lists/arrays/[Serializable] classes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Copy(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object a = original.ShallowCopy();
                CopyFields(original, a, map, 0);
                a.name = original.name + "(Clone)";
                return a;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = Make(src, map);
            foreach (var kv in map.ToArray()) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.Link(parent);
            if (place) { root.transform.position = position; root.transform.rotation = rotation; }
            Host.SetInScene(root, true);
            return (Object)map[original];
        }

        // The clone of g and its children, with new blank components, outside the scene until set up.
        static GameObject Make(GameObject g, Dictionary<object, object> map)
        {
            GameObject n = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            n.inScene = false; n.blank = g.blank; n.active = g.active; n.tag = g.tag; n.layer = g.layer;
            map[g] = n; map[g.transform] = n.transform;
            foreach (Component c in g.comps) if (!(c is Transform)) map[c] = n.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform t in g.transform.children) Make(t.gameObject, map).transform.Link(n.transform);
            return n;
        }

        internal static FieldInfo[] Serialized(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            List<FieldInfo> l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Kept(f.FieldType)));
            return fields[type] = l.ToArray();
        }
        // The types the engine serializes: primitives, strings, enums, structs, engine objects, [Serializable] classes, their arrays and lists.
        internal static bool Kept(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || List(t) is Type e && Kept(e)
            || t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        /// <summary>
        /// Since Kept recurses through this, this stub keeps jagged arrays and lists of lists,
        /// which Unity never serializes, and structs without [Serializable], which Unity skips.
        /// </summary>
        internal static Type List(Type t) => t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Values copied as they are: primitives, enums, strings, the engine's structs.
        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine";
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Serialized(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), map, depth));
        }
        static object Value(object v, Dictionary<object, object> map, int depth)
        {
            // A null field of a [Serializable] class type is copied as null here, whereas Unity's
            // serializer gives the clone a new instance.
            if (v == null || Plain(v.GetType())) return v;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            if (depth > 10) return null;
            Type t = v.GetType();
            if (v is Array a)
            {
                if (Plain(t.GetElementType())) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (List(t) != null)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Value(e, map, depth + 1));
                return n;
            }
            object d = t.IsValueType ? v : Host.New(t);
            if (d != null) CopyFields(v, d, map, depth + 1);
            return d;
        }
    }
}
