/*
 * Shows exactly one of two sack objects, full or empty, and starts with the empty one showing.
 */
using UnityEngine;

public class ThiefSack : MonoBehaviour
{
	public GameObject sackFull;
	public GameObject sackEmpty;
	
	void Start ()
	{
		SetStolenVisibility(false);
	}

	public void SetStolenVisibility(bool show)
	{
		sackFull.SetActive(show);
		sackEmpty.SetActive(!show);
	}
}
