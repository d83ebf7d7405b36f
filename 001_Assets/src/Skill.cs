using System;

/// <summary>
/// A villager's skill at one kind of work, found by the hash of its name.
/// </summary>
[Serializable]
public class Skill
{
    public string name;
    public int nameHash;
    public float value;
}
