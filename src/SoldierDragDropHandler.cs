/*
 * Turns a hold gesture on a soldier slot into a DragStarted event that carries the slot's
 * AnimatedSoldier. It works alongside a SoldierSlot and a HoldInteractiveObject on the same
 * object. The event fires only when the military base camera allows gesture navigation, is not in
 * transition, and a soldier model sits under the slot's pivot. It also exposes the slot's pivot,
 * occupancy and current model.
 */
using System;
using UnityEngine;

/// <summary> Gets touch input using HoldInteractiveObject and returns soldier drag start event. </summary>
[RequireComponent(typeof(SoldierSlot))]
[RequireComponent(typeof(HoldInteractiveObject))]
public class SoldierDragDropHandler : MonoBehaviour
{
    private HoldInteractiveObject holdRecognizer;
    private SoldierSlot soldierSlot;

    public event System.Action<AnimatedSoldier> DragStarted;

    public bool HasSoldier
    {
        get
        {
            return !soldierSlot.IsEmpty;
        }
    }

    public Transform Pivot
    {
        get
        {
            return soldierSlot.SoldierPivot;
        }
    }

    public AnimatedSoldier Soldier
    {
        get
        {
            return GetSoldier();
        }
    }

    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    private void Awake()
    {
        holdRecognizer = GetComponent<HoldInteractiveObject>();
        soldierSlot = GetComponent<SoldierSlot>();
        // Subscribed only after both components are fetched, because the handler reads the camera
        // state and the slot's pivot.
        holdRecognizer.HoldStarted += HoldRecognizer_HoldStarted;
    }

    private AnimatedSoldier GetSoldier()
    {
        // Searches the pivot and its children, returning null when no AnimatedSoldier is attached.
        return Pivot.GetComponentInChildren<AnimatedSoldier>();
    }

    private void HoldRecognizer_HoldStarted()
    {
        if (MilitaryBaseCameraManager.IsGestureNavigationEnabled && !MilitaryBaseCameraManager.IsCameraInTransition)
        {
            AnimatedSoldier target = GetSoldier();
            if (target != null)
            {
                OnDragStarted(target);
            }
        }
    }

    private void OnDragStarted(AnimatedSoldier target)
    {
        // The delegate is copied to a local before the null check, so a listener removed in
        // between cannot cause a call on null.
        Action<AnimatedSoldier> dragStarted = DragStarted;
        if (dragStarted != null)
        {
            dragStarted(target);
        }
    }
}
