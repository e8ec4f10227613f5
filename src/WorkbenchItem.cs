using Dranera.PocketTroopers.Common;

/// <summary>
/// Chests of one quality waiting on the workbench to be opened.
/// </summary>
public sealed class WorkbenchItem
{
    public WorkbenchItem(Chest chest, int count)
    {
        Chest = chest;
        Count = count;
    }

    public Chest Chest { get; private set; }

    public int Count { get; private set; }
}
