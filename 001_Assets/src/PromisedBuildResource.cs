/*
 * Pairs a resource amount with the villager that promised it.
 */
using UnityEngine;

using Assets.Code;

public class PromisedBuildResource
{
	public ResourceAmount amount;
	public Villager promiser;
}
