/*
 * Exposes one read-write ResourceAmount filter for objects that can be filtered by resource.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Code.Interface
{
    public interface IResourceFilterable
    {
        public ResourceAmount ResourceFilter { get; set; }
    }
}
