using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers on transforms: resetting, layers, pivots and children.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Puts the transform at its parent's origin: zero local position and no local turn.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="resetScale">Whether the local scale is set to one as well.</param>
    public static void Reset(this Transform transform, bool resetScale = false)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        if (resetScale)
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Sets the layer of the transform's game object and of all its descendants.
    /// </summary>
    public static void SetLayerRecursively(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        for (var i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// Moves and turns the transform to the pivot.
    /// </summary>
    /// <param name="transform">The transform.</param>
    /// <param name="pivot">The pivot.</param>
    /// <param name="isGlobal">Whether the pivot is in world space; otherwise it is in the parent's space.</param>
    public static void SetPivot(this Transform transform, PivotInfo pivot, bool isGlobal)
    {
        if (isGlobal)
        {
            transform.position = pivot.Position;
            transform.rotation = pivot.Rotation;
        }
        else
        {
            transform.localPosition = pivot.Position;
            transform.localRotation = pivot.Rotation;
        }
    }

    /// <summary>
    /// Moves and turns the transform to where the other transform is in world space.
    /// </summary>
    public static void SetGlobalPivot(this Transform transform, Transform pivot)
    {
        transform.position = pivot.position;
        transform.rotation = pivot.rotation;
    }

    /// <summary>
    /// Gets the direct children of the transform, in order.
    /// </summary>
    public static Transform[] GetFirstGenerationChildren(this Transform transform)
    {
        var children = new List<Transform>(transform.childCount);
        for (var i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }

        return children.ToArray();
    }
}
