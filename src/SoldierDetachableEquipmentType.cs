/// <summary>
/// The kind of a piece of equipment that can come off a soldier.
/// </summary>
public enum SoldierDetachableEquipmentType
{
    None = 0,

    Cigar = 1
}
