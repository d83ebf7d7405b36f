/*
 * Drives several graphical stacks from one ResourceAmount, with each stack bound to a type. It
 * redraws only when the amount differs from the last one drawn.
 */
using System.Collections.Generic;
using Assets.Code;

[System.Serializable]
public class StackTypeBinding
{
    public Stack Stack;

    public FreeResourceType Type;
}
public class ResourceStacks : UnityEngine.MonoBehaviour
{
    public StackTypeBinding[] Stacks;

    private ResourceAmount lastAmount;

    public void UpdateAmounts(ResourceAmount amount)
    {
        if (amount == lastAmount)
        {
            return;
        }
        lastAmount = amount;
        for (int i = 0; i < Stacks.Length; i++)
        {
            FreeResourceType type = Stacks[i].Type;
            int count = amount.Get(type);
            if (count <= 0)
            {
                Stacks[i].Stack.Set(0);
                continue;
            }
            Stacks[i].Stack.Set(count);
            // amount is a local copy, so lastAmount is untouched. Whatever this stack did not take
            // spills into a later binding of the same type. For example, 15 tools with a first
            // stack holding 10 leaves 5 for the next.
            amount.Set(type, count - Stacks[i].Stack.Count());
        }
    }
}
