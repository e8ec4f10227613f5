using UnityEngine;

/// <summary>
/// Helpers on cameras.
/// </summary>
public static class CameraExtensions
{
    /// <summary>
    /// Gets the point of the other camera's world that is shown at the same place of the screen as
    /// the given point of this camera's world (e.g. a 3D object's place in the UI camera's space).
    /// </summary>
    /// <param name="camera">The camera that sees the point.</param>
    /// <param name="targetCamera">The camera whose world the point is projected into.</param>
    /// <param name="worldPoint">The point in this camera's world.</param>
    /// <returns>The point in the target camera's world, on its near side (z of the screen point 0).</returns>
    public static Vector3 ProjectPointTo(this Camera camera, Camera targetCamera, Vector3 worldPoint)
    {
        var screenPoint = camera.WorldToScreenPoint(worldPoint);
        screenPoint.z = 0f;
        return targetCamera.ScreenToWorldPoint(screenPoint);
    }
}
