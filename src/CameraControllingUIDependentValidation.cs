/*
 * Each frame, unless the camera is in transition, derives from the current menu screen and any
 * open popups whether the camera controller and gesture navigation may be active, and writes each
 * result to MilitaryBaseCameraManager only when it differs from the current value. Disabling this
 * component stops these updates.
 */
using UnityEngine;

public sealed class CameraControllingUIDependentValidation : MonoBehaviour
{
    private MenuScreen CurrentScreen
    {
        get { return Singleton<MenuScreensController>.Instance.CurrentScreen; }
    }

    private bool IsUIEnablesCameraControlling
    {
        get
        {
            var isAnyPopupEnabled = IsAtLeastOnePopupEnabled;
            // With no current screen the controller is off, while gestures in the next property
            // are allowed; any open popup turns both off.
            var isCameraControlledByScreen = (CurrentScreen != null) && CurrentScreen.IsCameraControllerEnabled;

            return !isAnyPopupEnabled && isCameraControlledByScreen;
        }
    }

    private bool IsUIEnablesGestureNavigation
    {
        get
        {
            var isAnyPopupEnabled = IsAtLeastOnePopupEnabled;
            var isGesturesAllowedByScreen = (CurrentScreen == null) || CurrentScreen.IsGestureNavigationEnabled;

            return !isAnyPopupEnabled && isGesturesAllowedByScreen;
        }
    }

    private bool IsAtLeastOnePopupEnabled
    {
        get
        {
            return PopupManager.IsActiveAtLeastOne ||
                   PersistentGenericSingleton<CommonPopupManager>.Instance.IsActiveAtLeastOne();
        }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private void Update()
    {
        if (!CameraManager.IsCameraInTransition)
        {
            SetEnabledCameraController(IsUIEnablesCameraControlling);
            SetEnabledGestureNavigation(IsUIEnablesGestureNavigation);
        }
    }

    private void SetEnabledCameraController(bool isEnabled)
    {
        // The manager's getter reports the current controller's actual state, so a controller
        // changed elsewhere is brought back in line on the next frame.
        var isCurrentlyEnabled = CameraManager.IsCameraControllerEnabled;

        if (isCurrentlyEnabled != isEnabled)
        {
            CameraManager.IsCameraControllerEnabled = isEnabled;
        }
    }

    private void SetEnabledGestureNavigation(bool isEnabled)
    {
        var isCurrentlyEnabled = CameraManager.IsGestureNavigationEnabled;

        if (isCurrentlyEnabled != isEnabled)
        {
            CameraManager.IsGestureNavigationEnabled = isEnabled;
        }
    }
}
