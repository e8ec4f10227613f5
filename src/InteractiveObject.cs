using UnityEngine;

/// <summary>
/// Base of the objects of the scene that react to touches: they are found by a ray from their
/// interaction camera through the touched point of the screen (they need a collider), and only
/// when the touch is not on the interface.
/// </summary>
public abstract class InteractiveObject : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Camera whose rays find the object; the main camera when empty.")]
    private Camera interactionCamera;

    [SerializeField]
    [Tooltip("Value indicating whether the object reacts to touches.")]
    private bool isInteractive = true;

    /// <summary>
    /// Gets or sets a value indicating whether the object reacts to touches.
    /// </summary>
    public bool IsInteractive
    {
        get { return this.isInteractive; }
        set { this.isInteractive = value; }
    }

    /// <summary>
    /// Gets the camera whose rays find the object.
    /// </summary>
    public Camera InteractionCamera
    {
        get { return this.interactionCamera != null ? this.interactionCamera : Camera.main; }
    }

    /// <summary>
    /// Sets the camera whose rays find the object.
    /// </summary>
    /// <param name="camera">The camera.</param>
    public void SetInteractionCamera(Camera camera)
    {
        this.interactionCamera = camera;
    }

    protected virtual void OnEnable()
    {
        LazyPersistentSingleton<InteractiveObjectRaycaster>.Instance.Register(this);
    }

    protected virtual void OnDisable()
    {
        InteractiveObjectRaycaster raycaster = LazyPersistentSingleton<InteractiveObjectRaycaster>.Instance;
        if (raycaster != null)
        {
            raycaster.Unregister(this);
        }
    }

    /// <summary>
    /// Called by the raycaster when a tap hit the object.
    /// </summary>
    internal virtual void HandleTap(ObjectInteractionEventArgs e)
    {
    }

    /// <summary>
    /// Called by the raycaster when a finger was put on the object.
    /// </summary>
    internal virtual void HandlePress(ObjectInteractionEventArgs e)
    {
    }

    /// <summary>
    /// Called by the raycaster when the finger left the screen, wherever it was put.
    /// </summary>
    internal virtual void HandleRelease()
    {
    }
}
