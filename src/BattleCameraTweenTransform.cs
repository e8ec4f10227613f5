/*
 * Animates the battle camera between fixed poses: the preparation pivot, which is blended by
 * screen aspect, and the pose at a chosen frame of the camera's curve animation. While a tween
 * runs, the camera is made the parent of the rig that normally drives it, so moving the camera
 * carries the rig along. Once the tween completes, the original hierarchy is restored and
 * TweenFinished is raised. Start records the battle-start frame's pose, field of view and rig
 * offsets that later tweens reapply. Position, rotation and field of view are tweened with iTween,
 * and iTween calls back into this class by method name.
 */
using System.Collections;
using UnityEngine;

public sealed class BattleCameraTweenTransform : Singleton<BattleCameraTweenTransform>
{
    private const string CAM_MOVE_TWEEN_NAME = "CAM_MOVE_TO";
    private const string CAM_ROTATE_TWEEN_NAME = "CAM_ROTATE_TO";
    private const string CAM_FOV_TWEEN_NAME = "CAM_FOV_TO";

    /// <summary>
    /// Field of view, in degrees, that the camera tweens to for the preparation phase.
    /// </summary>
    private const float CAM_FOV_PREPARATION_PHASE = 35f;

    /// <summary>
    /// Aspect range over which the 4:3 and 16:9 preparation pivots are blended.
    /// </summary>
    private const float MAX_SCREEN_ASPECT_RATIO = 16f / 9f;
    private const float MIN_SCREEN_ASPECT_RATIO = 4f / 3f;

    /// <summary>
    /// Transform component responsible for camera movement.
    /// </summary>
    [SerializeField]
    [Tooltip("Transform component responsible for camera movement.")]
    private Transform camTransform;

    /// <summary>
    /// Transform component holding all transforms, which controls camera pivot in space.
    /// This transform does not affected by any camera's movements
    /// </summary>
    [SerializeField]
    [Tooltip("Transform component holding all transforms, which controls camera pivot in space. This transform does not affected by any camera's movements")]
    private Transform camMovingParentsContainer;

    /// <summary>
    /// Component which controlling camera's normalized position on animation curve.
    /// </summary>
    [SerializeField]
    [Tooltip("Component which controlling camera's normalized position on animation curve.")]
    private AnimationNormolizedPositionController cameraNormPositionController;

    /// <summary>
    /// Pivot of the camera in preparation phase of multi-wave battle.
    /// </summary>
    [SerializeField]
    [Tooltip("Pivot of the camera in preparation phase of multi-wave battle.")]
    private Transform preparationPhaseCameraPivot16X9;

    /// <summary>
    /// Pivot of the camera in preparation phase of multi-wave battle.
    /// </summary>
    [SerializeField]
    [Tooltip("Pivot of the camera in preparation phase of multi-wave battle.")]
    private Transform preparationPhaseCameraPivot4X3;

    /// <summary>
    /// Pivot of the camera in the beginning of a single wave of multi-wave battle.
    /// </summary>
    [SerializeField]
    [Tooltip("Pivot of the camera in the beginning of a single wave of multi-wave battle.")]
    private Transform battleStartCameraPivot;

    [SerializeField]
    [Tooltip("Component shaking the camera object, updating the reference point of shaking each update.")]
    private PerPositionShaker cameraShake;

    /// <summary>
    /// The battle-start pose is sampled from this frame of the camera curve animation in Start.
    /// </summary>
    [SerializeField]
    [Tooltip("Frame of the camera movement animation, where the camera must be at the moment of the battle start.")]
    private int startBattleAnimationFrame = 4;

    /// <summary>
    /// The camera's parent as captured in Awake before any re-parenting. MakeCameraAsChild returns
    /// the camera to it.
    /// </summary>
    private Transform camParent;
    /// <summary>
    /// The container's pose relative to the camera, recorded while the container is the camera's
    /// child. It is reapplied before each tween so the rig keeps the same offset from the camera.
    /// </summary>
    private PivotInfo movingContainerLocalPivotForCamera;
    private Camera cachedCamera;

    private PivotInfo animControllerBattleStartLocalPivot;
    private float startBattleCameraFov;

    /// <summary>
    /// Raised after the camera is back in its original hierarchy, either when the transform tween
    /// completes or at once when there is nothing to move. It does not wait for the field-of-view
    /// tween.
    /// </summary>
    public event System.Action TweenFinished;

    private BattleCameraManager CameraManager
    {
        get { return Singleton<BattleCameraManager>.Instance; }
    }

    protected override void Awake()
    {
        base.Awake();
        camParent = camTransform.parent;
    }

