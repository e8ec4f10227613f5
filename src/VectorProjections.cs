using UnityEngine;

/// <summary>
/// A vector split into its length in the horizontal XZ plane and its vertical Y part, as used by
/// the flights of thrown and arcing bullets.
/// </summary>
public struct VectorProjections
{
    private readonly float xzProjectionMagnitude;
    private readonly float yProjection;

    /// <summary>
    /// Splits the vector.
    /// </summary>
    /// <param name="vector">The vector.</param>
    public VectorProjections(Vector3 vector)
    {
        this.xzProjectionMagnitude = new Vector3(vector.x, 0f, vector.z).magnitude;
        this.yProjection = vector.y;
    }

    /// <summary>
    /// Splits a vector given by its length and its angle above the horizontal plane.
    /// </summary>
    /// <param name="magnitude">The length of the vector.</param>
    /// <param name="angle">The angle above the horizontal plane, in radians.</param>
    public VectorProjections(float magnitude, float angle)
    {
        this.xzProjectionMagnitude = magnitude * Mathf.Cos(angle);
        this.yProjection = magnitude * Mathf.Sin(angle);
    }

    /// <summary>
    /// Gets the length of the vector in the horizontal XZ plane.
    /// </summary>
    public float XZProjectionMagnitude
    {
        get { return this.xzProjectionMagnitude; }
    }

    /// <summary>
    /// Gets the vertical part of the vector.
    /// </summary>
    public float YProjection
    {
        get { return this.yProjection; }
    }
}
