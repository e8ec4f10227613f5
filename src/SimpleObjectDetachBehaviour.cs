/*
 * Throws a rigidbody object off the soldier, roughly along the vector from this transform to
 * directionEndPoint, with a random sideways spread and spin. Awake stores that main direction and
 * a vector perpendicular to it. Detach draws one random velocity, derives the angular velocity
 * from a second random draw, switches the rigidbody to dynamic with gravity, and applies both. A
 * context-menu method samples one velocity and places a marker object where it points, so the
 * spread can be previewed in the editor.
 */
using UnityEngine;

public class SimpleObjectDetachBehaviour : EquipmentDetachBehaviour
{
    [SerializeField] private Transform directionEndPoint;
    [SerializeField] private float detachDispersionRadius = 0.2f;
    [SerializeField] private float minDetachSpeed = 1f;
    [SerializeField] private float maxDetachSpeed = 1f;
    
    [SerializeField] private bool showGizmo;

    private Rigidbody myRigidbody;
    private Vector3 mainDirectionVector;
    private Vector3 orthogonalVectorToMainDirection;
	
    private void Awake()
    {
        mainDirectionVector = directionEndPoint.position - transform.position;

        // NOTE: This vector should be one of set:
        // {mainDirectionVector.x, 0, 0}; {0, mainDirectionVector.y, 0}; {0, 0, mainDirectionVector.z}
        // or our orthogonal vectors assumption will crash

        var anyVectorInPlane = Vector3.one;
        // Cross with (1,1,1) is perpendicular to the main direction. For a main direction of
        // (0,1,0) it gives (1,0,-1). For a direction parallel to (1,1,1) it is zero, which leaves
        // no sideways spread.
        orthogonalVectorToMainDirection = Vector3.Cross(mainDirectionVector, anyVectorInPlane);
        myRigidbody = GetComponent<Rigidbody>();
    }

    public override void Detach()
    {
        Vector3 detachSpeed = GetDetachSpeed();
        Vector3 angularVelocity = GetAngularVelocity(detachSpeed);
        // Physics is switched on before the velocities are assigned, because a kinematic rigidbody
        // is not moved by velocity.
        SetEnablePhysics(true);
        ApplyRotation(angularVelocity);
        Detach(detachSpeed);
    }

    // Get random direction around mainDirection
    private Vector3 GetDetachSpeed()
    {
        float randomAngle = Random.Range(0f, 360f);
        // The spread direction is found by rotating the orthogonal vector around the main
        // direction by a random angle.
        Vector3 detachDirection = Quaternion.AngleAxis(randomAngle, mainDirectionVector) * orthogonalVectorToMainDirection;
        detachDirection.Normalize();
        detachDirection *= Random.Range(0f, detachDispersionRadius);
        // The random speed scales only the sideways part. The main vector is added unscaled, so
        // its length sets the base launch speed. With main (0,1,0), a spread of 0.1 and a speed of
        // 2, the result is (0,1,0) plus 0.2 sideways.
        float detachSpeedNorma = Random.Range(minDetachSpeed, maxDetachSpeed);
        return mainDirectionVector + detachDirection * detachSpeedNorma;
    }

    private Vector3 GetAngularVelocity(Vector3 moveVelocity)
    {
        // A second independent random velocity is crossed with the launch velocity, so the spin
        // axis is perpendicular to both and its size grows with the angle between them.
        Vector3 randomVector = GetDetachSpeed();
        
        return Vector3.Cross(moveVelocity, randomVector);
    }

    private void ApplyRotation(Vector3 angularVelocity)
    {
        myRigidbody.angularVelocity = angularVelocity;
    }

    private void Detach(Vector3 detachSpeed)
    {
        myRigidbody.velocity = detachSpeed;
    }

    private void SetEnablePhysics(bool isEnabled)
    {
        myRigidbody.isKinematic = !isEnabled;
        myRigidbody.useGravity = isEnabled;
    }
    
    /// <summary>
    /// Editor preview; each use adds another "EndPoint" child at the position plus one sampled
    /// velocity.
    /// </summary>
    [ContextMenu("DetachpeedEndPoint")]
    private void DetachSpeedEndPoint()
    {
        mainDirectionVector = directionEndPoint.position - transform.position;

        // NOTE: This vector should be one of set:
        // {mainDirectionVector.x, 0, 0}; {0, mainDirectionVector.y, 0}; {0, 0, mainDirectionVector.z}
        // or our orthogonal vectors assumption will crash

        var anyVectorInPlane = Vector3.one;
        orthogonalVectorToMainDirection = Vector3.Cross(mainDirectionVector, anyVectorInPlane);
        
        Vector3 detachSpeed = GetDetachSpeed();
        
        var endPoint = transform.position + detachSpeed;
        var endPointGO = new GameObject("EndPoint");
        endPointGO.transform.parent = transform;
        endPointGO.transform.position = endPoint;
    }
}
