/*
 * Shows a building's reach as rings and flat discs around position while that building is placed
 * and selected; Start disables the component and OnSelectionChanged toggles it. LateUpdate eases
 * currRad toward the radius for currHeight and draws the ring for currHeight at that eased size.
 * It also draws the outermost ring in disableMaterial while the building is the placement hover
 * target, plus discs for the current and the maximum reach.
 */
using UnityEngine;

public class MaxRangeDisplay : MonoBehaviour
{
	internal float yOffset;
	internal float initRadius;
	internal float unitsPerRing;
	internal int numRings;
	internal int currHeight;
	internal Vector3 position;

	float currRad;

	public Mesh ring;
	public Mesh cylinder;
	public Material material;
	public Material inRangeMat;
	public Material disableMaterial;
	public Material inDisableMaterial;

	Building b;

	void Start()
	{
		enabled = false;
		b = GetComponent<Building>();
	}
	void LateUpdate()
	{
		float rad = initRadius + currHeight * unitsPerRing;
		// The factor 40 × unscaledDeltaTime is clamped to 0.0166–0.5, so at 60 fps it is 0.5 and
		// the radius closes half the remaining gap each frame, regardless of time scale.
		currRad = Mathff.Lerp(currRad, rad, Mathff.Clamp(Time.unscaledDeltaTime * 40f, 0.0166f, 0.5f));

		Vector3 pos = position;
		pos.y = 0.25f;
        for (int i = 0; i <= numRings; i++)
		{
			float rad2 = initRadius + i * unitsPerRing;
			// Mesh scale is the diameter: with initRadius 3, unitsPerRing 2 and i 2, the ring is
			// 14 units wide.
			Matrix4x4 matrix = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(2 * rad2, 3f, 2 * rad2));
			if(currHeight == i)
			{
				matrix = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(2 * currRad, 3f, 2 * currRad));
				Graphics.DrawMesh(ring, matrix, material, 0, Camera.main, 0, null, false, false, false);
			}
			else if (i == numRings && b == GameUI.inst.CurrPlacementMode.GetHoverBuilding())
			{
				Graphics.DrawMesh(ring, matrix, disableMaterial, 0, Camera.main, 0, null, false, false, false);
			}
		}

		// Both discs use 97% of their radius, so they sit just inside the matching ring.
		Matrix4x4 matrix0 = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(2 * currRad * 0.97f, 0.1f, 2 * currRad * 0.97f));
		Graphics.DrawMesh(cylinder, matrix0, inRangeMat, 0, Camera.main, 0, null, false, false, false);

		float rad3 = initRadius + numRings * unitsPerRing;
		Matrix4x4 matrix1 = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(2 * rad3 * 0.97f, 0.05f, 2 * rad3 * 0.97f));
		Graphics.DrawMesh(cylinder, matrix1, inDisableMaterial, 0, Camera.main, 0, null, false, false, false);
	}

	void OnSelectionChanged()
	{
		Building selected = GameUI.inst.GetBuildingSelected();
		enabled =  b.IsPlaced() && selected == b;
	}
}
