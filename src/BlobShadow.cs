using Dranera.Unity;
using UnityEngine;

/// <summary> Displays unit's shadow on the geometry of the battlescene, conforming to its shape. </summary>
public sealed class BlobShadow : MonoBehaviour
{
    #region Inspector variables

    /// <summary> Euler angles, representing additional global rotation of a blob shadow to look upwards. </summary>
    [Tooltip("Euler angles, representing additional global rotation of a blob shadow to look upwards")]
    [SerializeField]
    private Quaternion rotation = Quaternion.identity;

    /// <summary> Reference to the object, which should cast shadow.</summary>
    [SerializeField]
    [Tooltip("Reference to the object, which should cast shadow")]
    private Transform objectWithShadow;

    #endregion

    private Transform myTransform;
    private RaycastHit hit;
    private Vector3 defaultPosition;

    private void Awake()
    {
        myTransform = transform;
        defaultPosition = myTransform.localPosition;

        UpdateShadow();
    }

    private void Update()
    {
        UpdateShadow();
    }

    /// <summary>
    /// Casts a ray straight down from the owner, at most 10 units long; on a hit the shadow sits at
    /// the hit point, otherwise it returns to its original local position.
    /// </summary>
    private void UpdateShadow()
    {
        bool wasHit = Physics.Raycast(objectWithShadow.position, Vector3.down, out hit, 10);
        if (wasHit)
        {
            myTransform.position = hit.point;
        }
        else
        {
            myTransform.localPosition = defaultPosition;
        }

        // The world rotation is reset every frame, so the parent's rotation never tilts the
        // shadow.
        myTransform.rotation = rotation;
    }
}
