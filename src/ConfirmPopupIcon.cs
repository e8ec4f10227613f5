/// <summary>
/// Icon choices for a confirmation popup, numbered from Alert at zero.
/// </summary>
public enum ConfirmPopupIcon
{
    Alert = 0,
    Gold,
    Cash,
    SkillPoints,
    Info
}
