/// <summary>
/// Whether a mission may be started, and when not, the message that tells the player why.
/// </summary>
public sealed class InitMissionValidationResult
{
    public InitMissionValidationResult(bool isValid, string errorMessage)
    {
        IsValid = isValid;
        ErrorMessage = errorMessage;
    }

    public bool IsValid { get; private set; }

    /// <summary>
    /// The localized reason the mission can't be started; empty when it can.
    /// </summary>
    public string ErrorMessage { get; private set; }

    /// <summary>
    /// Gets a result that lets the mission start.
    /// </summary>
    public static InitMissionValidationResult Valid
    {
        get { return new InitMissionValidationResult(true, string.Empty); }
    }
}
