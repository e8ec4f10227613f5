/*
 * Keeps a trainer's animator in step with a soldier slot. A start trigger plays when a soldier is
 * placed, or is already present at Start. A stop trigger plays when the soldier is removed. Awake
 * hashes the trigger names, and Start takes the slot from the binder and subscribes to both
 * events. The start trigger is set through a coroutine two frames after it is requested.
 */
using System.Collections;
using UnityEngine;

public sealed class TrainerAnimationSynchronization : MonoBehaviour
{
    [Tooltip("Reference to the trainer's animator component.")]
    [SerializeField]
    private Animator trainerAnimator;
    [Tooltip("Name of the animator trigger, which triggers animation of soldier, which should play when slot is not currently selected.")]
    [SerializeField]
    private string startTrainerAnimationTriggerName = string.Empty;
    [Tooltip("Name of the animator trigger, which triggers animation of soldier, which should play when slot is not currently selected.")]
    [SerializeField]
    private string stopTrainerAnimationTriggerName = string.Empty;
    [Tooltip("Object responsible for binding of the room improvement part with the corresponding soldier slot view in scene.")]
    [SerializeField]
    private SoldierSlotRoomItemBinder slotBinder;

    private SoldierSlot slot;
    private int startTrainerAnimationHash;
    private int stopTrainerAnimationHash;
    
    private void Awake()
    {
        startTrainerAnimationHash = Animator.StringToHash(startTrainerAnimationTriggerName);
        stopTrainerAnimationHash = Animator.StringToHash(stopTrainerAnimationTriggerName);
    }

    private void Start()
    {
        slot = slotBinder.Slot;
        slot.SoldierPlaced += Slot_SoldierPlaced;
        slot.SoldierRemoved += Slot_SoldierRemoved;
        // Covers a soldier that was already placed before this component subscribed.
        if (slot && slot.IsEmpty == false)
        {
            PlayAnimation();
        }
    }
    
    private void PlayAnimation()
    {
        StartCoroutine(PlayTrainerAnimationWithDelay());
    }

    private void StopAnimation()
    {
        trainerAnimator.SetTrigger(stopTrainerAnimationHash);
    }

    /// <summary>
    /// Waits two frames before setting the start trigger.
    /// </summary>
    private IEnumerator PlayTrainerAnimationWithDelay()
    {
        yield return null;
        yield return null;
        trainerAnimator.SetTrigger(startTrainerAnimationHash);
    }

    private void Slot_SoldierPlaced()
    {
        PlayAnimation();
    }

    private void Slot_SoldierRemoved()
    {
        StopAnimation();
    }
}
