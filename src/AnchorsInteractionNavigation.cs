/*
 * Turns a selection on an interactive anchor object into a camera move. Each selection is checked
 * against the camera's transition and gesture state, the anchor's lock, and the graph of
 * neighbours of the current anchor. If it passes, the current screen and top panel are hidden and
 * the camera navigates there. A one-shot CameraAnchored subscription brings back the target's
 * default screen when the camera arrives.
 */
using UnityEngine;

/// <summary>
/// Represents a controller responsible for camera navigation beetween anchors.
/// </summary>
public sealed class AnchorsInteractionNavigation : MonoBehaviour
{
    [SerializeField]
    private AnchorInteractiveObject[] interactiveAnchors;

    [SerializeField]
    private AnchorsConnectionGraph navigationGraph;

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private MenuScreensController ScreensController
    {
        get { return Singleton<MenuScreensController>.Instance; }
    }

    private void Awake()
    {
        foreach (var anchor in interactiveAnchors)
        {
            // Subscriptions are made once in Awake and are not removed in this class, so every
            // listed anchor routes its selections to the same handler.
            anchor.AnchorSelected += InteractiveAnchor_AnchorSelected;
        }
    }

    private void ShowUI(CameraAnchor anchor)
    {
        var screen = anchor.DefaultScreen;
        if (screen)
        {
            ScreensController.ShowScreen(screen.GetType());

            Singleton<TopPanelPresenter>.Instance.Show(false);
        }
    }

    private void HideUI()
    {
        ScreensController.HideCurrentScreen();

        Singleton<TopPanelPresenter>.Instance.Hide(false);
    }

    private void StartNavigation(CameraAnchor anchor, Vector3 initialPoint)
    {
        // The anchor keeps its default initial rotation, but the position becomes the touched
        // point; the anchor then picks the nearest allowed pivot to that proposal.
        var rotation = anchor.NavigationInfo.InitialPivot.Rotation;
        var proposedPivot = new PivotInfo(initialPoint, rotation);
        var initialPivot = anchor.GetNearestAvailableInitialPivot(proposedPivot);
        anchor.SetupInitialPivot(initialPivot);

        // This is subscribed just before NavigateTo so the arrival is caught, and the handler
        // removes itself, so the UI is shown once per navigation.
        CameraManager.CameraAnchored += CameraManager_CameraAnchored;
        CameraManager.NavigateTo(anchor);
    }

    private bool IsNeighbourAnchor(CameraAnchor anchor)
    {
        var currentAnchor = CameraManager.CurrentAnchor;
        // Only anchors reachable by an outgoing edge from the current anchor count as neighbours;
        // a tap on any other anchor is ignored.
        var neighbours = navigationGraph.GetDirections(currentAnchor);
        return neighbours.Contains(anchor);
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        CameraManager.CameraAnchored -= CameraManager_CameraAnchored;
        ShowUI(anchor);
    }

    private void InteractiveAnchor_AnchorSelected(AnchorInteractiveObject.CameraAnchorSelectedEventArgs e)
    {
        // A selection is dropped while the camera is moving, while gesture navigation is off, or
        // when the target anchor is locked.
        var canGo = !CameraManager.IsCameraInTransition && CameraManager.IsGestureNavigationEnabled;
        var isAnchorLocked = CameraManager.IsAnchorLocked(e.Anchor.Id);
        if (canGo && !isAnchorLocked)
        {
            var anchor = e.Anchor;
            if (IsNeighbourAnchor(anchor))
            {
                HideUI();
                StartNavigation(anchor, e.InteractionPoint);
            }
        }
    }
}
