using Dranera.PocketTroopers.Common;

/// <summary>
/// A recruit offered on the recruitment field, as the server generated it: its place on the field,
/// the profile it starts with, and whether it is a veteran (a recruit with experience).
/// </summary>
public sealed class Rookie
{
    public Rookie()
    {
    }

    /// <summary>
    /// Gets or sets the place of the recruit on the field.
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// Gets or sets the profile the soldier starts with.
    /// </summary>
    public SoldierProfile InitialProfile { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the recruit is a veteran.
    /// </summary>
    public bool IsVeteran { get; set; }
}
