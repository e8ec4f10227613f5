/// <summary>
/// Groups the player's links to VK, Facebook, Game Center and Google Play, each a
/// SocialConnectionData set at construction; nothing here rejects null for any of them.
/// </summary>
public sealed class SocialConnectionsData
{
	public SocialConnectionsData(SocialConnectionData vkData, SocialConnectionData facebookData, SocialConnectionData gameCenterData, SocialConnectionData googlePlayData)
	{
		Vk = vkData;
		Facebook = facebookData;
		GameCenter = gameCenterData;
		GooglePlay = googlePlayData;
	}

	public SocialConnectionData Vk { get; private set; }

	public SocialConnectionData Facebook { get; private set; }

	public SocialConnectionData GameCenter { get; private set; }

	public SocialConnectionData GooglePlay { get; private set; }
}
