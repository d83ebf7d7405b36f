/*
 * Pairs a free resource type with the list of stacks held for it.
 */
using UnityEngine;
using System.Collections;

public class StockpileStackData {
    public FreeResourceType Type;
    public System.Collections.Generic.List<Stack> stack = new System.Collections.Generic.List<Stack>();
}
