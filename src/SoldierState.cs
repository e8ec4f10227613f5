/// <summary>
/// What a soldier of the player's army is doing: free (ready to join the squad), fighting in the
/// squad, training or healing.
/// </summary>
public enum SoldierState
{
    None,
    NotBusy,
    Ready = NotBusy,
    Fighter,
    InSquad = Fighter,
    Training,
    Healing
}
