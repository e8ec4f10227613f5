using UnityEngine;

/// <summary>
/// Keeps its object at the lower point of a renderer, e.g. at a soldier's feet whatever pose the
/// soldier is in. A skinned renderer's bounds are looser than its mesh, so only the given part of
/// the bounds' height, around their centre, is taken as the renderer's size.
/// </summary>
public sealed class RendererLowerPointChecker : MonoBehaviour
{
    private Renderer targetRenderer;

    private float sizePercent = 1f;

    /// <summary>
    /// Starts following the renderer.
    /// </summary>
    /// <param name="renderer">The renderer whose lower point is followed.</param>
    /// <param name="rendererSizePercent">The part of the bounds' height taken as the renderer's height, from 0 to 1.</param>
    public void Initialize(Renderer renderer, float rendererSizePercent)
    {
        targetRenderer = renderer;
        sizePercent = Mathf.Clamp01(rendererSizePercent);
        UpdatePosition();
    }

    private void LateUpdate()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        if (targetRenderer == null)
        {
            return;
        }

        Bounds bounds = targetRenderer.bounds;
        Vector3 center = bounds.center;
        transform.position = new Vector3(center.x, center.y - bounds.extents.y * sizePercent, center.z);
    }
}
