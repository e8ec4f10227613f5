using UnityEngine;

/// <summary>
/// Helpers on vectors.
/// </summary>
public static class VectorExtensions
{
    /// <summary>
    /// Gets the vector with the value added to its y component.
    /// </summary>
    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }
}
