using UnityEngine;

/// <summary>
/// Base of the scripts that let the player move a camera by touch; the camera manager turns the
/// one of the current place on and the others off.
/// </summary>
public abstract class CameraController : MonoBehaviour
{
    /// <summary>
    /// Gets or sets a value indicating whether the player's touches move the camera.
    /// </summary>
    public abstract bool IsEnabled { get; set; }
}
