/*
 * Holds one grave's state: whether it is occupied, how long it has stood, its crack quality, and
 * the buried person's name and age.
 */
using UnityEngine;

public class GraveData
{
	public bool occupied = false;
	public float timeStanding = 0f;
	public enum QualityState
	{
		Good,
		Cracked,
	}
	public QualityState qualityState = QualityState.Good;
	public string personName;
    public float personAge;
}
