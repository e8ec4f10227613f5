using System;
using UnityEngine;

/// <summary>
/// Gives a serialized field the name the inspector shows instead of the field's own name.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class FieldNameAttribute : PropertyAttribute
{
    /// <summary>
    /// Initializes the attribute.
    /// </summary>
    /// <param name="name">The name the inspector shows.</param>
    public FieldNameAttribute(string name)
    {
        this.Name = name;
    }

    /// <summary>
    /// Gets the name the inspector shows.
    /// </summary>
    public string Name { get; private set; }
}
