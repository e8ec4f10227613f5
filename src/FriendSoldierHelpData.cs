/// <summary>
/// Pairs a soldier offered for help with the friend offering it, identified by game id and social
/// identity; all values are fixed at construction and read-only outside.
/// </summary>
public sealed class FriendSoldierHelpData
{
	public FriendSoldierHelpData(AbstractSoldierData soldierData, string friendGameId, PlayerSocialIdentity friendSocialIdentity)
	{
		FriendGameId = friendGameId;
		FriendSocialIdentity = friendSocialIdentity;
		SoldierData = soldierData;
	}

	public string FriendGameId { get; private set; }

	public PlayerSocialIdentity FriendSocialIdentity { get; private set; }

	public AbstractSoldierData SoldierData { get; private set; }
}
