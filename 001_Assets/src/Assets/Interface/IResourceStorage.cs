/*
 * Declares a carrier that picks up a FreeResource, with optional sound, and drops what it holds,
 * and a storage that takes deposits by ref, so an implementation can change the caller's
 * ResourceAmount, and reports capacity, free space overall or per type, public contents and
 * drop-off points.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Interface
{
    public interface IResourceCarrier
    {
        public void DropResources();

        public void PickupResource(FreeResource resource, bool playSfx = true);
    }
    public interface IResourceStorage
    {
        public void Deposit(ref ResourceAmount resources);

        public ResourceAmount MaxStorage();
        public ResourceAmount SpaceAvailable();
        public int SpaceAvailable(FreeResourceType t);

        public ResourceAmount StoredPublicResources();
        public bool AcceptsType(FreeResourceType t);
        public bool StoresTypePublic(FreeResourceType t);

        public Vector3 DropOffLocation(FreeResourceType type);

        public bool HasResources(ResourceAmount amount);

        public void RemoveResources(ResourceAmount amount);

        public int LandMass();
    }
}
