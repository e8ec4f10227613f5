/*
 * Switches the battle camera between auto-focus, manual control, both, or no movement, by turning
 * on and off the auto-focus controller, the rotation controller and the position-on-curve
 * controller. SetCameraControllingState is the public entry point, and it records the chosen
 * State. The drag and pinch handlers only act while State is AutoFocusPlusManualControlling and no
 * popup is open. If resumeAutoFocusAfterInteraction is set, a gesture turns on manual control
 * without changing State, and the end of the gesture starts a coroutine that resumes auto-focus
 * after freezeTime seconds. If it is not set, the first gesture switches State to
 * ManualControlling for good.
 */
using UnityEngine;

public sealed class BattleCameraManager : Singleton<BattleCameraManager>
{
    public enum CameraControllingState
    {
        /// <summary>
        /// State provides only auto-focusing of the camera to the camera's focus point (performed by inner CameraAutoFocusController).
        /// </summary>
        AutoFocus = 4,
        /// <summary>
        /// State provides only manual controlling of the camera (performed by CameraRotationController).
        /// </summary>
        ManualControlling = 2,
        /// <summary>
        /// State provides only both auto-focusing and manual controlling of the camera.
        /// </summary>
        AutoFocusPlusManualControlling = 3,
        /// <summary>
        /// State does not provide neither auto-focusing, nor manual controlling of the camera.
        /// This state is usually used during camera's transformation animation.
        /// </summary>
        Static = 1
    }

    [Tooltip("Object performing camera auto-focusing on the \"main action\" (i.e. holding all the soldiers in camera's FOV) of the battle,  if player doesn't control the camera manually.")]
    [SerializeField]
    private CameraAutoFocusController cameraAutoFocusController;

    [Tooltip("Object controlling camera's normalized position on the curve,  representing all possible camera's positions in the scene.")]
    [SerializeField]
    private AnimationNormolizedPositionController normalizedPositionController;

    [Tooltip("Object providing the functionality for player's manual controlling of the camera's rotation.")]
    [SerializeField]
    private CameraRotationController cameraRotationController;

    [Tooltip("Object which can perform camera shaking.")]
    [SerializeField]
    private StaticShaker cameraShaker;

    [Tooltip("Object providing the functionality to fade in/out the picture, rendered by this camera.")]
    [SerializeField]
    private FadingCamera targetCamera;

    [Tooltip("Object responsible for camera shifting.")]
    [SerializeField]
    private GameObjectBoundedShifter cameraParallax;

    [Tooltip("Specifies if auto-focus should be resumed after specified time, if the player gave up manipulating camera.")]
    [SerializeField]
    private bool resumeAutoFocusAfterInteraction;

    [Tooltip("Period of time (specified in seconds), which must pass after the last players camera-controlling input, for the camera to begin auto-focusing.")]
    [SerializeField]
    private float freezeTime = 2f;

    /// <summary>
    /// Seconds counted by WaitAndStartAutoFocusing. Each new run sets it back to 0, and any run
    /// still pending shares the same counter.
    /// </summary>
    private float timePassedToGiveUpControl;
    /// <summary>
    /// True from the start to the end of a drag or pinch in resume mode. While it is set, a pending
    /// resume coroutine stops without restarting auto-focus.
    /// </summary>
    private bool gestureInProgress;
    /// <summary>
    /// Speed read from the auto-focus controller in Start. Every later start of auto-focus from
    /// this class restores this speed.
    /// </summary>
    private float defaultAutoFocusSpeed;

    public float FreezeTime
    {
        get { return freezeTime; }
        // Negative values become 0. With 0, the resume coroutine skips its wait loop and restarts
        // auto-focus in the same frame the gesture ends.
        set { freezeTime = value < 0f ? 0f : value; }
    }

    public FadingCamera FadingCamera
    {
        get { return targetCamera; }
    }

    public CameraControllingState State { get; private set; }

    /// <summary>
    /// Gesture handlers ignore input while this is true, so touches meant for a popup do not take
    /// over the camera.
    /// </summary>
    private bool IsBlockedByPopups
    {
        get { return PersistentGenericSingleton<CommonPopupManager>.Instance.IsActiveAtLeastOne(); }
    }

    private void Start()
    {
        defaultAutoFocusSpeed = cameraAutoFocusController.FocusSpeed;
        cameraParallax.SetEnabled(ScriptableSingleton<FeatureConfiguration>.Instance.IsCameraParallaxEnabled);
    }

    private void OnEnable()
    {
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;

        // OnDisable reads the same flag to decide what to unsubscribe, so the flag must keep its
        // value while the component is enabled, or the subscriptions get out of balance.
        if (resumeAutoFocusAfterInteraction)
        {
            FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
            FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
        }
    }

    private void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;

