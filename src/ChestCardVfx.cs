using UnityEngine;

/// <summary>
/// Base VFX script for chest cards.
/// </summary>
public abstract class ChestCardVfx : MonoBehaviour
{
    [Tooltip("Renderers affected by the VFX.")]
    [SerializeField]
    private Renderer[] targets;

    private bool isVisible;

    [SerializeField]
    private float colorTransitionDuration = 1.0f;

    protected Renderer[] Renderers
    {
        get { return targets; }
    }
    protected Color TargetColor { get; private set; }

    protected float ColorTransitionDuration
    {
        get { return colorTransitionDuration; }
    }

    #region Life cycle

    private void Start()
    {
        // Every effect starts hidden, and subclasses switch off their renderers here.
        Hide();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Shows the VFX.
    /// </summary>
    public virtual void Show()
    {
        isVisible = true;
    }

    /// <summary>
    /// Animates the VFX.
    /// </summary>
    public virtual void Play()
    {
        // Play shows the effect first when needed, so a caller can Play without calling Show.
        if (!isVisible)
        {
            Show();
        }
    }

    /// <summary>
    /// Hides the VFX.
    /// </summary>
    public virtual void Hide()
    {
        isVisible = false;
    }
    /// <summary>
    /// Sets the color of affected materials.
    /// </summary>
    public void SetColor(Color color)
    {
        foreach (var renderer in targets)
        {
            // Renderer.material makes a per-renderer material instance, so shared materials are
            // not changed.
            renderer.material.SetColor("_Color", color);
        }
    }

    /// <summary>
    /// Sets color to which animate the color of the VFX.
    /// </summary>
    public void SetTargetColor(Color color)
    {
        TargetColor = color;
    }

    #endregion

    #region Protected memebers

    protected void SetRenderersActive(bool isActive)
    {
        foreach (var render in targets)
        {
            render.enabled = isActive;
        }
    }

    protected void TweenColor()
    {
        foreach (var renderer in Renderers)
        {
            // Colour tweens use the TargetColor in force when Play runs; set it beforehand to
            // change the colour.
            iTween.ColorTo(renderer.gameObject, TargetColor, colorTransitionDuration);
        }
    }

    #endregion
}
