/// <summary>
/// Holds one settable counter of attacks won.
/// </summary>
public class BossProgressData
{
    public BossProgressData() { }

    public int AttacksWonCounter { get; set; }
}
