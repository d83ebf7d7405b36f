// Stand-in for the engine's UnityEngine.Transform: position, rotation, scale and the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 lp;
        [SerializeField] Quaternion lr = new Quaternion(0, 0, 0, 1);
        [SerializeField] Vector3 ls = new Vector3(1, 1, 1);
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        // Hierarchy.
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(System.Math.Clamp(index, 0, _parent.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            GameObject g = gameObject;
            bool was = g.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (p != null && p.gameObject.inScene != g.inScene) { Host.SetInScene(g, p.gameObject.inScene); was = false; }
            if (g.inScene && was != g.activeInHierarchy) Host.Activate(g, !was);
        }

        // Puts t in this transform's place (a GameObject getting a RectTransform).
        internal Transform SwapTo(Transform t)
        {
            t.lp = lp; t.lr = lr; t.ls = ls; t._parent = _parent;
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c._parent = t; t.children.Add(c); }
            GameObject g = gameObject;
            g.comps[g.comps.IndexOf(this)] = t;
            t.gameObject = g;
            g.transform = t;
            destroyed = true;
            return t;
        }
        // Links a clone under its parent clone, keeping its local values.
        internal void Link(Transform p) { _parent = p; p.children.Add(this); }
    }
}
