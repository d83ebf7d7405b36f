/*
 * Serializable struct holding one integer food storage value.
 */
using UnityEngine;

[System.Serializable]
public struct KeepUpgrade
{
    public int foodStorage;
}
