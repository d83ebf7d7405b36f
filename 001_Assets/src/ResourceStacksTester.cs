/*
 * Holds an Inspector-editable ResourceAmount on a component that runs in edit mode with an empty
 * Update.
 */
using UnityEngine;
using Assets.Code;
using TMPro;

#pragma warning disable 0162

[ExecuteInEditMode]
public class ResourceStacksTester : MonoBehaviour
{
    public ResourceAmount TestAmount;

    void Update()
    {

    }


}
