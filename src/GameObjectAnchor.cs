using UnityEngine;

/// <summary>
/// Place in the scene that objects are hung on: an anchored object becomes its child and takes a
/// pivot relative to it.
/// </summary>
public sealed class GameObjectAnchor : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Pivot the anchored objects are hung on; this object when empty.")]
    private Transform pivot;

    private Transform Pivot
    {
        get { return this.pivot != null ? this.pivot : this.transform; }
    }

    /// <summary>
    /// Hangs the object on the anchor at the anchor's own place and turn.
    /// </summary>
    /// <param name="target">The object.</param>
    public void Anchor(GameObject target)
    {
        this.Anchor(target, PivotInfo.Origin);
    }

    /// <summary>
    /// Hangs the object on the anchor at the pivot, given relative to the anchor.
    /// </summary>
    /// <param name="target">The object.</param>
    /// <param name="localPivot">The place and turn relative to the anchor.</param>
    public void Anchor(GameObject target, PivotInfo localPivot)
    {
        Transform targetTransform = target.transform;
        targetTransform.parent = this.Pivot;
        targetTransform.localPosition = localPivot.Position;
        targetTransform.localRotation = localPivot.Rotation;
    }
}
