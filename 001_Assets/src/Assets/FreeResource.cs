/*
 * Represents a loose, pooled resource item lying in the world that villagers can claim and carry,
 * and keeps every initialised instance in a static list. Init adds the instance to that list and
 * Shutdown takes it out. The Holder setter registers the item with FreeResourceManager as a
 * provider only while nobody holds it, so a fresh instance stays out of searches until Holder is
 * set to null. Claim and holder together decide availability, and the nested save class stores
 * transform, type and any DeadVillager data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Code;

using Assets.Code.Interface;

namespace Assets {
	public class FreeResource : PooledObject, IResourceProvider {
		public static ArrayExt<FreeResource> freeResources = new ArrayExt<FreeResource>(500);

		public float boundsHeight;
		public Material material;
		public ResourceAmount initAmount;
		internal ResourceAmount currAmount;
		bool registeredAsProvider = false;
		public FreeResourceType type;
		Villager holder;
		Villager claim;
		internal int landMassIdx = -1;
		/// <summary>
		/// Slot of this instance in freeResources, written by Init and refreshed by Shutdown; -1
		/// before the first Init.
		/// </summary>
		int idxIntoFreeResources = -1;

		int IResourceProvider.LandMass() => landMassIdx;

		void Awake() {
			disableBuiltInTickable = true;
		}

		/// <summary>
		/// Called on a prefab: takes an instance from the pool at pos, copies this prefab's
		/// material onto it, and, when landMassIdx is -1, looks the land mass up from the world
		/// cell at pos.
		/// </summary>
		public FreeResource CreateResource(Vector3 pos, int landMassIdx) {
			var newFreeResource = Alloc(pos) as FreeResource;
			newFreeResource.GetComponentInChildren<MeshRenderer>().material = material;
			newFreeResource.landMassIdx = landMassIdx;
			if (newFreeResource.landMassIdx == -1)
				newFreeResource.landMassIdx = World.inst.GetCellDataClamped(pos).landMassIdx;
			boundsHeight = GetComponentInChildren<MeshRenderer>().bounds.size.y;
			return newFreeResource;
		}

		public FreeResource CreateResource(Vector3 pos, int landMassIdx, ResourceAmount resourceValueOverride) {
			var newFreeResource = CreateResource(pos, landMassIdx);
			// Assigned after creation, so it replaces whatever amount the new instance already
			// holds.
			newFreeResource.currAmount = resourceValueOverride;
			return newFreeResource;
		}

		public override void Init() {
			currAmount = initAmount;
			// Cleared without calling FreeResourceManager, so the item is not listed as a provider
			// until Holder is assigned.
			registeredAsProvider = false;
			freeResources.Add(this);
			idxIntoFreeResources = freeResources.Count - 1;
			gameObject.SetLayers(0);
			holder = null;
			claim = null;
		}

		public override void Shutdown() {
			if (registeredAsProvider) {
				FreeResourceManager.inst.RemoveResourceProvider(this);
			}
			freeResources.RemoveAt(idxIntoFreeResources);
			// After the removal, the entry now sitting at the freed index gets its cached slot
			// rewritten; the bounds check covers removing the last entry.
			if (freeResources.Count > 0 && idxIntoFreeResources < freeResources.Count) {
				freeResources.data[idxIntoFreeResources].idxIntoFreeResources = idxIntoFreeResources;
			}
		}

		public Villager Holder {
			get { return holder; }
			set {
				// Null registers the item as a provider once, guarded by registeredAsProvider; a
				// villager unregisters it, so held items never appear in searches.
				if (value == null) {
					if (!registeredAsProvider) {
						FreeResourceManager.inst.AddResourceProvider(this);
					}
					registeredAsProvider = true;
				} else {
					if (registeredAsProvider) {
						FreeResourceManager.inst.RemoveResourceProvider(this);
					}
					registeredAsProvider = false;
				}
				holder = value;
			}
		}

		bool HasClaim => claim != null;

		public Vector3 Position(FreeResourceType type) {
			return transform.position;
		}

		public ResourceAmount Amount() {
			return currAmount;
		}

		public FreeResource ProvideResource(FreeResourceType type) {
			return this;
		}

		bool IResourceProvider.ConsiderAsPrimary(FreeResourceType type) => true;

		public bool ProvidesType(FreeResourceType t) {
			return t == type;
		}

		public bool Available(FreeResourceType type) {
			// The type is ignored: the item is free only with neither a claim nor a holder.
			return !HasClaim && Holder == null;
		}

		public int MakeClaim(FreeResourceType forType, int count, Villager claimer) {
			// One claim at a time: returns 1 when unclaimed, otherwise 0; count is not used.
			if (!claim) {
				claim = claimer;
				return 1;
			}
			return 0;
		}

		public void ReleaseClaim(FreeResourceType forType, Villager claimer) {
			// Clears the claim whichever villager asks.
			claim = null;
		}

		[Serializable]
		public class FreeResourceSaveData : SaveClass<FreeResource, FreeResourceSaveData> {
			public SerializableVector3 position;
			public SerializableQuaternion rotation;
			public FreeResourceType type;

			[System.Runtime.Serialization.OptionalField(VersionAdded=2)]
			public List<object> components = new List<object>();

			/// <summary>
			/// Field initialisers do not run during binary deserialization, so saves lacking the
			/// optional field get an empty list instead of null.
			/// </summary>
			[System.Runtime.Serialization.OnDeserializing]
			void SetDefaults(System.Runtime.Serialization.StreamingContext sc) {
				components = new List<object>();
			}

			public override FreeResourceSaveData Pack(FreeResource f) {
				position = f.transform.position;
				rotation = f.transform.rotation;
				type = f.type;
				if (f.GetComponent<DeadVillager>()) components.Add(new DeadVillager.DeadVillagerSaveData().Pack(f.GetComponent<DeadVillager>()));
				return this;
			}

			/// <summary>
			/// The type is not applied here, because the caller picks the prefab from it.
			/// DeadVillager data is restored only into a DeadVillager component already on f.
			/// </summary>
			public override FreeResource Unpack(FreeResource f) {
				f.transform.position = position;
				f.transform.rotation = rotation;
				for (int i = 0; i < components.Count; i ++) {
					if (components[i] is DeadVillager.DeadVillagerSaveData) {
						((DeadVillager.DeadVillagerSaveData)components[i]).Unpack(f.GetComponent<DeadVillager>());
					}
				}
				return f;
			}
		}
	}
}
