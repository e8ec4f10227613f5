/*
 * Adds a product id string to the player resources args, whose balance and skill points are passed
 * to the base.
 */
using Dranera.PocketTroopers.Common;

public class ResourceProductOperationEventArgs : PlayerResourcesEventArgs
{
	public ResourceProductOperationEventArgs(string productId, Money balance, int skillPoints) : base(balance, skillPoints)
	{
		ProductId = productId;
	}

	public string ProductId { get; private set; }
}
