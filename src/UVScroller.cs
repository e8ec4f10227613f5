using UnityEngine;

/// <summary>
/// Scrolls the texture of a renderer's material: its offset moves by the speed every second, for
/// effects such as running glows.
/// </summary>
public sealed class UVScroller : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Renderer whose material scrolls; the one on this object when empty.")]
    private Renderer targetRenderer;

    [SerializeField]
    [Tooltip("Texture offset per second along u (x) and v (y).")]
    private Vector3 scrollingSpeed;

    private Vector2 offset;

    private Renderer Renderer
    {
        get
        {
            if (this.targetRenderer == null)
            {
                this.targetRenderer = GetComponent<Renderer>();
            }

            return this.targetRenderer;
        }
    }

    /// <summary>
    /// Sets the texture offset per second along u (x) and v (y).
    /// </summary>
    /// <param name="speed">The speed; z is not used.</param>
    public void SetScrollingSpeed(Vector3 speed)
    {
        this.scrollingSpeed = speed;
    }

    private void Update()
    {
        if (this.Renderer == null)
        {
            return;
        }

        // The offset wraps at 1, where the texture repeats.
        this.offset.x = (this.offset.x + this.scrollingSpeed.x * Time.deltaTime) % 1f;
        this.offset.y = (this.offset.y + this.scrollingSpeed.y * Time.deltaTime) % 1f;
        this.Renderer.material.mainTextureOffset = this.offset;
    }
}
