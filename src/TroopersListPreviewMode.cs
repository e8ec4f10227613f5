/// <summary>
/// Why the list of troopers is shown.
/// </summary>
public enum TroopersListPreviewMode
{
    /// <summary>
    /// To look over the army.
    /// </summary>
    ShowOfForce,

    /// <summary>
    /// To pick a soldier for training.
    /// </summary>
    SelectForTraining
}
