using UnityEngine;

/// <summary>
/// Marks an enum field of flags so that the inspector lets several of its values be picked at
/// once.
/// </summary>
public sealed class EnumFlagsAttribute : PropertyAttribute
{
}
