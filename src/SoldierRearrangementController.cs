/*
 * Lets the player drag one soldier along the row of slots to reorder the squad. On DragStarted it
 * snapshots the soldiers and pivots of occupied slots and the pivots' x range. It then lifts the
 * dragged soldier, switched to the Eis weapon, and locks the camera. Each Update moves the soldier
 * toward the pointer and swaps it toward the nearest pivot, updating slots, lists and squad
 * indices. Lifting a finger, a pinch or a second touch ends the drag and unlocks the camera.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoldierRearrangementController : MonoBehaviour
{
    /// <summary>
    /// Subtracted from the start z, so the dragged soldier sits 0.25 units off its row while
    /// moving.
    /// </summary>
    private const float TROOPER_DRAG_Z_OFFSET = 0.25f;
    /// <summary>
    /// The fraction of the remaining gap covered per frame while dragging; RepositionSoldiers also
    /// uses it as the distance in units beyond which a returning soldier jumps.
    /// </summary>
    private const float LERP_FACTOR = 0.5f;
    private const string MOVE_TO_TWEEN = "MoveTo";
    private const string ROTATE_TO_TWEEN = "RotateTo";
    private const float MOVE_SOLDIER_DURATION = 0.2f;
    [SerializeField]
    private List<SoldierDragDropHandler> soldierHandlers = new List<SoldierDragDropHandler>();
    private Army army;
    private List<AnimatedSoldier> soldiers = new List<AnimatedSoldier>();
    private List<Transform> soldiersPositions = new List<Transform>();
    /// <summary>
    /// Captured at drag start; it fixes the dragged soldier's y and base z for the whole drag.
    /// </summary>
    private Vector3 initialSoldierPosition;
    private AnimatedSoldier activeSoldier;
    private Transform activeSoldierTransform;
    /// <summary>
    /// The weapon held before the drag, restored when the drag ends.
    /// </summary>
    private WeaponName activeSoldierWeapon;
    /// <summary>
    /// The smallest and largest pivot x among occupied slots, which bound the dragged soldier's x.
    /// </summary>
    private float leftDragLimit;
    private float rightDragLimit;

    private static MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Start()
    {
        army = GameContext.Game.Player.Army;
        foreach (SoldierDragDropHandler handler in soldierHandlers)
        {
            handler.DragStarted += SoldierHandler_DragStarted;
        }
    }

    private void Update()
    {
        if (activeSoldier == null)
        {
            return;
        }
        StartDragActiveSoldier();
        // Swaps change the active soldier's index, so it is looked up again every frame.
        int srcIndex = soldiers.IndexOf(activeSoldier);
        int dstIndex = GetClosestPositionIndex(activeSoldier.transform.position.x);
        RearrangeSoldiersArray(srcIndex, dstIndex);
        // A second touch ends the drag at once, after this frame's move and swaps.
        if (FingerGestures.Touches.Count > 1)
        {
            EndDragActiveSoldier();
        }
    }

    /// <summary>
    /// Moves the soldier at srcIndex to dstIndex by adjacent swaps. Example: src 0 and dst 2 swap
    /// (1,0), then (2,1); the soldier ends at 2, and the former 1 and 2 shift to 0 and 1.
    /// </summary>
    private void RearrangeSoldiersArray(int srcIndex, int dstIndex)
    {
        if (srcIndex != dstIndex)
        {
            if (srcIndex < dstIndex)
            {
                for (int i = srcIndex; i < dstIndex; i++)
                {
                    SwapSoldiers(i + 1, i);
                }
            }
            if (srcIndex > dstIndex)
            {
                for (int i = srcIndex; i > dstIndex; i--)
                {
                    SwapSoldiers(i - 1, i);
                }
            }
        }
    }

    private void StartDragActiveSoldier(AnimatedSoldier soldier)
    {
        activeSoldier = soldier;
        activeSoldierTransform = soldier.transform;
        initialSoldierPosition = activeSoldierTransform.position;
        activeSoldierWeapon = soldier.CurrentWeapon;
        // A soldier already holding Eis levitates at once; otherwise levitation waits for
        // ChangeWeaponEnded after the weapon switch.
        if (soldier.CurrentWeapon == WeaponName.Eis)
        {
            soldier.LevitateStart();
        }
        else
        {
            soldier.ChangeWeaponEnded += AnimatedSoldier_ChangeWeaponEnded;
            soldier.ChangeWeapon(WeaponName.Eis);
        }
        // These listeners end the drag and are removed again in EndDragActiveSoldier.
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        LockCamera();
    }

    private void StartDragActiveSoldier()
    {
        Vector3 mousePoint = Input.mousePosition;
        // The screen point's depth is the z distance from the camera to the soldier's start plane,
        // so ScreenToWorldPoint projects the pointer onto that plane.
        mousePoint.z = initialSoldierPosition.z - Camera.main.transform.position.z;
        mousePoint = Camera.main.ScreenToWorldPoint(mousePoint);
        mousePoint.y = initialSoldierPosition.y;
        mousePoint.z = initialSoldierPosition.z - TROOPER_DRAG_Z_OFFSET;
        // Example: with pivots at x 1 and 5, a pointer at x 7 is held to 5, so the soldier cannot
        // leave the row.
        mousePoint.x = Mathf.Clamp(mousePoint.x, leftDragLimit, rightDragLimit);
        // Covers half the gap each frame: a soldier 2 units behind the target is 1 unit behind
        // after one frame and 0.5 after the next.
        activeSoldierTransform.position = Vector3.Lerp(activeSoldierTransform.position, mousePoint, LERP_FACTOR);
    }

    private void EndDragActiveSoldier()
    {
        EnableGestureNavigation();
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        // Finger-up, pinch and a second touch can all end the drag; the null check restores the
        // weapon only once.
        if (activeSoldier != null)
        {
            activeSoldier.ChangeWeapon(activeSoldierWeapon);
            activeSoldier.EndLevitate();
            // activeSoldier is cleared before RepositionSoldiers, so the dragged soldier is
            // tweened back to its new pivot as well.
            activeSoldier = null;
        }
        UnlockCamera();
        army.SynchronizeSoldiersIndices();
        RepositionSoldiers();
    }

    private void InitializeSoldiersAndPositions()
    {
        soldiers.Clear();
        soldiersPositions.Clear();
        // Starting at opposite extremes lets the first occupied pivot set both limits.
        leftDragLimit = float.MaxValue;
        rightDragLimit = float.MinValue;
        foreach (SoldierDragDropHandler handler in soldierHandlers)
        {
            if (handler.HasSoldier)
            {
                soldiers.Add(handler.Soldier);
                soldiersPositions.Add(handler.Pivot);
                float xPosition = handler.Pivot.position.x;
                if (xPosition < leftDragLimit)
                {
                    leftDragLimit = xPosition;
                }
                if (xPosition > rightDragLimit)
                {
                    rightDragLimit = xPosition;
                }
            }
        }
    }

    private void RepositionSoldiers()
    {
        for (int i = 0; i < soldiers.Count; i++)
        {
            // During a drag the active soldier is skipped, so only displaced soldiers tween back.
            if (!soldiers[i].Equals(activeSoldier))
            {
                MoveTo(soldiers[i].gameObject, soldiersPositions[i], MOVE_SOLDIER_DURATION);
                // Measured from the soldier's current position to its pivot; a soldier more than
                // 0.5 units away also jumps.
                if (Vector3.Distance(soldiers[i].transform.position, soldiersPositions[i].position) > LERP_FACTOR)
                {
                    soldiers[i].Jump();
                }
            }
        }
    }

    /// <summary>
    /// Swaps adjacent entries in three places: the slots' soldier data and models are exchanged
    /// crosswise, the soldiers list is swapped, and the ready fighters at the same indices trade
    /// FightingSquadIndex. Then every non-dragged soldier is sent to its pivot.
    /// </summary>
    private void SwapSoldiers(int fromIndex, int toIndex)
    {
        SoldierSlot slot1 = soldiersPositions[fromIndex].GetComponentInParent<SoldierSlot>();
        SoldierSlot slot2 = soldiersPositions[toIndex].GetComponentInParent<SoldierSlot>();
        ISoldier swapSoldier = slot1.Soldier;
        slot1.AssignSoldier(slot2.Soldier, soldiers[toIndex].gameObject);
        slot2.AssignSoldier(swapSoldier, soldiers[fromIndex].gameObject);
        AnimatedSoldier soldier = soldiers[fromIndex];
        soldiers[fromIndex] = soldiers[toIndex];
        soldiers[toIndex] = soldier;
        List<Soldier> readyFighters = army.ReadyFighters;
        int index = readyFighters[fromIndex].FightingSquadIndex;
        readyFighters[fromIndex].FightingSquadIndex = readyFighters[toIndex].FightingSquadIndex;
        readyFighters[toIndex].FightingSquadIndex = index;
        RepositionSoldiers();
    }

    /// <summary>
    /// Runs named tweens that move the target to the pivot's world position and turn its local
    /// rotation back to zero over the given time, with sine in-out easing.
    /// </summary>
    private void MoveTo(GameObject target, Transform position, float time)
    {
        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("name", MOVE_TO_TWEEN);
        moveArgs.Add("position", position.position);
        moveArgs.Add("time", time);
        moveArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        Hashtable rotateArgs = new Hashtable();
        rotateArgs.Add("name", ROTATE_TO_TWEEN);
        rotateArgs.Add("rotation", Vector3.zero);
        rotateArgs.Add("islocal", true);
        rotateArgs.Add("time", time);
        rotateArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        iTween.MoveTo(target, moveArgs);
        iTween.RotateTo(target, rotateArgs);
    }

    private int GetClosestPositionIndex(float xPosition)
    {
        // Ties keep the lower index because only a strictly smaller distance replaces it; an empty
        // list yields 0.
        float minimalDistance = float.MaxValue;
        int closestIndex = 0;
        for (int i = 0; i < soldiersPositions.Count; i++)
        {
            float distance = Mathf.Abs(xPosition - soldiersPositions[i].position.x);
            if (minimalDistance > distance)
            {
                minimalDistance = distance;
                closestIndex = i;
            }
        }
        return closestIndex;
    }

    /// <summary>
    /// Turns off automatic controller validation, anchor interaction, the camera controller and
    /// gesture navigation, so dragging does not move the camera.
    /// </summary>
    private void LockCamera()
    {
        CameraManager.SetEnabledAutomaticControllerValidation(false);
        CameraManager.CurrentAnchor.IsCameraInteractive = false;
        CameraManager.IsCameraControllerEnabled = false;
        CameraManager.IsGestureNavigationEnabled = false;
    }

    private void UnlockCamera()
    {
        CameraManager.SetEnabledAutomaticControllerValidation(true);
        CameraManager.CurrentAnchor.IsCameraInteractive = true;
        CameraManager.IsCameraControllerEnabled = true;
        EnableGestureNavigation();
    }

    /// <summary>
    /// Turns gesture navigation back on one frame later, not immediately, through a two-step action
    /// sequence.
    /// </summary>
    private void EnableGestureNavigation()
    {
        ExecutingAction[] actions = new ExecutingAction[]
        {
            new WaitFramesAction(this, 1),
            new FunctionalityAction(() => CameraManager.IsGestureNavigationEnabled = true)
        };
        LinearMultyAction.ExecuteSequence(actions);
    }

    private void SoldierHandler_DragStarted(AnimatedSoldier soldier)
    {
        // Only one drag runs at a time; further DragStarted events are ignored until it ends.
        if (activeSoldier != null)
        {
            return;
        }
        InitializeSoldiersAndPositions();
        // With fewer than two soldiers there is nothing to reorder, so no drag starts.
        if (soldiers.Count > 1)
        {
            StartDragActiveSoldier(soldier);
        }
    }

    private void AnimatedSoldier_ChangeWeaponEnded(AnimatedSoldier soldier)
    {
        // Unsubscribes and starts levitating once the switch to Eis completes, if a drag is still
        // active.
        if (activeSoldier != null)
        {
            activeSoldier.ChangeWeaponEnded -= AnimatedSoldier_ChangeWeaponEnded;
            activeSoldier.LevitateStart();
        }
    }

    private void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        EndDragActiveSoldier();
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        EndDragActiveSoldier();
    }
}
