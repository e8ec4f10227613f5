/*
 * Access data for a social network together with friend ids as strings, both fixed at
 * construction.
 */
using System.Collections.Generic;

public class SocialConnectData
{
	public SocialConnectData(SocialNetworkAccessData accessData, IEnumerable<string> friends)
	{
		Friends = friends;
		AccessData = accessData;
	}

	public SocialNetworkAccessData AccessData { get; private set; }

	public IEnumerable<string> Friends { get; private set; }
}
