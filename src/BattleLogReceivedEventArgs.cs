using Dranera.PocketTroopers.Common;

/// <summary>
/// Battle log received event arguments class.
/// </summary>
public class BattleLogReceivedEventArgs
{
	/// <summary>
	/// A received battle log together with the profile as it stands after that battle.
	/// </summary>
	public BattleLogReceivedEventArgs(BattleData battleData, PlayerProfileData profileData)
	{
		BattleData = battleData;
		Profile = profileData;
	}

	/// <summary>
	/// Gets the battle information.
	/// </summary>
	public BattleData BattleData { get; private set; }

	public PlayerProfileData Profile { get; private set; }
}
