/*
 * Central entry point for the base camera. Start subscribes to the navigation controller and
 * anchors at the location's configured anchor. NavigateTo either snaps instantly when there is no
 * current anchor yet or tweens; both routes end in the navigation controller's CameraAnchored
 * event, which resolves the anchor, records it in navigationHistory, makes its controller current,
 * plays its music, runs its SetupAfterAnchored and raises CameraAnchored. Awake disables every
 * controller, so only an anchor's SetupAfterAnchored turns one on. Shaking and a set of locked
 * anchor ids are also managed here.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Dranera.PocketTroopers;

public sealed class MilitaryBaseCameraManager : Singleton<MilitaryBaseCameraManager>
{
    [Tooltip("Value indicating whether the camera controlling is enabled at the moment.")]
    [SerializeField]
    private bool isCameraControllerEnabled = true;
    
    [Tooltip("Object, which is responsible for translating the camera between different camera anchors.")]
    [SerializeField]
    private CameraAnchorsNavigationController cameraNavigationController;

    [Tooltip("Object responsible camera shaking.")]
    [SerializeField]
    private PerPositionShaker shaker;

    [Tooltip("Array of all camera controllers managed by this object.")]
    [SerializeField]
    private CameraController[] cameraControllers;

    [Tooltip("Array of all anchors, where camera can be anchored")]
    [SerializeField]
    private CameraAnchor[] anchors;

    [Tooltip("Object, validating UI-dependent camera controlling availability.")]
    [SerializeField]
    private CameraControllingUIDependentValidation cameraControllingValidation;

    private CameraController currentCameraController;
    
    private List<MilitaryBaseCameraAnchorId> lockedAnchors;

    private MilitaryBaseLocation location;

    private NavigationHistory navigationHistory = new NavigationHistory();

    public event Action<CameraAnchor> CameraAnchored;

    public event Action<CameraAnchor> NavigationStarted;

    public bool IsCameraControllerEnabled
    {
        get
        {
            // The getter resyncs the field from the current controller; it is false while no
            // controller is current, for example during a tween, since StartNavigationTo clears
            // it.
            isCameraControllerEnabled = currentCameraController && currentCameraController.IsEnabled;
            return isCameraControllerEnabled;
        }

        set
        {
            isCameraControllerEnabled = value;

            if (currentCameraController)
            {
                currentCameraController.IsEnabled = value;
            }
        }
    }

    public bool IsGestureNavigationEnabled { get; set; }

    public bool IsCameraInTransition
    {
        // Also true while another component has set IsCameraInTransitionByAnotherController, which
        // then blocks NavigateTo, SetAnchor snapping and the UI validation just as a tween does.
        get { return cameraNavigationController.IsInTransition || IsCameraInTransitionByAnotherController; }
    }

    public bool IsCameraInTransitionByAnotherController { get; set; }

    public bool IsCameraShaking
    {
        get { return shaker.IsShaking; }
    }

    public Camera Camera
    {
        get { return cameraNavigationController.Camera; }
    }

    public PivotInfo CurrentCameraPivot
    {
        get { return cameraNavigationController.CurrentPivot; }
    }

    public CameraAnchor CurrentAnchor
    {
        get { return navigationHistory.CurrentAnchor; }
    }

    public CameraAnchor PreviousAnchor
    {
        get { return navigationHistory.PreviousAnchor; }
    }

    protected override void Awake()
    {
        base.Awake();

        foreach (var controller in cameraControllers)
        {
            controller.IsEnabled = false;
        }
    }

    private void Start()
    {
        Initialize();
        SetupInitialState();
    }

    private void Update()
    {
        // Each frame while shaking, the shaker gets the current pivot position, which during a
        // transition is the interpolated pivot rather than the transform's.
        if (IsCameraShaking)
        {
            var referencePoint = GetShakeReferencePoint();
            shaker.SetShakeReferencePoint(referencePoint);
        }
    }

    public CameraAnchor GetAnchor(MilitaryBaseCameraAnchorId anchorId)
    {
        // Linear search returning the first anchor with that id; an unknown id throws
        // ArgumentException instead of returning null.
        foreach (var anchor in anchors)
        {
            if (anchor.Id == anchorId)
            {
                return anchor;
            }
        }

        throw new ArgumentException(string.Format("There is no anchor with ID {0}.", anchorId));
    }

    public void NavigateTo(CameraAnchor targetAnchor)
    {
        // Requests during a transition are dropped; NavigationStarted is raised only for accepted
        // requests, including the instant first anchoring.
        if (IsCameraInTransition)
        {
            return;
        }

        OnNavigationStarted(targetAnchor);

        if (CurrentAnchor)
        {
            StartNavigationTo(targetAnchor);
        }
        else
        {
            SetAnchor(targetAnchor);
        }
    }

    public void NavigateTo(MilitaryBaseCameraAnchorId anchorId)
    {
        var anchor = GetAnchor(anchorId);
        NavigateTo(anchor);
    }

    public void SetAnchor(CameraAnchor anchor, bool isUpdatePivot = true)
    {
        // With isUpdatePivot the camera is snapped and the anchoring finishes through the
        // CameraAnchored callback; during a transition the call does nothing. Without it only
        // history, controller and music change: no move, no SetupAfterAnchored and no
        // CameraAnchored event.
        if (isUpdatePivot)
        {
            if (!IsCameraInTransition)
            {
                cameraNavigationController.AnchorCamera(anchor.Id, anchor.NavigationInfo);
            }
        }
        else
        {
            AssociateCameraWithAnchor(anchor);
        }
    }
    
    public bool IsAnchorLocked(MilitaryBaseCameraAnchorId anchorId)
    {
        return lockedAnchors != null && lockedAnchors.Contains(anchorId);
    }
    
    public void LockAnchor(MilitaryBaseCameraAnchorId anchorId)
    {
        if (lockedAnchors == null)
        {
            // Created on the first lock with capacity for every anchor; an id is stored once, so
            // locking it twice and unlocking it once leaves it unlocked.
            lockedAnchors = new List<MilitaryBaseCameraAnchorId>(anchors.Length);
        }

        if (!lockedAnchors.Contains(anchorId))
        {
            lockedAnchors.Add(anchorId);
        }
    }
    
    public void UnlockAnchor(MilitaryBaseCameraAnchorId anchorId)
    {
        if (lockedAnchors != null && lockedAnchors.Contains(anchorId))
        {
            lockedAnchors.Remove(anchorId);
        }
    }

    public void ShakeCamera(float duration, float strength = 1.0f)
    {
        shaker.StartShake(duration, strength);
    }

    public void StopCameraShake()
    {
        shaker.StopShake();
    }
    
    public void SetEnabledAutomaticControllerValidation(bool isEnabled)
    {
        cameraControllingValidation.enabled = isEnabled;
    }

    public CameraAnchor GetMostRecentAnchor(IList<CameraAnchor> anchors)
    {
        // Uses the passed list, not the anchors field of the same name.
        return navigationHistory.GetLastUsedAnchor(anchors);
    }

    private void Initialize()
    {
        // Must precede SetupInitialState, because the initial SetAnchor completes only through
        // this handler. The cast throws if the current location is not a MilitaryBaseLocation.
        cameraNavigationController.CameraAnchored += CameraNavigationController_CameraAnchored;
        location = (MilitaryBaseLocation) GameContext.Game.CurrentLocation;
    }

    private void SetupInitialState()
    {
        var initialAnchor = GetInitialAnchor();

        SetAnchor(initialAnchor);
        TryShowInitialScreen(initialAnchor);
    }

    private CameraAnchor GetInitialAnchor()
    {
        var anchorId = location.Settings.MilitaryBaseCameraAnchorId;
        var anchor = GetAnchor(anchorId);
        
        return anchor;
    }

    private Type GetInitialScreenType(MilitaryBaseLocationSettings locationSettings, CameraAnchor anchor)
    {
        if (locationSettings.InitialMenuScreenType != null)
        {
            return locationSettings.InitialMenuScreenType;
        }
        
        // Null if the anchor has no DefaultScreen and the settings name no type, so the
        // caller skips showing a screen.
        return anchor.DefaultScreen != null ? anchor.DefaultScreen.GetType() : null;
    }

    private void TryShowInitialScreen(CameraAnchor anchor)
    {
        var screenToShow = GetInitialScreenType(location.Settings, anchor);

        if (screenToShow != null)
        {
            Singleton<MenuScreensController>.Instance.ShowScreen(screenToShow);
        }
    }

    private Vector3 GetShakeReferencePoint()
    {
        return CurrentCameraPivot.Position;
    }

    private void AssociateCameraWithAnchor(CameraAnchor anchor)
    {
        RememberNavigationTransition(anchor);
        currentCameraController = anchor.CameraController;

        Singleton<MilitaryBaseSoundController>.Instance.PlayMusicClip(anchor.Id);
    }

    private void RememberNavigationTransition(CameraAnchor anchor)
    {
        if (CurrentAnchor == null)
        {
            // The very first anchoring is recorded as a transition from the anchor to itself,
            // since there is no earlier anchor.
            navigationHistory.RememberTransition(anchor, anchor);
        }
        else
        {
            navigationHistory.RememberTransition(CurrentAnchor, anchor);
        }
    }

    private void SetupCurrentAnchor(MilitaryBaseCameraAnchorId anchorId)
    {
        var anchor = GetAnchor(anchorId);
        AssociateCameraWithAnchor(anchor);

        // CurrentAnchor is read from the history updated just above, so it is the newly associated
        // anchor.
        CurrentAnchor.SetupAfterAnchored();
        OnCameraAnchored(CurrentAnchor);
    }

    private void StartNavigationTo(CameraAnchor targetAnchor)
    {
        // The old controller is disabled and dropped before the tween; the new one becomes current
        // only when the anchoring callback arrives.
        if (currentCameraController)
        {
            currentCameraController.IsEnabled = false;
            currentCameraController = null;
        }

        cameraNavigationController.NavigateTo(targetAnchor.Id, targetAnchor.NavigationInfo);
    }

    private void CameraNavigationController_CameraAnchored(MilitaryBaseCameraAnchorId anchorId)
    {
        SetupCurrentAnchor(anchorId);
    }

    private void OnCameraAnchored(CameraAnchor anchor)
    {
        var handler = CameraAnchored;

        if (handler != null)
        {
            handler(anchor);
        }
    }

    private void OnNavigationStarted(CameraAnchor anchor)
    {
        var handler = NavigationStarted;

        if (handler != null)
        {
            handler(anchor);
        }
    }
}
