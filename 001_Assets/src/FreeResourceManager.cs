/*
 * Indexes resource providers and storages so villagers can find the nearest free item or a storage
 * with room. Each land mass gets a LandMassRegistry with one provider list and one storage list
 * per resource type. Providers are also bucketed into a coarse spatial grid of
 * regionResolution-sized cells, built on the first provider registration. FreeResource adds and
 * removes itself through AddResourceProvider and RemoveResourceProvider as its holder changes.
 * Searches scan one land-mass list, or walk the grid in a spiral when that list is large, and the
 * nested save class stores unheld resources and auto-managed stacks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Assets;
using Assets.Code;
using Assets.Code.Interface;
using Assets.Interface;
using Debug = UnityEngine.Debug;

public class FreeResourceManager : MonoBehaviour {
	[Serializable]
	public struct ResourceToPrefab {
		public FreeResourceType type;
		public Assets.FreeResource prefab;
	}
	[Serializable]
	public struct ResourceToStackPrefab {
		public FreeResourceType type;
		public GameObject prefab;
	}
	/// <summary>
	/// Providers in one grid cell, split by type; a cell mixes land masses, so searches over cells
	/// must check LandMass().
	/// </summary>
	public class ResourceRegionCache {
		public ArrayExt<ResourceProviderRegistry> providerRegistry = new ArrayExt<ResourceProviderRegistry>(9);

		public ResourceRegionCache() {
			// Entries are added in enum order, so data[(int)type] is the registry for that type;
			// the lookups in this class rely on that.
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i ++) {
				var registry = new ResourceProviderRegistry();
				registry.type = (FreeResourceType)i;
				providerRegistry.Add(registry);
			}
		}

		public void Add(IResourceProvider resource) {
			for (int i = 0; i < providerRegistry.Count; i ++) {
				if (resource.ProvidesType(providerRegistry.data[i].type)) {
					providerRegistry.data[i].resources.Add(resource);
				}
			}
		}

		public void Remove(IResourceProvider resource) {
			for (int i = 0; i < providerRegistry.Count; i ++) {
				if (resource.ProvidesType(providerRegistry.data[i].type)) {
					providerRegistry.data[i].resources.Remove(resource);
				}
			}
		}
	}

	ResourceRegionCache[,] resourceRegion;

	/// <summary>
	/// Per land mass: providers and storages split by type, plus storages, which holds every
	/// registered storage regardless of type.
	/// </summary>
	public class LandMassRegistry {
		public ArrayExt<ResourceProviderRegistry> providerRegistry = new ArrayExt<ResourceProviderRegistry>(9);
		public ArrayExt<ResourceStorageRegistry> storageRegistry = new ArrayExt<ResourceStorageRegistry>(9);
		public ArrayExt<IResourceStorage> storages = new ArrayExt<IResourceStorage>(50);

		public LandMassRegistry() {
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i ++) {
				var registry = new ResourceProviderRegistry();
				registry.type = (FreeResourceType)i;
				providerRegistry.Add(registry);

				var storageReg = new ResourceStorageRegistry();
				storageReg.type = (FreeResourceType)i;
				storageRegistry.Add(storageReg);
			}
		}

		public void Add(IResourceProvider resource) {
			for (int i = 0; i < providerRegistry.Count; i ++) {
				if (resource.ProvidesType(providerRegistry.data[i].type)) {
					providerRegistry.data[i].resources.Add(resource);	
				}
			}
		}

		public void Remove(IResourceProvider resource) {
			for (int i = 0; i < providerRegistry.Count; i ++) {
				if (resource.ProvidesType(providerRegistry.data[i].type)) {
					providerRegistry.data[i].resources.Remove(resource);	
				}
			}
		}

		/// <summary>
		/// A storage goes into the list of each type its StoresTypePublic accepts, and once into
		/// storages.
		/// </summary>
		public void Add(IResourceStorage storage) {
			for (int i = 0; i < storageRegistry.Count; i ++) {
				if (storage.StoresTypePublic(storageRegistry.data[i].type)) {
					storageRegistry.data[i].resources.Add(storage);	
				}
			}
			storages.Add(storage);
		}

		public void Remove(IResourceStorage storage) {
			for (int i = 0; i < storageRegistry.Count; i ++) {
				if (storage.StoresTypePublic(storageRegistry.data[i].type)) {
					storageRegistry.data[i].resources.Remove(storage);	
				}
			}
			storages.Remove(storage);
		}
	}
	[NonSerialized] public ArrayExt<LandMassRegistry> landMassRegistry = new ArrayExt<LandMassRegistry>(10);
	/// <summary>
	/// Returned by the lookups for out-of-range land masses; nothing in this class adds to it, so
	/// its lists stay empty.
	/// </summary>
	LandMassRegistry emptyLandMassRegistry = new LandMassRegistry();

	public ResourceToPrefab[] prefabs = new ResourceToPrefab[4];
	public ResourceToStackPrefab[] autoStackPrefabs = new ResourceToStackPrefab[4];

	/// <summary>
	/// This manager keeps track of resources all over the map.
	/// </summary>
	public static FreeResourceManager inst;

	public class ResourceProviderRegistry {
		internal FreeResourceType type;
		internal ArrayExt<IResourceProvider> resources = new ArrayExt<IResourceProvider>( 200 );
	}

	public class ResourceStorageRegistry {
		internal FreeResourceType type;
		internal ArrayExt<IResourceStorage> resources = new ArrayExt<IResourceStorage>( 200 );
	}

	public FreeResource GetPrefabFor(FreeResourceType t) {
		for (int i = 0; i < prefabs.Length; i ++) {
			if (prefabs[i].type == t) {
				return prefabs[i].prefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Writes count into the prefab's Stack before instantiating, so the clone starts with those
	/// values and the prefab keeps them for later calls. Returns null when no entry matches t.
	/// </summary>
	public GameObject GetAutoStackFor(FreeResourceType t, int count) {
		for (int i = 0; i < autoStackPrefabs.Length; i ++) {
			if (autoStackPrefabs[i].type == t) {
				var prefab = autoStackPrefabs[i].prefab.GetComponent<Stack>();
				prefab.InitCount = count;
				prefab.maxStackCount = count;

				return GameObject.Instantiate(autoStackPrefabs[i].prefab);
			}
		}
		return null;
	}

	void Start() {
		inst = this;
	}

	public void Reset() {
		// The grid is rebuilt on the next provider registration; the LandMassRegistry objects
		// below are kept but emptied.
		resourceRegion = null;
		for (int i = 0; i < ResourceStackAutoManager.stacks.Count; i ++) {
			Destroy(ResourceStackAutoManager.stacks[i].gameObject);
		}
		ResourceStackAutoManager.stacks.Clear();

		for (int i = 0; i < landMassRegistry.Count; i ++) {
			var registry = landMassRegistry.data[i].providerRegistry;
			for (int j = 0; j < registry.Count; j ++) {
				registry.data[j].resources.Clear();
			}

			var storageRegistry = landMassRegistry.data[i].storageRegistry;
			for (int j = 0; j < storageRegistry.Count; j ++) {
				storageRegistry.data[j].resources.Clear();
			}
			landMassRegistry.data[i].storages.Clear();
		}

		// The loop ends only if each release takes the first entry out of freeResources; the Clear
		// afterwards resets the list itself.
		while (Assets.FreeResource.freeResources.Count > 0) {
			Assets.FreeResource.freeResources.data[0].Release();
		}
		Assets.FreeResource.freeResources.Clear();
	}

	public void AddResourceProvider(IResourceProvider resource) {
		int landMassIdx = resource.LandMass();
		// Grows the list until landMassIdx is a valid index: with 1 registry and index 3, three
		// new registries are added.
		while (landMassRegistry.Count <= landMassIdx) {
			landMassRegistry.Add(new LandMassRegistry());
		}

		landMassRegistry.data[landMassIdx].Add(resource);

		if (resourceRegion == null) {
			// Sized from the world grid: a grid width of 100 with regionResolution 5 gives 100/5+1
			// = 21 columns.
			var w = World.inst.GridWidth/regionResolution+1;
			var h = World.inst.GridHeight/regionResolution+1;
			resourceRegion = new ResourceRegionCache[w,h];
			for (int j = 0; j < h; j ++) {
				for (int i = 0; i < w; i ++) {
					resourceRegion[i,j] = new ResourceRegionCache();
				}
			}
		}

		var pos = resource.Position(FreeResourceType.None);
		// The cell index is the position divided by the cell size and truncated: x = 12.7 maps to
		// column 2.
		var x = (int)(pos.x/regionResolution);
		var y = (int)(pos.z/regionResolution);

		resourceRegion[x,y].Add(resource);
	}

	/// <summary>
	/// The cell is found from the provider's current position, so a provider must not move while
	/// registered or a different cell is searched. Its land mass must already have a registry.
	/// </summary>
	public void RemoveResourceProvider(IResourceProvider resource) {
		int landMassIdx = resource.LandMass();
		landMassRegistry.data[landMassIdx].Remove(resource);

		if (resourceRegion != null) {
			var pos = resource.Position(FreeResourceType.None);
			var x = (int)(pos.x/regionResolution);
			var y = (int)(pos.z/regionResolution);
			resourceRegion[x,y].Remove(resource);
		}
	}

	/// <summary>
	/// Out-of-range land masses, including -1, get the empty registry's list.
	/// </summary>
	public ArrayExt<IResourceProvider> GetResourceListFor(FreeResourceType type, int landMass) {
		if (landMass >= 0 && landMass < landMassRegistry.Count)
			return landMassRegistry.data[landMass].providerRegistry.data[(int)type].resources;
		return emptyLandMassRegistry.providerRegistry.data[(int)type].resources;
	}

	public ArrayExt<IResourceStorage> GetResourceStorageListFor(FreeResourceType type, int landMass) {
		if (landMass >= 0 && landMass < landMassRegistry.Count)
			return landMassRegistry.data[landMass].storageRegistry.data[(int)type].resources;
		return emptyLandMassRegistry.storageRegistry.data[(int)type].resources;
	}

	public ArrayExt<IResourceStorage> GetResourceStorageListFor(int landMass) {
		if (landMass >= 0 && landMass < landMassRegistry.Count)
			return landMassRegistry.data[landMass].storages;
		return emptyLandMassRegistry.storages;
	}

	void Update() {
	}

	public delegate bool providerFilter(IResourceProvider x, FreeResourceType type);
	public delegate float CustomScore(IResourceProvider provider, FreeResourceType type, Villager villager);

	/// <summary>
	/// Side length of a grid cell in world units, used both when bucketing providers and when
	/// walking the spiral.
	/// </summary>
	int regionResolution = 5;
	/// <summary>
	/// With fewer than 50 providers on the land mass, every one is scanned; this path also runs
	/// before the grid exists. Otherwise the grid is walked in a square spiral from the cell
	/// holding pos, and the search returns once a turn of the spiral yields a candidate. A nearer
	/// provider in a cell not yet visited can therefore be passed over. The lowest squared XZ
	/// distance wins, and providers that are unavailable or rejected by filter are skipped.
	/// </summary>
	public IResourceProvider FindClosestResourceProviderFor(FreeResourceType type, Vector3 pos, int landmass, providerFilter filter = null, bool debug = false) {
		IResourceProvider closest = null;
		var closestDist = float.MaxValue;

		var providerRegistry = GetResourceListFor(type, landmass);
		if (providerRegistry.Count < 50) {
			for (int i = 0, icount = providerRegistry.Count; i < icount; i ++) {
				var provider = providerRegistry.data[i];
				if (!provider.Available(type)) continue;
				if (filter != null && !filter(provider, type)) continue;

				var score = provider.Position(type).DistSqrdXZ(pos);
				if (score < closestDist) {
					closestDist = score;
					closest = provider;
				}
			}
			return closest;
		}

		int cx = 0, cy = 0;
		int dir = 0;
		int num = 1;

		var w = (World.inst.GridWidth/regionResolution+1);
		var h = (World.inst.GridHeight/regionResolution+1);
		var maxLength = Mathff.Max(w, h)*2;
		cx = (int)(pos.x/regionResolution);
		cy = (int)(pos.z/regionResolution);
		// Each k runs two legs of num cells, three on the last k to close the square, and num
		// grows by one per k. From cell (3,4), k=1 checks (3,4) then (3,5), and k=2 checks (4,5),
		// (4,4), (4,3) and (3,3). A maxLength of twice the larger grid side lets the spiral reach
		// every cell from any start.
		for (int k = 1; k <= maxLength-1; k++) {
			for (int j = 0; j < (k<maxLength-1 ? 2 : 3); j++) {
				for (int i = 0; i < num; i++) {
					if (debug) DebugEx.DrawCircleXZ(new Vector3(cx*regionResolution+regionResolution/2f, 0, cy*regionResolution+regionResolution/2f), regionResolution*0.5f, Color.red);			
					// Cells outside the grid are stepped through but not read.
					if (cx >= 0 && cy >= 0 && cx < w && cy < h) {
						var registry = resourceRegion[cx, cy].providerRegistry;
						var resources = registry.data[(int)type].resources;
						for (int r = 0, rcount = resources.Count; r < rcount; r ++) {
							var provider = resources.data[r];
							// Cells hold providers from every land mass, so those on other land
							// masses are skipped.
							if (provider.LandMass() != landmass) continue;
							if (!provider.Available(type)) continue;
							if (filter != null && !filter(provider, type)) continue;

							var score = provider.Position(type).DistSqrdXZ(pos);
							if (score < closestDist) {
								closestDist = score;
								closest = provider;
							}
						}
					}
					// The cell is checked before each step; the directions go +z, +x, -z, -x in
					// turn.
					switch (dir) {
					case 0:
						cy += 1;
						break;
					case 1:
						cx += 1;
						break;
					case 2:
						cy -= 1;
						break;
					case 3:
						cx -= 1;
						break;
					}
				}
				dir = (dir+1)%4;
			}
			if (closest != null) {
				if (debug) Debug.DrawLine(pos, closest.Position(FreeResourceType.None), Color.red, 5.0f);
				return closest;
			}
			num = num + 1;
		}

		return closest;
	}

	/// <summary>
	/// Scans the villager's whole land mass with no spatial shortcut; the lowest score from
	/// scoreFunction wins, and a provider scoring float.MaxValue or more is never chosen.
	/// </summary>
	public IResourceProvider FindResourceProviderCustomScore(FreeResourceType type, Villager villager, providerFilter filter, CustomScore scoreFunction) {
		IResourceProvider closest = null;
		var closestDist = float.MaxValue;

		var providerRegistry = GetResourceListFor(type, villager.landMass);
		for (int i = 0, icount = providerRegistry.Count; i < icount; i ++) {
			var provider = providerRegistry.data[i];
			if (!provider.Available(type)) continue;
			if (filter != null && !filter(provider, type)) continue;

			var score = scoreFunction(provider, type, villager);
			if (score < closestDist) {
				closestDist = score;
				closest = provider;
			}
		}

		return closest;
	}

	public void AddResourceStorage(IResourceStorage storage) {
		int landMassIdx = storage.LandMass();
		while (landMassRegistry.Count <= landMassIdx) {
			landMassRegistry.Add(new LandMassRegistry());
		}
		landMassRegistry.data[landMassIdx].Add(storage);
	}

	public void RemoveResourceStorage(IResourceStorage storage) {
		// The storage's land mass must already have a registry; there is no bounds check here.
		landMassRegistry.data[storage.LandMass()].Remove(storage);
	}

	/// <summary>
	/// A candidate needs at least ramount free space, a built Building on the same object, and the
	/// nearest drop-off by squared XZ distance wins. The second pass runs only if the first found
	/// nothing.
	/// </summary>
	public IResourceStorage FindClosestBuilidngAccepting(FreeResourceType rtype, int ramount, Villager employee, Vector3 loc) {
		IResourceStorage closest = null;
		var closestDist = float.MaxValue;

		var registry = GetResourceStorageListFor(rtype, employee.landMass);

		// first pass - look for storages that are less than 3/4 full
		// second pass - look for storages
		for (int j = 0; j < 2; j ++) {
			for (int l = 0, lcount = registry.Count; l < lcount; l ++) {
				var resource = registry.data[l];
				if (!resource.AcceptsType(rtype)) continue;

				var space = resource.SpaceAvailable(rtype);
				if (space < ramount) {
					continue;
				}

				if (j == 0) {
					// Ratio is free space over maximum: 80 free of 100 gives 0.8, which the first
					// pass skips, so that pass keeps only storages at least a quarter full.
					var ratio = (float)space / (float)resource.MaxStorage().Get(rtype);
					if (ratio > 0.75f) continue;
				}

				// Each registered storage must be a MonoBehaviour with a Building component for
				// this lookup to succeed.
				var b = (resource as MonoBehaviour).GetComponent<Building>();
				if (!b.IsBuilt()) continue;

				var dist = Mathff.DistSqrdXZ(loc, resource.DropOffLocation(rtype));
				if (dist < closestDist) {
					closestDist = dist;
					closest = resource;
				}
			}
			if (closest != null) return closest;
		}

		return closest;
	}

	/// <summary>
	/// Checks only the land-mass lists for the types the provider offers, not the spatial grid.
	/// </summary>
	internal bool Contains(IResourceProvider provider) {
		int landMassIdx = provider.LandMass();
		if (landMassIdx >= 0 && landMassIdx < landMassRegistry.Count) {
			var registry = landMassRegistry.data[landMassIdx].providerRegistry;
			for (int i = 0; i < registry.Count; i ++) {
				if (provider.ProvidesType(registry.data[i].type)) {
					if (registry.data[i].resources.Contains(provider)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	[Serializable]
	public class FreeResourceManagerSaveData : SaveClass<FreeResourceManager, FreeResourceManagerSaveData> {
		List<FreeResource.FreeResourceSaveData> orphanedResources;
		List<ResourceStack.ResourceStackSaveData> orphanedStacks;

		public override FreeResourceManagerSaveData Pack(FreeResourceManager f) {
			orphanedResources = new List<FreeResource.FreeResourceSaveData>();
			for (int i = 0; i < FreeResource.freeResources.Count; i ++) {
				var fr = FreeResource.freeResources.data[i];
				// Held resources are not written; only unheld ones are saved.
				if (fr != null && fr.Holder == null) {
					var p = new FreeResource.FreeResourceSaveData().Pack(fr);
					orphanedResources.Add(p);
				}
			}

			orphanedStacks = new List<ResourceStack.ResourceStackSaveData>();
			for (int i = 0; i < f.landMassRegistry.Count; i ++) {
				var providerRegistry = f.landMassRegistry.data[i].providerRegistry;
				for (int j = 0; j < providerRegistry.Count; j ++) {
					var resources = providerRegistry.data[j].resources;
					for (int k = 0; k < resources.Count; k ++) {
						var resource = resources.data[k];
						// Only providers carrying both ResourceStackAutoManager and ResourceStack
						// are saved as stacks.
						if ((resource as MonoBehaviour).GetComponent<ResourceStackAutoManager>() != null &&
							(resource as MonoBehaviour).GetComponent<ResourceStack>() != null) {
							var m = new ResourceStack.ResourceStackSaveData().Pack((resource as MonoBehaviour).GetComponent<ResourceStack>());
							orphanedStacks.Add(m);
						}
					}
				}
			}

			return this;
		}

		public override FreeResourceManager Unpack(FreeResourceManager f) {
			foreach (var fr in orphanedResources) {
				// The land mass is recomputed from the saved position, and resources outside any
				// valid land mass are dropped.
				var landIdx = World.inst.GetCellDataClamped(fr.position).landMassIdx;
				if (landIdx >= 0 && landIdx < World.inst.NumLandMasses) {
					var n = f.GetPrefabFor(fr.type).CreateResource(fr.position, landIdx);
					fr.Unpack(n);
					// Assigning null is what registers the recreated resource with this manager as
					// a provider.
					n.Holder = null;
				}
			}

			// The null check lets saves without stack data load; stacks with a count of 1 or less
			// are not recreated.
			if (orphanedStacks != null) {
				foreach (var fr in orphanedStacks) {
					if (fr.count > 1) {
						var stackObj = f.GetAutoStackFor(fr.type, fr.count);
						stackObj.transform.position = fr.pos;
					}
				}
			}

			return f;
		}
	}
}
