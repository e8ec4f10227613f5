/// <summary>
/// Buys a room improvement upgrade by subscribing to the room's upgrade event and to login success,
/// then asking the room to upgrade. An upgrade of this improvement counts as success, and a
/// successful login before that counts as failure. Either outcome detaches both handlers.
/// </summary>
public sealed class RoomImprovementProductAcquiringFlow : ShopProductAcquiringFlow
{
	private readonly AuthorizationController authorizationController;

	private readonly Room room;

	private readonly RoomImprovement improvement;

	public RoomImprovementProductAcquiringFlow(AuthorizationController authorizationController, Room room, RoomImprovement improvement)
	{
		this.authorizationController = authorizationController;
		this.room = room;
		this.improvement = improvement;
	}

	public override void StartAcquiring()
	{
		// Handlers are attached before the upgrade call, so an event raised during that call is
		// not missed.
		AddEventHandlers();
		room.UpgradeImprovement(improvement.Name);
	}

	private void AddEventHandlers()
	{
		room.Upgraded += Room_Upgraded;
		authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
	}

	private void RemoveEventHandlers()
	{
		room.Upgraded -= Room_Upgraded;
		authorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
	}

	private void Room_Upgraded(RoomUpgradedEventArgs e)
	{
		// Upgrades of other improvements in the room are ignored and the handlers stay attached.
		if (e.UpgradedImprovement == improvement.Name)
		{
			RemoveEventHandlers();
			OnAcquireSucceeded();
		}
	}

	private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
	{
		RemoveEventHandlers();
		OnAcquireFailed();
	}
}
