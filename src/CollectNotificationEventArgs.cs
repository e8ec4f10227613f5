using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Event data for collecting inbox notifications: the arsenal and the skills waiting to be collected
/// into it, with the player's updated resources.
/// </summary>
public class CollectNotificationEventArgs : PlayerResourcesEventArgs
{
	public CollectNotificationEventArgs(ArsenalData arsenal, IEnumerable<TemporaryItem<Skill>> temporarySkills, Money money, int skillPoints) : base(money, skillPoints)
	{
		Arsenal = arsenal;
		TemporarySkills = temporarySkills;
	}

	public ArsenalData Arsenal { get; private set; }

	public IEnumerable<TemporaryItem<Skill>> TemporarySkills { get; private set; }
}
