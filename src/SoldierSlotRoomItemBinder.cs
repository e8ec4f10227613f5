using UnityEngine;

/// <summary>
/// Binds a part of a room's improvement in the scene (a trainer, a bed) to the soldier slot that
/// it serves.
/// </summary>
public sealed class SoldierSlotRoomItemBinder : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The soldier slot the room item serves.")]
    private SoldierSlot slot;

    /// <summary>
    /// Gets the soldier slot the room item serves.
    /// </summary>
    public SoldierSlot Slot
    {
        get { return this.slot; }
    }
}
