using UnityEngine;

/// <summary>
/// Camera of a scene whose picture can be faded; it gives access to the camera it sits on.
/// </summary>
public sealed class FadingCamera : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The camera; the one on this object when empty.")]
    private Camera targetCamera;

    /// <summary>
    /// Gets the camera.
    /// </summary>
    public Camera Camera
    {
        get
        {
            if (this.targetCamera == null)
            {
                this.targetCamera = GetComponent<Camera>();
            }

            return this.targetCamera;
        }
    }
}
