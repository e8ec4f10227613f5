using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Set of the arsenal's occupied skill slots, plus the count of free ones.
/// </summary>
public class ArsenalData
{
    public ArsenalData() { }

    ///<summary>
    ///<para>Don't change to concrete type, Generic has undefined structure</para>
    ///</summary>
    public IEnumerable<SkillSlot> OccupiedSlots { get; set; }

    /// <summary>
    /// <para>- This count must come from ArmyInfo</para>
    /// </summary>
    public int FreeSlotsCount { get; set; }
}
