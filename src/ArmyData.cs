using System.Collections.Generic;

/// <summary>
/// Server payload for an army; property names must match the server fields.
/// </summary>
public sealed class ArmyData
{
    public ArmyData() { }

    ///<summary>
    ///<para>- Don't change to ArmyIdentity. Class SoldierData uses Id instead it.</para>
    ///</summary>
    public SoldierData[] Soldiers { get; set; }

    /// <summary>
    /// <para>- Don't change on ArsenalIdentity, we need to recieve additional private data.</para>
    /// </summary>
    public ArsenalData ArsenalData { get; set; }

    /// <summary>
    /// <para>- Don't integrate this value to ArsenalData</para>
    /// </summary>
    public bool IsArsenalExtraSlotsUnlocked { get; set; }

	/// <summary>
	/// <para>- Don't integrate this value to ArsenalData</para>
	/// </summary>
	public IEnumerable<TemporaryItem<Skill>> SkillTemporaryItems { get; set; }

	/// <summary>
	/// <para>- Don't integrate this value to ArsenalData</para>
	/// </summary>
	public int FreeTrainingResetsCount { get; set; }
}
