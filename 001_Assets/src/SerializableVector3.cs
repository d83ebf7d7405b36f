/*
 * Holds a position as three plain floats that save data can store, and converts to and from
 * Unity's Vector3 implicitly in either direction.
 */
using System;
using UnityEngine;

/// <summary>
/// A Vector3 that the save files can hold.
/// </summary>
[Serializable]
public struct SerializableVector3
{
    public float x, y, z;

    public SerializableVector3(float x, float y, float z)
    {
        this.x = x; this.y = y; this.z = z;
    }

    /// <summary>
    /// Both conversions copy x, y and z unchanged, so a round trip gives back the same vector.
    /// </summary>
    public static implicit operator Vector3(SerializableVector3 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static implicit operator SerializableVector3(Vector3 v)
    {
        return new SerializableVector3(v.x, v.y, v.z);
    }
}
