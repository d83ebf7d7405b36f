/*
 * Animates a stack of buildings sinking into the ground on one cell, then hands the cell to the
 * world to be turned into rubble. Collapse snapshots the stack, removes or blows up the bottom
 * structure at once, and sets the collapse flag. From then on, Update lowers every occupying
 * structure each frame with growing speed. Any structure that sinks below ground level is exploded
 * out of the way. When no structure is left at or above ground, the world wrecks the column from
 * the snapshot and the component destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
	internal class BuildingStackCollapse : MonoBehaviour
	{
		/// <summary>
		/// Downward acceleration in world units per second squared, added to downVelocity each
		/// frame.
		/// </summary>
		float gravity = 1.2f;

		Cell c;

		bool collapse;

		float downVelocity;

		string nameOfTopBuilding;

		/// <summary>
		/// Stack snapshot taken before anything is moved or vanished, so WreckColumn sees the
		/// original stack.
		/// </summary>
		List<Rubble.BuildingState> buildingStates;

		public void Collapse(Cell c)
		{
			this.c = c;
			collapse = true;
			downVelocity = 0f;

			// Snapshot first: the vanish and explode steps below change the cell's structures.
			buildingStates = Rubble.MakeBuildingStack(c);

			if (c.TopStructure)
			{
				nameOfTopBuilding = c.TopStructure.FriendlyName; 
			}

			// Paths and aqueducts at the bottom are vanished outright; the explode below then
			// still runs on the bottom structure.
			if (c.BottomStructure.categoryHash == World.pathHash)
			{ 
				World.inst.VanishBuilding(c.BottomStructure);
			}

			if (c.BottomStructure.uniqueNameHash == World.aqueductHash)
			{
				World.inst.VanishBuilding(c.BottomStructure);
			}

			if (c.BottomStructure)
			{
				// Exploding sends the bottom structure to y = -20, so Update already counts it as
				// finished.
				BuildingExplode(c.BottomStructure);
			}
		}

		void Update()
		{
			if (collapse)
			{
				// Speed grows every frame, so buildings accelerate as they sink.
				downVelocity += gravity * Time.deltaTime;

				var buildings = c.OccupyingStructure;

				bool finishedCollapse = true;

				for (int i = 0; i < buildings.Count; i++)
				{
					// Runs every frame for every structure in the cell while the collapse lasts,
					// including ones already sunk.
					buildings[i].GruesomeVillagerDeath();

					if (buildings[i].transform.position.y >= 0f)
					{
						finishedCollapse = false;

						Vector3 vel = new Vector3(0f, downVelocity * Time.deltaTime, 0f);

						buildings[i].transform.position -= vel;

                        MeshRenderer mr = buildings[i].GetComponentInChildren<MeshRenderer>();

						// The material's break offset is shifted by the same vertical step as the
						// building, keeping the two in sync.
						if (mr.material.HasProperty("_BreakOffset"))
						{
							Vector4 breakOff = mr.material.GetVector("_BreakOffset");

							breakOff += new Vector4(0f, vel.y, 0f, 0f);

							mr.material.SetVector("_BreakOffset", breakOff);
						}

						if (buildings[i].transform.position.y < 0f)
						{
							// Each structure that passes ground level slows the fall of the rest:
							// with downVelocity 0.6 and gravity 1.2, it becomes 0.6 - (1 - 0.5) =
							// 0.1; at or above 1.2 nothing is taken off.
							downVelocity -= 1f - Mathf.Clamp01(downVelocity / gravity);

							BuildingExplode(buildings[i]);
						}
					}
				}

				// True only when every structure is below y = 0, or the cell has none.
				if (finishedCollapse)
				{
					World.inst.WreckColumn(c, buildingStates);

					this.collapse = false;

					Destroy(this);
				}
			}
		}

		public void BuildingExplode(Building b)
		{
			// Plays dust, puff and sound at the building centre, then keeps x and z but sets y to
			// -20, far below the y >= 0 test in Update.
			OneOffEffect collapseParticles = EffectsMan.inst.BuildingCollapseExplode.CreateAndPlay(b.Center());
			EffectsMan.inst.BuildPuff.CreateAndPlay(b.Center());

			SfxSystem.inst.PlayFromBank("buildingcollapse", b.Center());

			b.transform.position = b.transform.position.xz() + (new Vector3(0f, -20f, 0f));
		}
	}
}
