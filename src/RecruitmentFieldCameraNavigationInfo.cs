/*
 * Navigation info for the recruitment field whose InitialPivot is recomputed on every read: when
 * SoldierRecruitmentController has its camera controller enabled, the closest pivot on the
 * movement line to the dynamic marker is used, otherwise the closest position to the static marker
 * combined with the end pivot's rotation.
 */
using UnityEngine;

public sealed class RecruitmentFieldCameraNavigationInfo : CameraNavigationInfo
{
    [SerializeField]
    private Transform staticCameraInitialPivot;
    
    [SerializeField]
    private Transform dynamicCameraInitialPivot;

    [SerializeField]
    private RecruitFieldCameraController cameraController;

    /// <summary>
    /// Only the getter is overridden, so a value assigned through the inherited setter is stored
    /// but not returned here.
    /// </summary>
    public override PivotInfo InitialPivot
    {
        get
        {
            return Singleton<SoldierRecruitmentController>.Instance.IsCameraControllerEnabled
                ? GetDynamicCameraInitialPivot()
                : GetStaticCameraInitialPivot();
        }
    }

    private PivotInfo GetStaticCameraInitialPivot()
    {
        var position = cameraController.GetClosestPositionOnTheMovementLine(
            staticCameraInitialPivot.position, false);
        var rotation = cameraController.EndMovementPivot.Rotation;
        return new PivotInfo(position, rotation);
    }

    private PivotInfo GetDynamicCameraInitialPivot()
    {
        return cameraController.GetClosestPivotOnTheMovementLine(
            dynamicCameraInitialPivot.position, false);
    }
}
