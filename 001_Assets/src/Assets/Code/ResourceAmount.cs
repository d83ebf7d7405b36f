/*
 * Resource bookkeeping types. ResourceAmount is a serializable value with one integer per resource
 * type, indexed 0 to 7. It offers component-wise arithmetic, comparisons and rich-text formatting
 * for costs and storage. ResourceAmountClaimable pairs amounts with claims so villagers can
 * reserve units before collecting them, and ResourceStack does the same for a single type backed
 * by a graphical Stack. ResourceStackAutoManager registers a ResourceStack with
 * FreeResourceManager as both provider and storage, and can remove it once it is empty.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
	/// <summary>
	/// Because this is a struct, assignments and parameters copy all eight counts, and changing a
	/// copy leaves the original unchanged.
	/// </summary>
	[Serializable]
	public struct ResourceAmount
	{
		[SerializeField]
		private int Wheat;

		[SerializeField]
		private int Tree;

		[SerializeField]
		private int Stone;

		[SerializeField]
		private int Charcoal;

		[SerializeField]
		private int Gold;

		[SerializeField]
		private int Iron;

		[SerializeField]
		private int Tools;

		/// <summary>
		/// OptionalField lets data serialized before this field existed still deserialize, with
		/// Armament left at zero.
		/// </summary>
		[SerializeField]
		[System.Runtime.Serialization.OptionalField(VersionAdded = 2)]
		private int Armament;

		public int Get(FreeResourceType type)
		{
			return Get((int)type);
		}

		/// <summary>
		/// Index order is Wheat, Tree, Stone, Charcoal, Gold, Iron, Tools, Armament. Any other
		/// index reads 0, and Add and Set ignore it.
		/// </summary>
		private int Get(int idx)
		{
			switch (idx)
			{
			case 0:
				return Wheat;
			case 1:
				return Tree;
			case 2:
				return Stone;
			case 3:
				return Charcoal;
			case 4:
				return Gold;
			case 5:
				return Iron;
			case 6:
				return Tools;
			case 7:
				return Armament;
			default:
				return 0;
			}
		}

		private void Add(int idx, int val)
		{
			switch (idx)
			{
			case 0:
				Wheat += val;
				break;
			case 1:
				Tree += val;
				break;
			case 2:
				Stone += val;
				break;
			case 3:
				Charcoal += val;
				break;
			case 4:
				Gold += val;
				break;
			case 5:
				Iron += val;
				break;
			case 6:
				Tools += val;
				break;
			case 7:
				Armament += val;
				break;
			}
		}

		public void Add(ResourceAmount r)
		{
			Wheat += r.Wheat;
			Tree += r.Tree;
			Stone += r.Stone;
			Charcoal += r.Charcoal;
			Gold += r.Gold;
			Iron += r.Iron;
			Tools += r.Tools;
			Armament += r.Armament;
		}

		internal void Add(FreeResourceType t, int v)
		{
			Add((int)t, v);
		}

		internal void Set(int idx, int v)
		{
			switch (idx)
			{
			case 0:
				Wheat = v;
				break;
			case 1:
				Tree = v;
				break;
			case 2:
				Stone = v;
				break;
			case 3:
				Charcoal = v;
				break;
			case 4:
				Gold = v;
				break;
			case 5:
				Iron = v;
				break;
			case 6:
				Tools = v;
				break;
			case 7:
				Armament = v;
				break;
			}
		}

		internal void Set(FreeResourceType t, int v)
		{
			Set((int)t, v);
		}

		/// <summary>
		/// Comparisons are component-wise over all types. The strict forms require every component
		/// to differ. For example, (1,0,...) &gt; (0,0,...) is false because the second component
		/// is equal, while &gt;= is true.
		/// </summary>
		public static bool operator >=(ResourceAmount c1, ResourceAmount c2)
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (c1.Get(i) < c2.Get(i))
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator >(ResourceAmount c1, ResourceAmount c2)
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (c1.Get(i) <= c2.Get(i))
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator <=(ResourceAmount c1, ResourceAmount c2)
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (c1.Get(i) > c2.Get(i))
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator <(ResourceAmount c1, ResourceAmount c2)
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (c1.Get(i) >= c2.Get(i))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Two amounts are equal only when every per-type count matches.
		/// </summary>
		public static bool operator ==(ResourceAmount c1, ResourceAmount c2)
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (c1.Get(i) != c2.Get(i))
				{
					return false;
				}
			}
			return true;
		}

		public static bool operator !=(ResourceAmount c1, ResourceAmount c2)
		{
			return !(c1 == c2);
		}

		/// <summary>
		/// Each scaled count is truncated toward zero by the int cast: 5 times 0.5 gives 2, and -3
		/// times 0.5 gives -1.
		/// </summary>
		public static ResourceAmount operator *(ResourceAmount c, float s)
		{
			ResourceAmount resourceAmount = new ResourceAmount();
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				resourceAmount.Set(i, (int)((float)c.Get(i) * s));
			}
			return resourceAmount;
		}

		/// <summary>
		/// This is a per-type product, not a scalar or dot product.
		/// </summary>
		public static ResourceAmount operator *(ResourceAmount c, ResourceAmount d)
		{
			ResourceAmount resourceAmount = new ResourceAmount();
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				resourceAmount.Set(i, c.Get(i) * d.Get(i));
			}
			return resourceAmount;
		}

		public static ResourceAmount operator -(ResourceAmount c, ResourceAmount d)
		{
			ResourceAmount resourceAmount = new ResourceAmount();
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				resourceAmount.Set(i, c.Get(i) - d.Get(i));
			}
			return resourceAmount;
		}

		public static ResourceAmount operator +(ResourceAmount c, ResourceAmount d)
		{
			ResourceAmount resourceAmount = new ResourceAmount();
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				resourceAmount.Set(i, c.Get(i) + d.Get(i));
			}
			return resourceAmount;
		}

		/// <summary>
		/// All-or-nothing: the first pass only checks, so a failure leaves the amount untouched. A
		/// type blocks only if r's count for it is positive and larger than what is held. Negative
		/// counts in r never block, and subtracting them adds to the amount. Example: holding 3
		/// wood and subtracting 5 wood fails, with 3 still held.
		/// </summary>
		public bool TrySubtract(ResourceAmount r)
		{
			bool insufficient = false;
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (Get(i) - r.Get(i) < 0 && r.Get(i) > 0)
				{
					insufficient = true;
				}
			}
			if (!insufficient)
			{
				for (int j = 0; j < (int)FreeResourceType.NumTypes; j++)
				{
					Add(j, -r.Get(j));
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Zero and negative counts both count as empty.
		/// </summary>
		public bool IsEmpty()
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (Get(i) > 0)
				{
					return false;
				}
			}
			return true;
		}

		public void Clear()
		{
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				Set(i, 0);
			}
		}

		public static ResourceAmount Make(FreeResourceType type, int count)
		{
			ResourceAmount result = new ResourceAmount();
			result.Set(type, count);
			return result;
		}

		/// <summary>
		/// Lists each positive count as icon, space, count and delimiter. Trim removes the trailing
		/// delimiter when it is whitespace, such as a space or newline.
		/// </summary>
		public string ToString(string delimiter = " ")
		{
			string text = string.Empty;
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				if (Get(i) > 0)
				{
					object obj = text;
					text = string.Concat(obj, FriendlyName((FreeResourceType)i), " ", Get(i).ToString(), delimiter);
				}
			}
			return text.Trim();
		}

		/// <summary>
		/// Builds the same list as ToString for this cost, but wraps any entry that have cannot
		/// cover in a red color tag.
		/// </summary>
		public string NeedCost(ResourceAmount have, string delimiter = " ")
		{
			string text = string.Empty;
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				int need = Get(i);
				if (need > 0)
				{
					if (have.Get(i) >= need)
					{
						object obj = text;
						text = string.Concat(obj, FriendlyName((FreeResourceType)i), " ", need, delimiter);
					}
					else
					{
						text += MakeRed(FriendlyName((FreeResourceType)i) + " " + need + delimiter);
					}
				}
			}
			return text.Trim();
		}

		public static string MakeRed(string str)
		{
			return "<color=red>" + str + "</color>";
		}

		/// <summary>
		/// Returns an empty string when nothing is needed. Otherwise it returns the icon and need,
		/// in red when have falls short.
		/// </summary>
		public static string ExtraCostHelper(int have, int need, string icon)
		{
			string text = string.Empty;
			if (need > 0)
			{
				if (have >= need)
				{
					object obj = text;
					text = string.Concat(obj, icon, " ", need);
				}
				else
				{
					text += MakeRed(icon + " " + need);
				}
			}
			return text;
		}

		/// <summary>
		/// Returns TextMeshPro sprite tags. Types without a case fall back to the enum name.
		/// </summary>
		public static string FriendlyName(FreeResourceType type)
		{
			switch (type)
			{
			case FreeResourceType.Tree:
				return "<sprite name=icon_wood>";
			case FreeResourceType.Wheat:
				return "<sprite name=icon_food>";
			case FreeResourceType.IronOre:
				return "<sprite name=icon_iron>";
			case FreeResourceType.Charcoal:
				return "<sprite name=icon_charcoal>";
			case FreeResourceType.Gold:
				return "<sprite name=icon_gold>";
			case FreeResourceType.Stone:
				return "<sprite name=icon_stone>";
			case FreeResourceType.Tools:
				return "<sprite name=icon_tools>";
			case FreeResourceType.Armament:
				return "<sprite name=icon_armaments>";
			default:
				return type.ToString();
			}
		}

		/// <summary>
		/// Types with no storage capacity are skipped. Stored amounts at or below a fifth of
		/// capacity are yellow: 2 of 10 is, 3 of 10 is not. An empty type always gets a yellow
		/// has-no line.
		/// </summary>
		public static string ExplainAmounts(ResourceAmount resourcesStored, ResourceAmount resourceStorageMax)
		{
			string text = string.Empty;
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				FreeResourceType type = (FreeResourceType)i;
				int stored = resourcesStored.Get(type);
				int max = resourceStorageMax.Get(type);
				if (max <= 0)
				{
					continue;
				}
				if (stored > 0)
				{
					bool low = (float)stored / (float)max <= 0.2f;
					if (low)
					{
						text += "<color=yellow>";
					}
					text = text + string.Format(ScriptLocalization.ResourceAmountStoredAndReady, FriendlyName(type), stored, max) + Environment.NewLine;
					if (low)
					{
						text += "</color>";
					}
				}
				else
				{
					string str = text;
					text = str + "<color=yellow>" + string.Format(ScriptLocalization.ResourceAmountHasNo, FriendlyName(type)) + "</color>" + Environment.NewLine;
				}
			}
			return text;
		}
	}
	/// <summary>
	/// Claims are tracked twice. Claimed holds per-type totals, and resourceClaims holds one entry
	/// per claimed unit naming the villager, so releases can be matched to claimers.
	/// </summary>
	public class ResourceAmountClaimable
	{
		public ResourceAmount Capacity;

		public ResourceAmount Amount;

		public ResourceAmount Claimed;

		private List<List<Villager>> resourceClaims;

		public ResourceAmountClaimable(ResourceAmount Capacity)
		{
			this.Capacity = Capacity;
			Amount = new ResourceAmount();
			// One list per type index. Claimed starts at zero from the struct default.
			resourceClaims = new List<List<Villager>>(9);
			for (int i = 0; i < (int)FreeResourceType.NumTypes; i++)
			{
				resourceClaims.Add(new List<Villager>());
			}
		}

		public bool Available(FreeResourceType type)
		{
			return Amount.Get(type) > Claimed.Get(type);
		}

		public ResourceAmount UnclaimedResources()
		{
			return Amount - Claimed;
		}

		/// <summary>
		/// Grants at most the unclaimed amount. Example: with amount 5 and claimed 3, a request for
		/// 4 grants 2 and adds the claimer twice.
		/// </summary>
		public int MakeClaim(FreeResourceType type, int count, Villager claimer)
		{
			List<Villager> list = resourceClaims[(int)type];
			if (list == null)
			{
				list = (resourceClaims[(int)type] = new List<Villager>());
			}
			int claimed = Mathf.Min(Amount.Get(type) - Claimed.Get(type), count);
			for (int i = 0; i < claimed; i++)
			{
				list.Add(claimer);
			}
			Claimed.Add(type, claimed);
			return claimed;
		}

		/// <summary>
		/// Removes every unit claimed by this villager, matched by guid, and decrements Claimed
		/// once per removed entry. The i-- keeps the loop from skipping the element that shifts
		/// into the removed slot.
		/// </summary>
		public void ReleaseClaim(FreeResourceType type, Villager claimer)
		{
			List<Villager> list = resourceClaims[(int)type];
			if (list == null)
			{
				return;
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].guid == claimer.guid)
				{
					list.RemoveAt(i);
					Claimed.Add(type, -1);
					i--;
				}
			}
		}

		/// <summary>
		/// Takes one unit from Amount without changing Claimed, so callers release the claim
		/// separately. The resource is created at the origin, and the caller positions it.
		/// </summary>
		public FreeResource ProvideResource(FreeResourceType type, int landMass)
		{
			FreeResource freeResource = null;
			Amount.Add(type, -1);
			freeResource = FreeResourceManager.inst.GetPrefabFor(type).CreateResource(Vector3.zero, landMass);
			return freeResource;
		}
	}
	/// <summary>
	/// Single-type store whose count lives in GraphicalStack. Claims are kept as one list entry per
	/// reserved unit.
	/// </summary>
	public class ResourceStack : MonoBehaviour, Assets.Code.Interface.IResourceProvider
	{
		[System.Serializable]
		public class ResourceStackSaveData : SaveClass<ResourceStack, ResourceStackSaveData>
		{
			public int count;

			public FreeResourceType type;

			public SerializableVector3 pos;

			/// <summary>
			/// Records count, type and world position.
			/// </summary>
			public override ResourceStackSaveData Pack(ResourceStack s)
			{
				count = s.Count();
				type = s.StackType;
				pos = (SerializableVector3)s.transform.position;
				return this;
			}

			/// <summary>
			/// Returns the stack unchanged; nothing from the saved data is applied here.
			/// </summary>
			public override ResourceStack Unpack(ResourceStack s)
			{
				return s;
			}
		}

		public Stack GraphicalStack;

		public FreeResourceType StackType;

		private FreeResourceType[] Types;

		public FreeResource prefab;

		private List<Villager> resourceClaims = new List<Villager>();

		/// <summary>
		/// Types is built from StackType at Awake, so ProvidesType reflects the type that was set
		/// by then.
		/// </summary>
		private void Awake()
		{
			Types = new FreeResourceType[1] { StackType };
		}

		public int Add(int num)
		{
			return GraphicalStack.Add(num);
		}

		public void Clear()
		{
			GraphicalStack.Remove(GraphicalStack.Count());
		}

		public int Count()
		{
			return GraphicalStack.Count();
		}

		public int MaxCapacity()
		{
			return GraphicalStack.MaxCapacity();
		}

		/// <summary>
		/// Ignores type and compares the whole stack count against the number of claimed units.
		/// </summary>
		public bool Available(FreeResourceType type)
		{
			return GraphicalStack.Count() > resourceClaims.Count;
		}

		public ResourceAmount AvailableAmount()
		{
			return ResourceAmount.Make(StackType, GraphicalStack.Count() - resourceClaims.Count);
		}

		public bool ProvidesType(FreeResourceType t)
		{
			for (int i = 0; i < Types.Length; i++)
			{
				if (Types[i] == t)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Requests for any other type get nothing. For StackType, it grants up to the unclaimed
		/// count.
		/// </summary>
		public int MakeClaim(FreeResourceType forType, int count, Villager claimer)
		{
			if (forType != StackType)
			{
				return 0;
			}
			int claimed = Mathf.Min(GraphicalStack.Count() - resourceClaims.Count, count);
			for (int i = 0; i < claimed; i++)
			{
				resourceClaims.Add(claimer);
			}
			return claimed;
		}

		/// <summary>
		/// Drops all of the villager's claims, whatever forType is.
		/// </summary>
		public void ReleaseClaim(FreeResourceType forType, Villager claimer)
		{
			for (int i = 0; i < resourceClaims.Count; i++)
			{
				if (resourceClaims[i].guid == claimer.guid)
				{
					resourceClaims.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Removes one unit and spawns it at the graphical stack. It uses the local prefab when one
		/// is assigned, and the manager's prefab for StackType otherwise.
		/// </summary>
		public FreeResource ProvideResource(FreeResourceType type)
		{
			FreeResource freeResource = null;
			GraphicalStack.Remove(1);
			if ((bool)prefab)
			{
				freeResource = prefab.CreateResource(GraphicalStack.transform.position, LandMass());
			}
			else
			{
				freeResource = FreeResourceManager.inst.GetPrefabFor(StackType).CreateResource(GraphicalStack.transform.position, LandMass());
			}
			return freeResource;
		}

		public int LandMass()
		{
			return World.inst.GetCellDataClamped(base.transform.position).landMassIdx;
		}

		bool Assets.Code.Interface.IResourceProvider.ConsiderAsPrimary(FreeResourceType type)
		{
			return true;
		}

		public void Remove(int a)
		{
			GraphicalStack.Remove(a);
		}

		public Vector3 Position(FreeResourceType type)
		{
			return base.transform.position;
		}
	}
	/// <summary>
	/// Exposes a ResourceStack through the storage interface for withdrawals only: AcceptsType is
	/// false and Deposit does nothing.
	/// </summary>
	[RequireComponent(typeof(ResourceStack))]
	internal class ResourceStackAutoManager : MonoBehaviour, Assets.Interface.IResourceStorage
	{
		/// <summary>
		/// Every managed stack that has started and has not yet been unhooked.
		/// </summary>
		public static List<ResourceStack> stacks = new List<ResourceStack>();

		public bool DeleteOnEmpty;

		private ResourceStack stack;

		void Assets.Interface.IResourceStorage.Deposit(ref ResourceAmount resources)
		{
		}

		public int LandMass()
		{
			return World.inst.GetCellDataClamped(base.transform.position).landMassIdx;
		}

		ResourceAmount Assets.Interface.IResourceStorage.MaxStorage()
		{
			return ResourceAmount.Make(stack.StackType, stack.MaxCapacity());
		}

		int Assets.Interface.IResourceStorage.SpaceAvailable(FreeResourceType t)
		{
			if (t == stack.StackType)
			{
				return stack.MaxCapacity() - stack.Count();
			}
			return 0;
		}

		ResourceAmount Assets.Interface.IResourceStorage.SpaceAvailable()
		{
			return ResourceAmount.Make(stack.StackType, stack.MaxCapacity() - stack.Count());
		}

		ResourceAmount Assets.Interface.IResourceStorage.StoredPublicResources()
		{
			return stack.AvailableAmount();
		}

		bool Assets.Interface.IResourceStorage.AcceptsType(FreeResourceType t)
		{
			return false;
		}

		bool Assets.Interface.IResourceStorage.StoresTypePublic(FreeResourceType t)
		{
			return t == stack.StackType;
		}

		Vector3 Assets.Interface.IResourceStorage.DropOffLocation(FreeResourceType type)
		{
			return base.transform.position;
		}

		/// <summary>
		/// Only the stack's own type is compared; counts of other types in amount are ignored.
		/// </summary>
		bool Assets.Interface.IResourceStorage.HasResources(ResourceAmount amount)
		{
			return amount.Get(stack.StackType) <= stack.Count();
		}

		void Assets.Interface.IResourceStorage.RemoveResources(ResourceAmount amount)
		{
			stack.Remove(amount.Get(stack.StackType));
		}

		private void Awake()
		{
			stack = GetComponent<ResourceStack>();
		}

		/// <summary>
		/// Registration waits until Start, so Awake has already found the stack.
		/// </summary>
		private void Start()
		{
			FreeResourceManager.inst.AddResourceProvider(stack);
			FreeResourceManager.inst.AddResourceStorage(this);
			stacks.Add(stack);
		}

		/// <summary>
		/// Unhooking before Destroy removes the stack from the manager and the static list, so they
		/// stop referring to a destroyed object.
		/// </summary>
		private void Update()
		{
			if (DeleteOnEmpty && stack.Count() == 0)
			{
				Unhook();
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public void Unhook()
		{
			FreeResourceManager.inst.RemoveResourceProvider(stack);
			FreeResourceManager.inst.RemoveResourceStorage(this);
			stacks.Remove(stack);
		}
	}
}
