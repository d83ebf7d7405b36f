/*
 * Drives one buildable entry in a VR build menu. Each frame it faces the main camera and checks,
 * against the player's focused land mass, whether the Building on buildingObject is affordable and
 * passes BuildInfoFloating's prerequisite check. It stores that result in Enabled and tints its
 * renderer by Enabled and by whether anything touches it. While touched, it also points and fills
 * the shared BuildInfoFloating panel. Using the object hands this item to GameUI.inst.OnBuild.
 */
using TMPro;
using UnityEngine;
using VRTK;

public class BuildItemVR : MonoBehaviour, BuildBuildingData
{
	public TextMeshPro titleText;

	public Transform infoMount;

	public Transform buildingMount;

	public VRTK_InteractableObject interactObject;

	public Color disabledColor = new Color(0.329f, 0.329f, 0.329f);
	public Color disabledHighlightColor = new Color(0.329f, 0.329f, 0.329f);

	public Color activeColor = new Color(0.254f, 0.596f, 0.0f);
	public Color highlightColor = new Color(0.423f, 1.0f, 0.0f);

	public MeshRenderer renderer;

	private bool _enabled = true;
	public bool Enabled
	{
		get
		{
			return _enabled;
		}
		set
		{
			_enabled = value;
		}
	}

	[HideInInspector]
	public Building PreReq;

	[HideInInspector]
	public Building prefab;

	[HideInInspector]
	public GameObject buildingObject;

	void Start()
	{
		// Using the VRTK object, which is its use action and not a touch, starts a build request
		// for this item.
		interactObject.InteractableObjectUsed += InteractObjectOnInteractableObjectUsed;

		inactiveStateIgnoreColliders = new BoxCollider[]
		{
			GetComponent<BoxCollider>()
		};

		activeStateEmptyColliders = new Collider[0];
	}

	private void InteractObjectOnInteractableObjectUsed(object sender, InteractableObjectEventArgs interactableObjectEventArgs)
	{
		GameUI.inst.OnBuild(this, false);
	}

	public Building GetBuilding()
	{
		return buildingObject.GetComponent<Building>();
	}

	public bool IsEnabled()
	{
		return Enabled;
	}

	private Collider[] inactiveStateIgnoreColliders;
	private Collider[] activeStateEmptyColliders;

	private void Update()
	{
		bool focused = interactObject.GetTouchingObjects().Count > 0;

		if(focused)
		{
			BuildInfoFloating.inst.PointAt(infoMount);
		}

		// Looks from the camera side with Vector3.down as up, then tilts 45 degrees about the
		// local X axis.
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position, Vector3.down) * Quaternion.Euler(45, 0, 0);

		// With no Player the checks are skipped, and Enabled keeps its last value, which is true
		// at first.
		if(Player.inst != null)
		{
			Building building = buildingObject.GetComponent<Building>();

			bool afford = BuildInfoFloating.CanAfford(Player.inst.FocusedLandMass, building);

			Assets.Code.ResourceAmount availableResource = BuildInfoFloating.GetResourceAvailableForBuilding(Player.inst.FocusedLandMass, building);

			BuildInfoFloating.SpecialBuildingPrereq specialPrereq;

			Enabled = BuildInfoFloating.inst.CheckPrereqs(building, afford, PreReq, out specialPrereq);

			// Only touched items write their data into the shared panel.
			if(focused)
			{
				BuildInfoFloating.inst.UpdateWithData(building, afford, availableResource, PreReq, specialPrereq);
			}
		}

		if(Enabled)
		{
			renderer.material.color = focused ? highlightColor : activeColor;
		}
		else
		{
			renderer.material.color = focused ? disabledHighlightColor : disabledColor;
		}
	}
}
