/*
 * Settable record of a failed authorization: the reason, a message, and the army names on the
 * device and on the social account.
 */
using Dranera.PocketTroopers.Common;

public class AuthorizationResponseErrorEventArgs
{
    public AuthorizationResponseErrorEventArgs()
    {
        // Starts empty rather than null; SocialAccountArmyName gets no default and stays null
        // until set.
        DeviceArmyName = string.Empty;
    }

	public AuthorizationFailureReason FailureReason { get; set; }

    public string ErrorMessage { get; set; }

    public string DeviceArmyName { get; set; }

    public string SocialAccountArmyName { get; set; }
}
