using UnityEngine;

/// <summary>
/// A parameter of an animator controller: its name and the hash the animator is addressed with.
/// </summary>
public sealed class MecanimParameter
{
    public MecanimParameter(string name)
    {
        Name = name;
        Hash = Animator.StringToHash(name);
    }

    public string Name { get; private set; }

    public int Hash { get; private set; }
}