    private void Start()
    {
        cachedCamera = CameraManager.FadingCamera.Camera;

        // Must run before the swap below, because it samples the curve and records the
        // controller's pose in the normal hierarchy.
        InitializeBattleStartCameraState();

        MakeCameraAsParent();

        movingContainerLocalPivotForCamera = new PivotInfo(camMovingParentsContainer, true);

        MakeCameraAsChild();

        // Puts the camera back at the first frame after the battle-start frame was sampled for
        // measurement.
        cameraNormPositionController.SampleFrame(0);
    }

    public void TweenCameraToPreparationPhase(float tweenTime, bool isShakeWhileTween)
    {
        var preparationCameraPivot = GetPivotForPreparationPhase();
        TweenCameraTransform(preparationCameraPivot, tweenTime, isShakeWhileTween);
        TweenFov(CAM_FOV_PREPARATION_PHASE, tweenTime);
    }

    public void TweenCameraToBattleInitialState(float tweenTime)
    {
        // battleStartCameraPivot was given the pose of the battle-start frame in Start.
        TweenCameraTransform(new PivotInfo(battleStartCameraPivot, false), tweenTime, false);
        TweenFov(startBattleCameraFov, tweenTime);
    }

    public void TweenCameraTransform(PivotInfo to, float tweenTime, bool isShakeWhileTween)
    {
        // Movement is frozen first so that auto-focus and manual control do not fight the tween.
        CameraManager.SetCameraControllingState(BattleCameraManager.CameraControllingState.Static);
        MakeCameraAsParent();

        // Runs after the swap, so resetting the curve controller and the container moves the rig
        // under the camera rather than the camera itself.
        ResetControllingElementsState();

        var needToTweenPosition = IsNeedToTweenPosition(to);
        var needToTweenRotation = IsNeedToTweenRotation(to);

        if (needToTweenPosition)
        {
            TweenPosition(to, tweenTime, isShakeWhileTween);
        }
        else
        {
            // This snap must happen before TweenRotation, whose completion callback captures the
            // camera's position when its hashtable is built.
            camTransform.position = to.Position;
        }

        if (needToTweenRotation)
        {
            // Completion is tied to the rotation tween only when no position tween exists to
            // report it.
            TweenRotation(to, tweenTime, !needToTweenPosition);
        }
        else
        {
            camTransform.rotation = to.Rotation;
        }

        // Nothing to animate, so the hierarchy is restored and the event is raised synchronously
        // within this call.
        if (!needToTweenPosition && !needToTweenRotation)
        {
            MakeCameraAsChild();
            OnTweenFinished();
        }
    }

    /// <summary>
    /// iTween calls OnCameraFOVUpdate by name on this object each step with the interpolated value,
    /// so renaming that method stops the field-of-view animation.
    /// </summary>
    private Hashtable GetTweenFOVHashtable(float from, float to, float duration)
    {
        var retVal = new Hashtable();
        retVal.Add("name", CAM_FOV_TWEEN_NAME);
        retVal.Add("from", from);
        retVal.Add("to", to);
        retVal.Add("time", duration);
        retVal.Add("onupdate", "OnCameraFOVUpdate");
        retVal.Add("oncompletetarget", gameObject);

        return retVal;
    }

    private Hashtable GetTweenPositionHashtable(Vector3 to, float duration)
    {
        var retVal = new Hashtable();
        retVal.Add("name", CAM_MOVE_TWEEN_NAME);
        retVal.Add("islocal", false);
        retVal.Add("easetype", iTween.EaseType.easeInOutSine);
        retVal.Add("position", to);
        retVal.Add("time", duration);

        // TweenTransformComplete is invoked by name and receives the target position, which it
        // reapplies exactly.
        retVal.Add("oncomplete", "TweenTransformComplete");
        retVal.Add("oncompleteparams", to);
        retVal.Add("oncompletetarget", gameObject);

        return retVal;
    }

    private Hashtable GetTweenRotationHashtable(Quaternion to, float duration, bool isInvokeOnComplete)
    {
        var retVal = new Hashtable();
        retVal.Add("name", CAM_ROTATE_TWEEN_NAME);
        retVal.Add("islocal", false);
        retVal.Add("easetype", iTween.EaseType.easeInOutSine);
        retVal.Add("rotation", to.eulerAngles);
        retVal.Add("time", duration);

        if (isInvokeOnComplete)
        {
            retVal.Add("oncomplete", "TweenTransformComplete");
            // Taken at call time. In TweenCameraTransform this is already the snapped target
            // position.
            retVal.Add("oncompleteparams", camTransform.position);
            retVal.Add("oncompletetarget", gameObject);
        }

        return retVal;
    }

    private bool IsNeedToTweenPosition(PivotInfo to)
    {
        var distance = Vector3.Distance(camTransform.position, to.Position);
        // Differences within float tolerance count as none, so the value is assigned directly
        // instead of tweened.
        return !Mathf.Approximately(distance, 0f);
    }

