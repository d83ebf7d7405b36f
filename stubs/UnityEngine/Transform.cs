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
        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(lp, lr, ls) : _parent.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            p = lr * Vector3.Scale(ls, p) + lp;
            return _parent == null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(p.x / ls.x, p.y / ls.y, p.z / ls.z);
        }
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void Rotate(float xAngle, float yAngle, float zAngle) => lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);

        // Hierarchy.
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        /// <summary>
        /// On a blank placeholder, an index past the end makes blank children until that index
        /// exists, where Unity throws; on any other object the list throws
        /// ArgumentOutOfRangeException, not Unity's UnityException.
        /// </summary>
        public Transform GetChild(int index) { while (gameObject.blank && index >= children.Count) Blank("Child" + children.Count); return children[index]; }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                // A name missing under a blank placeholder gives a new blank child instead of the
                // null Unity returns, so a path that stays under placeholders always resolves.
                t = t.children.Find(c => c.name == part) ?? (t.gameObject.blank ? t.Blank(part) : null);
                if (t == null) return null;
            }
            return t;
        }
        // A blank child of a blank placeholder, made where the code looks for one.
        Transform Blank(string n) { var g = new GameObject(n) { blank = true, inScene = gameObject.inScene }; g.transform.SetParent(this, false); return g.transform; }
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(System.Math.Clamp(index, 0, _parent.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            GameObject g = gameObject;
            bool was = g.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 s = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
                ls = new Vector3(scale.x / s.x, scale.y / s.y, scale.z / s.z);
            }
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
