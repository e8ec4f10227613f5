/// <summary>
/// The state of a skill slot. Closed is Locked (the soldier's level does not open the slot yet);
/// Ready and Work are Unlocked (the slot is open, empty or holding a working skill).
/// </summary>
public enum SlotState
{
    Locked = 0,
    Closed = Locked,
    Unlocked = 1,
    Ready = Unlocked,
    Work = Unlocked
}
