/*
 * Login data extended with a social network id and a friend list.
 */
using System.Collections.Generic;

public class SocialNetworkLoginData : LoginData
{
	public SocialNetworkLoginData()
	{
	}

	public string SocialNetworkId { get; set; }

	public IEnumerable<string> Friends { get; set; }
}
