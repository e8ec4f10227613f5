/*
 * Moves one transform and camera between anchors. NavigateTo records the target, starts iTween
 * move and rotate tweens plus a FOV effect, all lasting CAMERA_TRANSITION_TIME, and marks the
 * transition; iTween then calls OnTweenFinished by name, which ends the transition and snaps to
 * the target through AnchorCamera, raising CameraAnchored. AnchorCamera can also be called
 * directly to jump without tweening. While a transition runs, a coroutine accumulates elapsed time
 * so CurrentPivot can be computed from the recorded path instead of read from the transform.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class CameraAnchorsNavigationController : MonoBehaviour
{
    private const float CAMERA_TRANSITION_TIME = 0.4f;
    private const string CAMERA_MOVE_TWEEN_NAME = "MoveCamera";
    private const string CAMERA_ROTATION_TWEEN_NAME = "RotateCamera";

    [SerializeField]
    private Transform movingTransform;

    [SerializeField]
    private Camera cam;

    /// <summary>
    /// Start and end pivots of the running transition; null outside one.
    /// </summary>
    private PivotInfo[] movementPath;

    private float navigationTimePassed;

    private MilitaryBaseCameraAnchorId targetAnchorId;
    private ICameraNavigationInfo currenCameraNavigationInfo;

    public event Action<MilitaryBaseCameraAnchorId> CameraAnchored;

    public bool IsInTransition { get; private set; }
    public Camera Camera { get { return cam; } }
    
    public PivotInfo CurrentPivot { get { return GetCurrentPivot(); } }

    public void NavigateTo(MilitaryBaseCameraAnchorId anchorId, ICameraNavigationInfo navigationInfo)
    {
        // A second request during a transition is dropped, not queued.
        if (IsInTransition)
        {
            return;
        }

        Logger.Log(string.Format("Navigate to {0}", anchorId), "MILITARY_BASE_NAVIGATION");

        targetAnchorId = anchorId;
        currenCameraNavigationInfo = navigationInfo;

        MoveCameraTo(navigationInfo);
    }

    public void AnchorCamera(MilitaryBaseCameraAnchorId anchorId, ICameraNavigationInfo navigationInfo)
    {
        Logger.Log(string.Format("Anchor to {0}", anchorId), "MILITARY_BASE_NAVIGATION");

        // Sets the final pivot and FOV directly, whether or not a tween led up to this call.
        movingTransform.position = navigationInfo.InitialPivot.Position;
        movingTransform.rotation = navigationInfo.InitialPivot.Rotation;

        cam.fieldOfView = navigationInfo.CameraFov;

        OnCameraAnchored(anchorId);
    }

    private void MoveCameraTo(ICameraNavigationInfo navigationInfo)
    {
        TweenTransform(navigationInfo);
        TweenCameraFov(navigationInfo);

        // Set after the tweens start and before the coroutine, whose loop runs only while this
        // flag is true.
        IsInTransition = true;

        StartCoroutine(NavigationTimeUpadeCoroutine());
    }

    private void TweenTransform(ICameraNavigationInfo navigationInfo)
    {
        var targetRotation = navigationInfo.InitialPivot.Rotation;
        var movementTarget = GetMovementPath(navigationInfo);

        var moveToHash = GetMoveHash(navigationInfo, movementTarget);
        var rotateHash = GetRotateHash(targetRotation);

        // Records the rotation the camera has now, before the rotate tween changes it, so
        // GetCurrentPivot can interpolate from where the camera started.
        movementPath = new[]
            {
                new PivotInfo(movementTarget[0], movingTransform.rotation),
                new PivotInfo(movementTarget[1], targetRotation),
            };

        // Only the move tween carries the oncomplete callback; the rotation tween shares its
        // duration and easing.
        iTween.MoveTo(movingTransform.gameObject, moveToHash);
        iTween.RotateTo(movingTransform.gameObject, rotateHash);
    }

    private Vector3[] GetMovementPath(ICameraNavigationInfo to)
    {
        var path = new[]
            {
                movingTransform.position,
                to.InitialPivot.Position
            };

        return path;
    }

    private void TweenCameraFov(ICameraNavigationInfo navigationInfo)
    {
        var fovHash = new Hashtable
            {
                { "target", cam },
                { "from", cam.fieldOfView },
                { "to", navigationInfo.CameraFov },
                { "time", CAMERA_TRANSITION_TIME },
                { "easetype", iTween.EaseType.easeInOutSine }
            };

        var fovEffect = new SmothFOVCameraEffect(fovHash);
        fovEffect.Launch();
    }

    private Hashtable GetRotateHash(Quaternion targetRotation)
    {
        var hashtable = new Hashtable
            {
                { "name", CAMERA_ROTATION_TWEEN_NAME },
                { "rotation", targetRotation.eulerAngles },
                { "time", CAMERA_TRANSITION_TIME },
                { "islocal", false },
                { "easetype", iTween.EaseType.easeInOutSine }
            };

        return hashtable;
    }
    
    private Hashtable GetMoveHash(ICameraNavigationInfo navigationInfo, Vector3[] path)
    {
        // iTween calls OnTweenFinished on this GameObject by its name string, so renaming that
        // method stops the transition from ever completing.
        var hashtable = new Hashtable
            {
                { "name", CAMERA_MOVE_TWEEN_NAME },
                { "time", CAMERA_TRANSITION_TIME },
                { "path", path },
                { "islocal", false },
                { "easetype", iTween.EaseType.easeInOutSine },
                { "oncomplete", "OnTweenFinished" },
                { "oncompletetarget", gameObject },
                { "oncompleteparams", navigationInfo }
            };

        return hashtable;
    }

    private PivotInfo GetCurrentPivot()
    {
        if (IsInTransition)
        {
            // Replays the same easing on elapsed time: at 0.1 s of 0.4 s the ratio 0.25 goes
            // through EaseInOutSine, and that value blends position with Lerp and rotation with
            // Slerp between the recorded endpoints; both clamp their factor to the 0 to 1 range.
            var curveFrame = EasingUtils.EaseInOutSine(navigationTimePassed / CAMERA_TRANSITION_TIME);
            var position = Vector3.Lerp(movementPath[0].Position, movementPath[1].Position, curveFrame);
            var rotation = Quaternion.Slerp(movementPath[0].Rotation, movementPath[1].Rotation, curveFrame);

            return new PivotInfo(position, rotation);
        }

        // Outside a transition the pivot comes straight from the transform.
        return new PivotInfo(movingTransform, false);
    }

    private IEnumerator NavigationTimeUpadeCoroutine()
    {
        navigationTimePassed = 0;
        
        // Time is added after each yielded frame, so the first frame reads zero; once
        // OnTweenFinished clears the flag the loop exits and the timer goes back to zero.
        while (IsInTransition)
        {
            yield return null;
            
            navigationTimePassed += Time.deltaTime;
        }

        navigationTimePassed = 0;
    }

    private void OnTweenFinished()
    {
        // Path and flag are cleared before AnchorCamera, so handlers of CameraAnchored already see
        // the controller idle and can start a new navigation.
        movementPath = null;
        IsInTransition = false;
        AnchorCamera(targetAnchorId, currenCameraNavigationInfo);
    }

    private void OnCameraAnchored(MilitaryBaseCameraAnchorId navigationInfo)
    {
        var handler = CameraAnchored;
        if (handler != null)
        {
            handler(navigationInfo);
        }
    }
}
