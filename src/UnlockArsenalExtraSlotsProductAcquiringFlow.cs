/// <summary>
/// Unlocks the arsenal's extra slots by attaching handlers to the arsenal unlock event and to login
/// success, then requesting the unlock. Any unlock event counts as success, and a successful login
/// that comes first counts as failure. Either outcome detaches both handlers, so the result is
/// raised once.
/// </summary>
public sealed class UnlockArsenalExtraSlotsProductAcquiringFlow : ShopProductAcquiringFlow
{
	private readonly AuthorizationController authorizationController;

	private readonly Arsenal arsenal;

	public UnlockArsenalExtraSlotsProductAcquiringFlow(AuthorizationController authorizationController, Arsenal arsenal)
	{
		this.authorizationController = authorizationController;
		this.arsenal = arsenal;
	}

	public override void StartAcquiring()
	{
		// Handlers are attached first, so an unlock raised during the call is still caught.
		AddEventHandlers();
		arsenal.UnlockArsenalExtraSlots();
	}

	private void AddEventHandlers()
	{
		arsenal.ArsenalExtraSlotsUnlocked += Arsenal_ArsenalExtraSlotsUnlocked;
		authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
	}

	private void RemoveEventHandlers()
	{
		arsenal.ArsenalExtraSlotsUnlocked -= Arsenal_ArsenalExtraSlotsUnlocked;
		authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
	}

	private void Arsenal_ArsenalExtraSlotsUnlocked(ArsenalExtraSlotsUnlockedEventArgs e)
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
