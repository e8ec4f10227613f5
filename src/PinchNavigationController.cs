/*
 * Maps pinch gestures to camera moves along the anchor graph. While this is enabled and the camera
 * is idle with gestures allowed, each pinch delta selects the outgoing edges whose weight has the
 * same sign as the delta. A single match is taken directly, and several are resolved by the camera
 * manager's most recent anchor. The UI is hidden before navigation, and the target's default
 * screen is restored on arrival by a one-shot CameraAnchored handler.
 */
using UnityEngine;

/// <summary>
/// Represents controller responsible for camera navigation based on pinch gesture.
/// </summary>
public sealed class PinchNavigationController : MonoBehaviour
{
    [SerializeField]
    private AnchorsConnectionGraph navigationGraph;

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    #region MonoBehaviour Methods

    private void OnDisable()
    {
        FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
    }

    private void OnEnable()
    {
        FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
    }

    #endregion

    private void StartNavigation(CameraAnchor targetAnchor)
    {
        // Subscribed before NavigateTo so the arrival is seen; the handler unsubscribes itself.
        CameraManager.CameraAnchored += CameraManager_CameraAnchored;
        HideUI(targetAnchor);
        CameraManager.NavigateTo(targetAnchor);
    }

    private CameraAnchor GetTargetAnchor(float delta)
    {
        var currentAnchor = CameraManager.CurrentAnchor;
        // An edge is kept only when weight times delta is positive, so a delta of -0.2 keeps
        // negative-weight edges. A zero delta or a zero-weight edge matches nothing.
        var directions = navigationGraph.GetDirections(currentAnchor, edge => edge.Weight * delta > 0);
        if (directions.Count > 0)
        {
            return directions.Count == 1 ? directions[0] : CameraManager.GetMostRecentAnchor(directions);
        }
        return null;
    }

    private void ShowUI(CameraAnchor anchor)
    {
        var screen = anchor.DefaultScreen;
        if (screen)
        {
            Singleton<MenuScreensController>.Instance.ShowScreen(screen.GetType());

            Singleton<TopPanelPresenter>.Instance.Show(ScriptableSingleton<FeatureConfiguration>.Instance.IsAnimatedUITransitions);
        }
    }

    private void HideUI(CameraAnchor targetAnchor)
    {
        Singleton<MenuScreensController>.Instance.HideCurrentScreen();
        // The top panel is hidden only when moving to the headquarters overview. Whether hiding
        // and showing it are animated follows the feature setting.
        var isNeedHideTopPanel = IsNeedHideTopPanel(targetAnchor);
        if (isNeedHideTopPanel)
        {
            Singleton<TopPanelPresenter>.Instance.Hide(ScriptableSingleton<FeatureConfiguration>.Instance.IsAnimatedUITransitions);
        }
    }

    private bool IsNeedHideTopPanel(CameraAnchor targetAnchor)
    {
        return targetAnchor.Id == MilitaryBaseCameraAnchorId.HeadquartersOverview;
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        CameraManager.CameraAnchored -= CameraManager_CameraAnchored;
        ShowUI(anchor);
    }

    private void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (CameraManager.IsGestureNavigationEnabled && !CameraManager.IsCameraInTransition)
        {
            var anchor = GetTargetAnchor(delta);
            if (anchor)
            {
                StartNavigation(anchor);
            }
        }
    }
}
