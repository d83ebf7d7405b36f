// Stand-in for the engine's UnityEngine.Mesh: holds its arrays; bounds, normals and combining are computed, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        internal MeshFilter owner; // the filter whose .mesh copy this is
        // Arrays are replaced, never written in place, so copies may share them.
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector4[] tans = new Vector4[0];
        Vector2[][] uvs = new Vector2[8][];
        List<int[]> subs = new List<int[]> { new int[0] };
        public Bounds bounds;

        public Mesh() { }

        internal Mesh(Mesh m)
        {
            name = m.name + " Instance";
            verts = m.verts; norms = m.norms; tans = m.tans; uvs = m.uvs;
            subs = new List<int[]>(m.subs); bounds = m.bounds;
        }

        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = (Vector3[])value.Clone(); }
        public Vector4[] tangents { get => (Vector4[])tans.Clone(); set => tans = (Vector4[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])(uvs[0] ?? new Vector2[0]).Clone(); set => SetUVs(0, new List<Vector2>(value)); }

        // All sub-meshes' triangles; setting makes one sub-mesh and recomputes the bounds, as the engine does.
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (int[] s in subs) all.AddRange(s); return all.ToArray(); }
            set { subs = new List<int[]> { (int[])value.Clone() }; RecalculateBounds(); }
        }

        public void SetTriangles(List<int> triangles, int submesh)
        {
            var s = new List<int[]>(subs);
            while (s.Count <= submesh) s.Add(new int[0]);
            s[submesh] = triangles.ToArray();
            subs = s;
            RecalculateBounds();
        }

        public void SetUVs(int channel, List<Vector2> uvs) { this.uvs = (Vector2[][])this.uvs.Clone(); this.uvs[channel] = uvs.ToArray(); }

        public void Clear()
        {
            verts = norms = new Vector3[0]; tans = new Vector4[0]; uvs = new Vector2[8][];
            subs = new List<int[]> { new int[0] }; bounds = default;
        }

        // A hint for the engine's GPU buffers; nothing to do here.
        public void MarkDynamic() { }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            bounds = b;
        }

        // Each vertex gets the normalised sum of the area-weighted normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            foreach (int[] s in subs)
                for (int i = 0; i + 2 < s.Length; i += 3)
                {
                    Vector3 f = Vector3.Cross(verts[s[i + 1]] - verts[s[i]], verts[s[i + 2]] - verts[s[i]]);
                    n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        // Replaces this mesh with the given meshes, moved by their matrices when useMatrices is set.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var parts = new List<CombineInstance>();
            foreach (CombineInstance c in combine) if (c.mesh != null) parts.Add(c);

            // One attribute of every part, transformed; parts that lack it add default values.
            T[] Cat<T>(Func<Mesh, T[]> get, Func<Matrix4x4, Func<T, T>> per)
            {
                if (!parts.Exists(p => get(p.mesh).Length > 0)) return new T[0];
                var r = new List<T>();
                foreach (CombineInstance p in parts)
                {
                    T[] a = get(p.mesh);
                    Func<T, T> f = per(useMatrices ? p.transform : Matrix4x4.identity);
                    for (int i = 0; i < p.mesh.verts.Length; i++) r.Add(i < a.Length ? f(a[i]) : default);
                }
                return r.ToArray();
            }

            var s = new List<int[]>();
            var merged = new List<int>();
            int b0 = 0;
            foreach (CombineInstance p in parts)
            {
                int[] t = p.subMeshIndex < p.mesh.subs.Count ? p.mesh.subs[p.subMeshIndex] : new int[0];
                int[] o = new int[t.Length];
                for (int i = 0; i < t.Length; i++) o[i] = t[i] + b0;
                if (mergeSubMeshes) merged.AddRange(o); else s.Add(o);
                b0 += p.mesh.verts.Length;
            }
            if (mergeSubMeshes || s.Count == 0) s = new List<int[]> { merged.ToArray() };

            var u = new Vector2[8][];
            for (int k = 0; k < 8; k++) { int ch = k; u[k] = Cat(m => m.uvs[ch] ?? new Vector2[0], m => x => x); }
            tans = Cat(m => m.tans, m => x => { Vector3 d = m.MultiplyVector(x).normalized; return new Vector4(d.x, d.y, d.z, x.w); });
            // Normals go through the inverse transpose, so scaling keeps them upright.
            norms = Cat(m => m.norms, m => { Matrix4x4 n = m.inverse.transpose; return x => n.MultiplyVector(x).normalized; });
            verts = Cat(m => m.verts, m => x => m.MultiplyPoint3x4(x));
            uvs = u; subs = s;
            RecalculateBounds();
        }
    }
}
