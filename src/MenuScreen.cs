/*
 * Base class for menu screens. It shows or hides one root object and tracks that state in
 * IsActive, so repeated Show or Hide calls do nothing. It also exposes per-screen flags for the
 * camera controller and gesture navigation, and by default sends Back to the screens controller.
 */
using UnityEngine;

public abstract class MenuScreen : MonoBehaviour
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private bool isCameraControllerEnabled;
    [SerializeField]
    private bool isGestureNavigationEnabled;

    public MenuScreensController ScreensController { get; set; }

    public bool IsActive { get; protected set; }

    public virtual bool IsCameraControllerEnabled
    {
        get { return this.isCameraControllerEnabled; }
    }

    public virtual bool IsGestureNavigationEnabled
    {
        get { return this.isGestureNavigationEnabled; }
    }

    protected virtual void Awake()
    {
        // IsActive starts from the root's state in the scene. Without this, Show on a root that is
        // already active would call SetActive again, and Hide on an inactive root would be skipped
        // wrongly.
        this.IsActive = this.root.activeSelf;
    }

    public virtual void Show()
    {
        if (!this.IsActive)
        {
            this.IsActive = true;
            this.root.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        if (this.IsActive)
        {
            this.IsActive = false;
            this.root.SetActive(false);
        }
    }

    /// <summary>
    /// This is the default when a subclass does not override Back. It goes through the singleton
    /// instance, not the ScreensController property.
    /// </summary>
    public virtual void Back()
    {
        Singleton<MenuScreensController>.Instance.Back();
    }
}
