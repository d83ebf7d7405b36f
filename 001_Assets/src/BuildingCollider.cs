/*
 * Links a collider to the nearest Building on its own GameObject or an ancestor, and lets callers
 * switch that collider on or off.
 */
using UnityEngine;

public class BuildingCollider : MonoBehaviour
{
	[HideInInspector] public Building Building;
	[HideInInspector] public Collider Collider;

	void Awake()
	{
		Collider = GetComponent<Collider>();
	}

	void Start()
	{
		Transform t = transform;
		Building building = t.GetComponent<Building>();

		// Walks up the parents until a Building is found or the root is reached.
		while(t.parent != null && building == null)
		{
			t = t.parent;
			building = t.GetComponent<Building>();
		}

		// A root named InGameUI gets no warning, and Building stays null either way.
		if(building == null && t.name != "InGameUI")
		{
			Debug.LogWarning("BuildingCollider not nested at or under a building");
		}
		else
		{
			Building = building;
		}
	}

	public void EnableColliders(bool enable)
	{
		Collider.enabled = enable;
	}
}
