/// <summary>
/// Item categories for the inventory. None is the first member, so it is also the enum's default
/// value.
/// </summary>
public enum InventoryCategory
{
    None,
    Chest,
    Equipment,
    Firepower,
    Armor,
    Stuff,
    Trophy,
    Junk,
    Material,
    Ingredient,
    WeaponSkin,
    Currency,
    Coin,
    VisualSet,
    Ability,
    Key,
    SoldierTraining,
    OtherResource,
}