        if (resumeAutoFocusAfterInteraction)
        {
            FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
            FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
        }
    }

    public void SetCameraControllingState(CameraControllingState cameraControllingState)
    {
        // State is set before the switch, so a value outside the four cases is stored but changes
        // no controller.
        State = cameraControllingState;

        switch (cameraControllingState)
        {
            case CameraControllingState.AutoFocus:
                ActivateAutoFocus();
                break;
            case CameraControllingState.ManualControlling:
                ActivateManualControlling();
                break;
            case CameraControllingState.AutoFocusPlusManualControlling:
                ActivateAutoFocussingAndManualControlling();
                break;
            case CameraControllingState.Static:
                DisableCameraMovement();
                break;
        }
    }

    public void ShakeCamera(float duration)
    {
        cameraShaker.StartShake(duration);
    }

    public void SetFogEnabled(bool isFogEnabled)
    {
        // Does nothing when the camera has no CameraFogActivator.
        var cameraFogActivator = targetCamera.GetComponent<CameraFogActivator>();

        if (cameraFogActivator)
        {
            cameraFogActivator.isFogOn = isFogEnabled;
        }
    }

    private void ActivateManualControlling()
    {
        StopAutoFocusing();
        SetEnabledManualControlling(true);
    }

    /// <summary>
    /// Manual controlling is turned off here even though the state allows it. Manual control is
    /// only switched on by the gesture-begin handlers. IsActive is set back to true because the
    /// Static state clears it.
    /// </summary>
    private void ActivateAutoFocussingAndManualControlling()
    {
        StartAutoFocusing(defaultAutoFocusSpeed);
        SetEnabledManualControlling(false);
        normalizedPositionController.IsActive = true;
    }

    /// <summary>
    /// Unlike the combined state, this leaves normalizedPositionController.IsActive as it was.
    /// </summary>
    private void ActivateAutoFocus()
    {
        StartAutoFocusing(defaultAutoFocusSpeed);
        SetEnabledManualControlling(false);
    }

    private void DisableCameraMovement()
    {
        SetEnabledManualControlling(false);
        normalizedPositionController.IsActive = false;
        StopAutoFocusing();
    }

    private void SetEnabledManualControlling(bool isEnabled)
    {
        cameraRotationController.IsEnabled = isEnabled;
        normalizedPositionController.IsEnabledControlling = isEnabled;
    }

    /// <summary>
    /// Setting FocusSpeed makes the controller recompute its interpolation factor. The speed must
    /// therefore be assigned before StartAutoFocusing.
    /// </summary>
    private void StartAutoFocusing(float foxusSpeed)
    {
        cameraAutoFocusController.FocusSpeed = foxusSpeed;
        cameraAutoFocusController.StartAutoFocusing();
    }

    private void StopAutoFocusing()
    {
        cameraAutoFocusController.StopAutoFocusing();
    }

    /// <summary>
    /// Counts frame time up to delay. For example, with freezeTime 2 at 60 fps it waits about 120
    /// frames. It gives up early if a new gesture begins or State leaves
    /// AutoFocusPlusManualControlling.
    /// </summary>
    private System.Collections.IEnumerator WaitAndStartAutoFocusing(float delay)
    {
        timePassedToGiveUpControl = 0;

        while (timePassedToGiveUpControl < delay)
        {
            if (gestureInProgress || State != CameraControllingState.AutoFocusPlusManualControlling)
            {
                break;
            }

            timePassedToGiveUpControl += Time.deltaTime;
            yield return null;
        }

        // The loop can exit by finishing its count or through the break, so both conditions are
        // checked again before auto-focus resumes.
        if (!gestureInProgress && State == CameraControllingState.AutoFocusPlusManualControlling)
        {
            StartAutoFocusing(defaultAutoFocusSpeed);
        }
    }

    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        // In resume mode State stays AutoFocusPlusManualControlling while the player controls the
        // camera. This is what lets the end handlers and the coroutine pass their State checks
        // later.
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            if (resumeAutoFocusAfterInteraction)
            {
                gestureInProgress = true;
                ActivateManualControlling();
            }
            else
            {
                // After this switch State is ManualControlling, so the state checks in every
                // gesture handler fail from then on, and auto-focus does not resume from here.
                SetCameraControllingState(CameraControllingState.ManualControlling);
            }
        }
    }

    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        // Same logic as the pinch handler. A drag and a pinch both share gestureInProgress.
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            if (resumeAutoFocusAfterInteraction)
            {
                gestureInProgress = true;
                ActivateManualControlling();
            }
            else
            {
                SetCameraControllingState(CameraControllingState.ManualControlling);
            }
        }
    }

    /// <summary>
    /// Subscribed only in resume mode. Each gesture end starts its own coroutine.
    /// </summary>
    private void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            gestureInProgress = false;
            StartCoroutine(WaitAndStartAutoFocusing(freezeTime));
        }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        if (State == CameraControllingState.AutoFocusPlusManualControlling && !IsBlockedByPopups)
        {
            gestureInProgress = false;
            StartCoroutine(WaitAndStartAutoFocusing(freezeTime));
        }
    }
}
