using Dranera.Unity.Common.Core;

/// <summary>
/// Adds the social network access token to the social login data.
/// </summary>
public class OAuthLoginData : SocialNetworkLoginData
{
    public OAuthLoginData() { }

	/// <summary>
	/// <para>- Don't change to OAuthToken</para>
	/// </summary>
	public string AccessToken { get; set; }
}
