/*
 * Contract for setting desired resource amounts, asking per type whether ordering is allowed, and
 * storing a per-type non-surplus flag through a paired setter and getter.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Code.Interface
{
    public interface IResourceOrderable
    {
        public ResourceAmount DesiredResources { get; set; }
        public bool IsOrderable(FreeResourceType type);
        public bool ShowOrderUI();
        public bool ShowLockNonSurplus();

        public void SetNonSurplusPrivate(FreeResourceType i, bool val);
        public bool GetNonSurplusPrivate(FreeResourceType i);

    }
}
