/*
 * Holds one process-wide auth token that authorized operations read when they are constructed.
 * SetToken rejects an empty token and ResetToken clears it to null.
 */
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Core;

public class AuthorizationContext
{
    public static string AuthToken { get; private set; }
    public static void SetToken(string token)
    {
        AssertUtils.NotEmpty(token, "token");
        AuthToken = token;
    }

    public static void ResetToken()
    {
        AuthToken = null;
    }
}
