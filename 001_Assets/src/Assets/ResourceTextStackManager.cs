/*
 * Lets callers show floating resource labels per owner through the static inst set in Awake. Each
 * distinct owner object gets its own ResourceTextStack, added lazily as a component on this
 * manager's GameObject. Because each owner has its own stack, one owner's labels merge and stack
 * separately from any other's. Calls are passed on to that stack unchanged, except that zero
 * resource amounts are dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using Assets.Code;

namespace Assets
{
    public class ResourceTextStackManager : MonoBehaviour
    {
        public static ResourceTextStackManager inst;

        List<ResourceTextStack> oldRts = new List<ResourceTextStack>(20);

        /// <summary>
        /// Keyed by the owner object itself, so two calls share a stack only when they pass the
        /// same owner.
        /// </summary>
        Dictionary<object, ResourceTextStack> stacks = new Dictionary<object, ResourceTextStack>();

        // Use this for initialization
        void Awake()
        {
            inst = this;
        }

        public void ShowResourceAmount(object owner, Vector3 start, FreeResourceType type, int amount, float holdDuration = -1)
        {
            // A zero change would print as "0 ..." and merge with nothing useful, so it is skipped
            // here.
            if (amount == 0)
                return;

            ResourceTextStack rts = GetStack(owner);

            rts.ShowResourceAmount(type, amount, start, holdDuration);
        }

        public void ShowText(object owner, Vector3 start, string text, float holdDuration = -1)
        {
            ResourceTextStack rts = GetStack(owner);

            rts.ShowText(text, start, holdDuration);
        }

        List<string> keysToRecycle = new List<string>();

        void Update()
        {
        }

        ResourceTextStack GetStack(object owner)
        {
            if (!stacks.ContainsKey(owner))
            {
                // Every owner's stack lives on this same GameObject, so all stacks update in this
                // object's frame loop.
                ResourceTextStack rts = base.gameObject.AddComponent<ResourceTextStack>();
                stacks[owner] = rts;
            }
            return stacks[owner];
        }
    }
}
