using Dranera.Unity;
using UnityEngine;

/// <summary> Helper component, marking the object, that "owns" the blob shadow and has specific look direction. </summary>
/// <remarks> It is supposed, that the shadow will be applied only to 1 surface, owner of this component.</remarks>
public sealed class BlobShadowSurface : MonoBehaviour
{
    #region Inspector variables

    /// <summary> This transform acts as a convenient way to set the end point of the normal vector of the surface. The start point is game object's position. </summary>
    [SerializeField]
    [Tooltip("This transform acts as a convenient way to set the end point of the normal vector of the surface. The start point is game object's position.")]
    private Transform normalVectorLookPoint;

    #endregion

    private Vector3 normal;
    private bool isNormalCalculated;

    /// <summary>
    /// Computed lazily as well, so a read that comes before this object's Awake still returns a
    /// valid direction.
    /// </summary>
    public Vector3 ShadowLookVector
    {
        get
        {
            if (!isNormalCalculated)
            {
                CalculateNormalVector();
            }

            return normal;
        }
    }

    private void Awake()
    {
        CalculateNormalVector();
    }

    /// <summary>
    /// Unit vector from this object toward the look point. If the two positions match, Normalize
    /// yields a zero vector.
    /// </summary>
    private void CalculateNormalVector()
    {
        normal = normalVectorLookPoint.position - transform.position;
        normal.Normalize();

        isNormalCalculated = true;
    }
}
