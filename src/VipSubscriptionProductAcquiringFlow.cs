/// <summary>
/// Adds a VIP subscription to the player and waits for the outcome. Any subscription change event
/// counts as success, while a successful login that arrives first counts as failure. Both handlers
/// are removed on either outcome, so each flow reports once.
/// </summary>
public sealed class VipSubscriptionProductAcquiringFlow : ShopProductAcquiringFlow
{
	private readonly AuthorizationController authorizationController;

	private readonly Player player;

	private readonly string vipSubscriptionId;

	public VipSubscriptionProductAcquiringFlow(AuthorizationController authorizationController, Player player, string vipSubscriptionId)
	{
		this.authorizationController = authorizationController;
		this.player = player;
		this.vipSubscriptionId = vipSubscriptionId;
	}

	public override void StartAcquiring()
	{
		// Handlers go on before AddVipSubscription, so a change raised during that call is seen.
		AddEventHandlers();
		player.AddVipSubscription(vipSubscriptionId);
	}

	private void AddEventHandlers()
	{
		player.VipSubscriptionChanged += Player_VipSubscriptionChanged;
		authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
	}

	private void RemoveEventHandlers()
	{
		player.VipSubscriptionChanged -= Player_VipSubscriptionChanged;
		authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
	}

	private void Player_VipSubscriptionChanged(VipSubscriptionChangedEventArgs vipSubscriptionChangedEventArgs)
	{
		RemoveEventHandlers();
		OnAcquireSucceeded();
	}

	private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
	{
		RemoveEventHandlers();
		OnAcquireFailed();
	}
}
