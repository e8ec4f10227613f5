/*
 * Anchor position setup for a slide camera: the desired pivot is handed to the
 * CameraXYSlideController, which returns the closest pivot it allows.
 */
using UnityEngine;

public sealed class SlideCameraControllerInitialPositionSetup : CameraAnchorInitialPositionSetup
{
    [SerializeField]
    private CameraXYSlideController cameraController;

    public override PivotInfo GetClosestPivot(PivotInfo desiredPivot)
    {
        var availablePivot = cameraController.GetClosestAvailablePivot(desiredPivot);
        return availablePivot;
    }
}
