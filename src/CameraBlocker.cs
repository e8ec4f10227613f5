using UnityEngine;

/// <summary>
/// Limits of the camera's turn around the vertical axis, set in the inspector for a scene.
/// </summary>
public sealed class CameraBlocker : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Smallest angle of the camera around the vertical axis, in degrees.")]
    private float minHorizontalAngle = -45f;

    [SerializeField]
    [Tooltip("Largest angle of the camera around the vertical axis, in degrees.")]
    private float maxHorizontalAngle = 45f;

    /// <summary>
    /// Gets the smallest angle of the camera around the vertical axis, in degrees.
    /// </summary>
    public float MinHorizontalAngle
    {
        get { return this.minHorizontalAngle; }
    }

    /// <summary>
    /// Gets the largest angle of the camera around the vertical axis, in degrees.
    /// </summary>
    public float MaxHorizontalAngle
    {
        get { return this.maxHorizontalAngle; }
    }
}
