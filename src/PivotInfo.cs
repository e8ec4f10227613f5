using UnityEngine;

/// <summary>
/// A place and a turn in space, such as the pivot a camera is moved to; a snapshot that does not
/// follow the transform it was taken from.
/// </summary>
public sealed class PivotInfo
{
    /// <summary>
    /// The origin: zero position and no turn.
    /// </summary>
    public static readonly PivotInfo Origin = new PivotInfo(Vector3.zero, Quaternion.identity);

    /// <summary>
    /// Initializes the pivot with a position and a rotation.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="rotation">The rotation.</param>
    public PivotInfo(Vector3 position, Quaternion rotation)
    {
        this.Position = position;
        this.Rotation = rotation;
    }

    /// <summary>
    /// Initializes the pivot with the current position and rotation of the transform.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="isLocal">True to take the local position and rotation, false for the world ones.</param>
    public PivotInfo(Transform transform, bool isLocal)
        : this(isLocal ? transform.localPosition : transform.position, isLocal ? transform.localRotation : transform.rotation)
    {
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    public Vector3 Position { get; private set; }

    /// <summary>
    /// Gets the rotation.
    /// </summary>
    public Quaternion Rotation { get; private set; }

    public override string ToString()
    {
        return string.Format("PivotInfo(position {0}, rotation {1})", this.Position, this.Rotation);
    }
}
