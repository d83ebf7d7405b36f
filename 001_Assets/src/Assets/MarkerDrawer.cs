/*
 * Collects up to fifty marker positions through AddPoint, and Draw turns each one into a
 * scale-and-translate matrix and renders the person-marker mesh. The mesh is drawn with one
 * instanced call when Settings reports instancing support, and with one call per marker otherwise.
 * Positions pile up until Clear resets the count, so callers clear before refilling.
 */
using UnityEngine;

namespace Assets
{
	public class MarkerDrawer : MonoBehaviour
	{
		public static MarkerDrawer inst = null;

		int count;

		const int numPointsMax = 50;

		Matrix4x4[] points = new Matrix4x4[numPointsMax];
		Vector3[] pointVec = new Vector3[numPointsMax];

		public float markerBounceSpeed = 8;
		public float markerBounceMagnitude;

		public Mesh personMarkerMesh;
		public Material personMarkerMaterial;

		float totalTime;

		void Awake()
		{
			inst = this;
		}
		public void AddPoint(Vector3 position)
		{
			pointVec[count++] = position;
		}
		public void Clear()
		{
			count = 0;
		}
		public void Draw()
		{
			totalTime += Time.deltaTime;
			float val = (Mathf.Sin(totalTime * markerBounceSpeed) + 1.0f) * 0.5f;
            val *= markerBounceMagnitude + Cam.inst.dist / 50f;
            // Markers grow with camera distance but never shrink below 0.75; for example, at dist
            // 60 every axis is scaled by 2.
            float scale = Mathf.Max(0.75f, Cam.inst.dist / 30);
			Vector3 scaleVec = new Vector3(scale, scale, scale);
			for (int i = 0; i < count; i++)
			{
                Mathff.SetTS(ref points[i], pointVec[i], scaleVec);
			}
			if (Settings.inst.supportsInstancing)
			{
				Graphics.DrawMeshInstanced(personMarkerMesh, 0, personMarkerMaterial, points, count);
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					Graphics.DrawMesh(personMarkerMesh, points[i], personMarkerMaterial, 0);
				}
			}
		}
	}
}
