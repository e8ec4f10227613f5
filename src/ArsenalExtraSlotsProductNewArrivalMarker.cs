/*
 * Shows the arsenal extra-slots product as new while the arsenal's upgrade requirement is
 * satisfied and the player has not yet viewed it.
 */
using Dranera.PocketTroopers.Common;
public sealed class ArsenalExtraSlotsProductNewArrivalMarker : DeviceCachedNewArrivalMarker
{
	private readonly Arsenal arsenal;

	public ArsenalExtraSlotsProductNewArrivalMarker(Arsenal arsenal)
		: base(new ArsenalExtraSlotsNewArrivalIdentity())
	{
		this.arsenal = arsenal;
	}

	protected override bool IsNewInShop
	{
		get
		{
			return arsenal.IsUpgradeRequirementSatisfied;
		}
	}
}
