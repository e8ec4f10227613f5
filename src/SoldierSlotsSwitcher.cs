/// <summary>
/// Switcher that steps through the soldier slots of a line, to look at one soldier after another.
/// </summary>
public sealed class SoldierSlotsSwitcher : GameObjectsSwitcher<SoldierSlot>
{
}
