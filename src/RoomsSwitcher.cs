/*
 * Moves the camera between rooms on vertical swipes. A swipe counts only if it does not start on
 * UI, the current anchor is a vertex of the graph, and the camera is idle with gestures enabled.
 * Down follows the first outgoing edge and any other vertical direction the first incoming edge,
 * skipping locked anchors. The camera is then sent there from the pivot nearest the current one.
 */
using Dranera.Unity;
using UnityEngine;

/// <summary>
/// Represents controller responsible for switching rooms.
/// </summary>
public sealed class RoomsSwitcher : MonoBehaviour
{
    [SerializeField]
    private AnchorsConnectionGraph navigationalGraph;

    private SingleFingerGestures fingerGestures;
    
    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private InteractiveObjectRaycaster Raycaster
    {
        get { return LazyPersistentSingleton<InteractiveObjectRaycaster>.Instance; }
    }

    #region Monobehaviour methods

    private void Awake()
    {
        // Fetched in Awake because OnEnable subscribes to it and runs after Awake.
        fingerGestures = LazyPersistentSingleton<SingleFingerGestures>.Instance;
    }

    private void OnDisable()
    {
        fingerGestures.Swiped -= Instance_Swiped;
    }

    private void OnEnable()
    {
        fingerGestures.Swiped += Instance_Swiped;
    }

    #endregion

    private bool CanSwitchRoom(CameraAnchor currentCameraAnchor, MajorSwipeDirection direction)
    {
        if (direction.IsVertical())
        {
            var anchors = navigationalGraph.GetVertices();
            var isRoom = anchors.Contains(currentCameraAnchor);
            var cameraNotMove = !MilitaryBaseCameraManager.IsCameraInTransition && MilitaryBaseCameraManager.IsGestureNavigationEnabled;

            return cameraNotMove && isRoom;
        }

        return false;
    }

    private CameraAnchor GetAnchorToSwitchTo(CameraAnchor currentAnchor, MajorSwipeDirection direction)
    {
        // Only the first neighbour in the returned list is ever considered.
        var anchors = direction == MajorSwipeDirection.Down
                    ? navigationalGraph.GetDirections(currentAnchor)
                    : navigationalGraph.GetRoots(currentAnchor);

        if (anchors.Count != 0)
        {
            var nextAnchor = anchors[0];
            var isAnchorLocked = MilitaryBaseCameraManager.IsAnchorLocked(nextAnchor.Id);

            // Locked anchors are passed over recursively. With A, then B locked, then C, a down
            // swipe from A lands on C. If no unlocked anchor is found before a dead end, the
            // result is null.
            return isAnchorLocked ? GetAnchorToSwitchTo(nextAnchor, direction) : nextAnchor;
        }

        return null;
    }

    private void SwitchRoom(CameraAnchor roomAnchor)
    {
        // The current camera pivot is used as the proposal, so the new room starts at its allowed
        // pivot closest to where the camera is now.
        var nearestPivot = roomAnchor.GetNearestAvailableInitialPivot(MilitaryBaseCameraManager.CurrentCameraPivot);
        roomAnchor.SetupInitialPivot(nearestPivot);
        MilitaryBaseCameraManager.NavigateTo(roomAnchor);
    }

    /// <summary>
    /// Tries to swich room after finger swipe if possible.
    /// </summary>
    private void Instance_Swiped(SwipeEventArgs e)
    {
        var currentCameraAnchor = MilitaryBaseCameraManager.CurrentAnchor;
        var isSwipeOnUI = Raycaster.IsInteractWithUI(e.StartPosition);
        if (CanSwitchRoom(currentCameraAnchor, e.MajorSwipeDirection) && !isSwipeOnUI)
        {
            var nextAnchor = GetAnchorToSwitchTo(currentCameraAnchor, e.MajorSwipeDirection);
            if (nextAnchor)
            {
                SwitchRoom(nextAnchor);
            }
        }
    }
}
