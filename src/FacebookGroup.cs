/// <summary>
/// Known social groups by identifier; the only member is 1, so zero is undefined.
/// </summary>
public enum FacebookGroup
{
    OfficialPocketTroopsGroup = 1
}
