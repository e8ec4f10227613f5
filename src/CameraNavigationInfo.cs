/*
 * Holds the pivot and FOV a camera takes when anchored. Awake snapshots the initialPivot transform
 * as DefaultPivot; InitialPivot and CameraFov may be changed for a single anchoring, and
 * ResetToDefault restores them to that snapshot and defaultCameraFOV.
 */
using UnityEngine;

public class CameraNavigationInfo : MonoBehaviour, ICameraNavigationInfo
{
    [SerializeField]
    private Transform initialPivot;
    
    [SerializeField]
    private float defaultCameraFOV = 60;
    
    private PivotInfo initialPivotInfo;
    private float cameraFOV;

    public virtual PivotInfo InitialPivot
    {
        get { return initialPivotInfo; }
        set { initialPivotInfo = value; }
    }

    public virtual float CameraFov
    {
        get { return cameraFOV; }
        set { cameraFOV = value; }
    }

    public PivotInfo DefaultPivot { get; private set; }

    protected virtual void Awake()
    {
        DefaultPivot = new PivotInfo(initialPivot, false);
        initialPivotInfo = DefaultPivot;
        cameraFOV = defaultCameraFOV;
    }

    public void ResetToDefault()
    {
        initialPivotInfo = DefaultPivot;
        cameraFOV = defaultCameraFOV;
    }
}
