/*
 * Contract for sources of FreeResource items: callers can check Available or ProvidesType and get
 * a Position per type; MakeClaim takes a count and a claiming Villager and returns an int, and
 * ReleaseClaim takes the same type and Villager.
 */
using UnityEngine;

namespace Assets.Code.Interface
{
    public interface IResourceProvider
    {
        public int LandMass();
        public Vector3 Position(FreeResourceType forType);

        public bool Available(FreeResourceType forType);

        public FreeResource ProvideResource(FreeResourceType type);
        public bool ProvidesType(FreeResourceType type);

        public bool ConsiderAsPrimary(FreeResourceType type);

        public int MakeClaim(FreeResourceType forType, int count, Villager claimer);

        public void ReleaseClaim(FreeResourceType forType, Villager claimer);
    }
}
