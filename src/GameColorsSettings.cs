using UnityEngine;

/// <summary>
/// Colors the interface uses to tell the player whether a condition is met, set in an asset.
/// </summary>
public sealed class GameColorsSettings : ScriptableObject
{
    [SerializeField]
    [Tooltip("Color of a condition that is met.")]
    private Color conditionMatch = Color.green;

    [SerializeField]
    [Tooltip("Color of a condition that is not met.")]
    private Color conditionNotMatch = Color.red;

    /// <summary>
    /// Gets the color of a condition that is met.
    /// </summary>
    public Color ConditionMatch
    {
        get { return this.conditionMatch; }
    }

    /// <summary>
    /// Gets the color of a condition that is not met.
    /// </summary>
    public Color ConditionNotMatch
    {
        get { return this.conditionNotMatch; }
    }
}
