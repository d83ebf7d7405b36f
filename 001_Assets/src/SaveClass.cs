/*
 * Base for serializable save records: Pack copies state from a T into the record, and Unpack
 * writes it back onto an existing T.
 */
using UnityEngine;

[System.Serializable]
public abstract class SaveClass<T, TS>
{
    public abstract TS Pack(T obj);
    public abstract T Unpack(T obj);
}
