/*
 * Plays randomly chosen pairs of trainer and soldier animations at random intervals while the
 * bound slot holds a soldier. When the soldier leaves, it sets a stop trigger on the trainer.
 * Awake turns the serialized trigger names into animator hashes. Start takes the slot from the
 * binder and subscribes to its removal event. Update checks each frame whether the current delay
 * has run out.
 */
using UnityEngine;

public sealed class RandomTrainerAnimationSynchronization : MonoBehaviour
{
    [Tooltip("Reference to the trainer's animator component.")]
    [SerializeField]
    private Animator trainerAnimator;
    [Tooltip("Object responsible for binding of the room improvement part with the corresponding soldier slot view in scene.")]
    [SerializeField]
    private SoldierSlotRoomItemBinder slotBinder;
    [Tooltip("Name of the animator trigger, which triggers animation of soldier, which should play when slot is not currently selected.")]
    [SerializeField]
    private string stopTrainerAnimationTriggerName = string.Empty;
    [Tooltip("Array of animations variations.")]
    [SerializeField]
    private string[] trainerAnimationsNames;
    [Tooltip("Array of animations variations.")]
    [SerializeField]
    private string[] soldierAnimationsNames;
    [Tooltip("The minimal delay before the next animation starts.")]
    [SerializeField]
    private float minAnimToggleDelay = 2f;
    [Tooltip("The maximal delay before the next animation starts.")]
    [SerializeField]
    private float maxAnimToggleDelay = 4f;

    private SoldierSlot slot;
    private int stopTrainerAnimationHash;
    private int[] trainerAnimationsHashes;
    private int[] soldierAnimationsHashes;
    /// <summary>
    /// Both timing fields start at zero, so the first pair plays on the first Update with an
    /// occupied slot once Time.time is above zero.
    /// </summary>
    private float lastToggleTime;
    private float nextToggleDelay;

    private void Awake()
    {
        trainerAnimationsHashes = new int[trainerAnimationsNames.Length];
        soldierAnimationsHashes = new int[soldierAnimationsNames.Length];
        stopTrainerAnimationHash = Animator.StringToHash(stopTrainerAnimationTriggerName);
        for (int i = 0; i < trainerAnimationsHashes.Length; i++)
        {
            trainerAnimationsHashes[i] = Animator.StringToHash(trainerAnimationsNames[i]);
        }
        for (int i = 0; i < soldierAnimationsHashes.Length; i++)
        {
            soldierAnimationsHashes[i] = Animator.StringToHash(soldierAnimationsNames[i]);
        }
    }

    private void Start()
    {
        slot = slotBinder.Slot;
        slot.SoldierRemoved += Slot_SoldierRemoved;
    }

    private void Update()
    {
        // An empty slot skips the timer entirely, so no animation plays and the timer does not
        // advance until a soldier is present.
        if (slot.IsEmpty)
        {
            return;
        }
        // Example: with delays 2 to 4, if 3.1 is drawn at time 10, the next random pair plays once
        // Time.time passes 13.1.
        if (Time.time - lastToggleTime > nextToggleDelay)
        {
            nextToggleDelay = Random.Range(minAnimToggleDelay, maxAnimToggleDelay);
            lastToggleTime = Time.time;
            PlayRandomAnimation();
        }
    }

    private void PlayRandomAnimation()
    {
        // The integer Random.Range excludes its upper bound, so the index lies between 0 and
        // Length - 1 and selects the same slot in both hash arrays.
        int index = Random.Range(0, trainerAnimationsHashes.Length);
        trainerAnimator.SetTrigger(trainerAnimationsHashes[index]);
        slot.PlaySoldierAnimation(soldierAnimationsHashes[index]);
    }

    private void StopAnimation()
    {
        trainerAnimator.SetTrigger(stopTrainerAnimationHash);
    }

    /// <summary>
    /// Only the trainer receives the stop trigger.
    /// </summary>
    private void Slot_SoldierRemoved()
    {
        StopAnimation();
    }
}