    private bool IsNeedToTweenRotation(PivotInfo to)
    {
        var angle = Quaternion.Angle(camTransform.rotation, to.Rotation);
        return !Mathf.Approximately(angle, 0f);
    }

    private void TweenPosition(PivotInfo to, float tweenTime, bool toShake)
    {
        var positionHash = GetTweenPositionHashtable(to.Position, tweenTime);
        iTween.MoveTo(camTransform.gameObject, positionHash);

        if (toShake)
        {
            // Shake lasts a fixed 1 second, whatever tweenTime is. TweenTransformComplete stops
            // it.
            cameraShake.StartShake(1.0f);
        }
    }

    private void TweenRotation(PivotInfo to, float tweenTime, bool isInvokeOnComplete)
    {
        var rotationHash = GetTweenRotationHashtable(to.Rotation, tweenTime, isInvokeOnComplete);
        iTween.RotateTo(camTransform.gameObject, rotationHash);
    }

    private void TweenFov(float toFov, float tweenTime)
    {
        var camCurrFov = cachedCamera.fieldOfView;
        var fovHash = GetTweenFOVHashtable(camCurrFov, toFov, tweenTime);
        iTween.ValueTo(gameObject, fovHash);
    }

    /// <summary>
    /// Inverts the hierarchy: the camera moves up to the container's parent and the container
    /// becomes the camera's child. Scales are reset to one after each re-parenting.
    /// </summary>
    private void MakeCameraAsParent()
    {
        camTransform.parent = camMovingParentsContainer.parent;
        camTransform.localScale = Vector3.one;

        camMovingParentsContainer.parent = camTransform;
        camMovingParentsContainer.localScale = Vector3.one;
    }

    /// <summary>
    /// Undoes MakeCameraAsParent in reverse order, so the container leaves the camera before the
    /// camera returns to camParent.
    /// </summary>
    private void MakeCameraAsChild()
    {
        camMovingParentsContainer.parent = camTransform.parent;
        camMovingParentsContainer.localScale = Vector3.one;

        camTransform.parent = camParent;
        camTransform.localScale = Vector3.one;
    }

    private void ResetControllingElementsState()
    {
        var cameraPivotController = cameraNormPositionController.transform;
        // Sets the curve controller to the battle-start frame's normalized time, then restores the
        // local pose recorded for that frame.
        cameraNormPositionController.NormalizedPosition = cameraNormPositionController.GetNormalizedTimeAtFrame(startBattleAnimationFrame);
        cameraPivotController.SetPivot(animControllerBattleStartLocalPivot, false);

        camMovingParentsContainer.SetPivot(movingContainerLocalPivotForCamera, false);
    }

    private void TweenTransformComplete(Vector3 finalGlobalPosition)
    {
        cameraShake.StopShake();
        // Reapplies the exact end position after easing.
        camTransform.position = finalGlobalPosition;

        MakeCameraAsChild();

        OnTweenFinished();
    }

    private void OnCameraFOVUpdate(float fovValue)
    {
        cachedCamera.fieldOfView = fovValue;
    }

    private void InitializeBattleStartCameraState()
    {
        // Samples the battle-start frame so that the field of view and the controller pose read
        // next belong to that frame.
        cameraNormPositionController.SampleFrame(startBattleAnimationFrame);

        startBattleCameraFov = cachedCamera.fieldOfView;

        animControllerBattleStartLocalPivot = new PivotInfo(cameraNormPositionController.transform, true);
        battleStartCameraPivot.SetGlobalPivot(cameraNormPositionController.transform);
    }

    private PivotInfo GetPivotForPreparationPhase()
    {
        // Example: 16:10 gives aspect 1.6 and lerpParam (1.6 − 1.333) / (1.778 − 1.333) ≈ 0.6. 4:3
        // or narrower gives 0, and 16:9 or wider gives 1.
        float screenAspect = (float)Screen.width / Screen.height;
        float lerpParam = Mathf.Clamp01((screenAspect - MIN_SCREEN_ASPECT_RATIO) / (MAX_SCREEN_ASPECT_RATIO - MIN_SCREEN_ASPECT_RATIO));

        var targetPosition = Vector3.Lerp(preparationPhaseCameraPivot4X3.position, preparationPhaseCameraPivot16X9.position, lerpParam);
        var targetRotation = Quaternion.Slerp(preparationPhaseCameraPivot4X3.rotation, preparationPhaseCameraPivot16X9.rotation, lerpParam);

        return new PivotInfo(targetPosition, targetRotation);
    }

    private void OnTweenFinished()
    {
        if (TweenFinished != null)
        {
            TweenFinished();
        }
    }
}
