/// <summary>
/// The places on the battle map where an opponent can be picked; each one maps to the battle
/// location of the same name.
/// </summary>
public enum OpponentSelectionLocation
{
    NewYork,
    Paris,
    London,
    Mexico,
    Tokyo,
    MultiwaveDesert,
    MultiwaveHelicarrier,
    MultiwaveJungle,
    MultiwaveHelicarrierChristmas
}
