using UnityEngine;

/// <summary>
/// Keeps the object at the place of its target, with an offset, for example a label that follows
/// an icon.
/// </summary>
public sealed class FollowTransform : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform the object follows.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Offset from the target's position, in world units.")]
    private Vector3 offset;

    /// <summary>
    /// Gets or sets the transform the object follows; null stops the following.
    /// </summary>
    public Transform Target
    {
        get
        {
            return this.target;
        }

        set
        {
            this.target = value;
            this.Follow();
        }
    }

    private void LateUpdate()
    {
        this.Follow();
    }

    private void Follow()
    {
        if (this.target != null)
        {
            this.transform.position = this.target.position + this.offset;
        }
    }
}
