using UnityEngine;

/// <summary>
/// Keeps its object at the position of a target transform, e.g. a label over the icon it names.
/// </summary>
public sealed class FollowTransform : MonoBehaviour
{
    [Tooltip("Transform whose position the object follows; none leaves the object where it is.")]
    [SerializeField]
    private Transform target;

    /// <summary>
    /// Gets or sets the transform whose position the object follows. Setting it moves the object
    /// to the target at once.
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
            this.transform.position = this.target.position;
        }
    }
}
