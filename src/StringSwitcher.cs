/// <summary>
/// Switcher that steps through identifiers, for example the ids of the opponents of a briefing.
/// </summary>
public sealed class StringSwitcher : GameObjectsSwitcher<string>
{
}
