/// <summary>
/// Event arguments that carry a player profile, set once at construction.
/// </summary>
public class ImprovementUpgradeSucceededEventArgs
{
	public ImprovementUpgradeSucceededEventArgs(PlayerProfileData playerData)
	{
		PlayerData = playerData;
	}

	public PlayerProfileData PlayerData { get; private set; }
}
