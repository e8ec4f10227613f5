using UnityEngine;

/// <summary>
/// The camera that draws the interface, for the code that projects points of the world onto the
/// interface.
/// </summary>
public sealed class MainUICamera : Singleton<MainUICamera>
{
    [SerializeField]
    [Tooltip("The camera of the interface; the one on this object when empty.")]
    private Camera uiCamera;

    /// <summary>
    /// Gets the camera of the interface.
    /// </summary>
    public Camera Camera
    {
        get
        {
            if (this.uiCamera == null)
            {
                this.uiCamera = GetComponent<Camera>();
            }

            return this.uiCamera;
        }
    }
}
