/*
 * Holds a rotation's four components as plain public floats so save data can serialize them; the
 * two implicit conversions copy x, y, z and w unchanged between this struct and Quaternion.
 */
using System;
using UnityEngine;

/// <summary>
/// A Quaternion that the save files can hold.
/// </summary>
[Serializable]
public struct SerializableQuaternion
{
    public float x, y, z, w;

    public SerializableQuaternion(float x, float y, float z, float w)
    {
        this.x = x; this.y = y; this.z = z; this.w = w;
    }

    public static implicit operator Quaternion(SerializableQuaternion q)
    {
        return new Quaternion(q.x, q.y, q.z, q.w);
    }

    public static implicit operator SerializableQuaternion(Quaternion q)
    {
        return new SerializableQuaternion(q.x, q.y, q.z, q.w);
    }
}
