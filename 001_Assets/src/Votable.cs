using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An effect viewers can vote for, or the witch can cast: the StreamerEffect type it starts, its
/// colour, and whether the player left it switched on. Its terms are named after the type's
/// GetTermSegment.
/// </summary>
public class Votable
{
    public Type Implementation;
    public Color color;
    public bool playerEnabled = true;

    string TermSegment()
    {
        return (string)Implementation.GetMethod("GetTermSegment", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).Invoke(null, null);
    }

    public string GetTitleTerm()
    {
        return "Votable" + TermSegment() + "Title";
    }

    public string GetDescriptionTerm()
    {
        return "Votable" + TermSegment() + "Description";
    }
}
