/*
 * Ties an anchor id to its navigation info, optional camera controller and default screen. A pivot
 * set through SetupInitialPivot and an IsCameraInteractive override both last for one anchoring
 * only: SetupAfterAnchored applies the interactive flag to the controller, then restores both to
 * their configured defaults.
 */
using UnityEngine;

public sealed class CameraAnchor : MonoBehaviour
{
    [SerializeField]
    private MilitaryBaseCameraAnchorId id;

    [SerializeField]
    private CameraNavigationInfo cameraNavigationInfo;

    [SerializeField]
    private CameraAnchorInitialPositionSetup initialPositionSetup;

    [SerializeField]
    private CameraController cameraController;

    [SerializeField]
    private MenuScreen defaultScreen;

    [SerializeField]
    private bool isCameraInteractiveByDefault = true;

    public MilitaryBaseCameraAnchorId Id
    {
        get { return id; }
    }

    public CameraController CameraController
    {
        get { return cameraController; }
    }

    /// <summary>
    /// Reset from isCameraInteractiveByDefault in Awake and again after each anchoring, so a value
    /// set here affects only the next SetupAfterAnchored call.
    /// </summary>
    public bool IsCameraInteractive { get; set; }
    public ICameraNavigationInfo NavigationInfo { get { return cameraNavigationInfo; } }
    public MenuScreen DefaultScreen { get { return defaultScreen; } }

    private void Awake()
    {
        IsCameraInteractive = isCameraInteractiveByDefault;
    }

    public void SetupInitialPivot(PivotInfo desiredPivot)
    {
        cameraNavigationInfo.InitialPivot = desiredPivot;
    }

    public PivotInfo GetNearestAvailableInitialPivot(PivotInfo desiredPivot)
    {
        // Uses Unity's null test on the setup component: with none assigned or a destroyed one,
        // the desired pivot is ignored and the default pivot captured in Awake is returned.
        return initialPositionSetup
            ? initialPositionSetup.GetClosestPivot(desiredPivot)
            : cameraNavigationInfo.DefaultPivot;
    }

    public void SetupAfterAnchored()
    {
        cameraNavigationInfo.ResetToDefault();

        if (cameraController)
        {
            cameraController.IsEnabled = IsCameraInteractive;
        }

        IsCameraInteractive = isCameraInteractiveByDefault;
    }
}
