using UnityEngine;

/// <summary>
/// The camera that draws the main user interface, for effects that start at a point of another
/// camera's view and fly through the interface.
/// </summary>
[RequireComponent(typeof(Camera))]
public sealed class MainUICamera : Singleton<MainUICamera>
{
    private Camera uiCamera;

    /// <summary>
    /// Gets the camera of the main user interface.
    /// </summary>
    public Camera Camera
    {
        get
        {
            if (this.uiCamera == null)
            {
                this.uiCamera = this.GetComponent<Camera>();
            }

            return this.uiCamera;
        }
    }
}
