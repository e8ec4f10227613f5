using Dranera.PocketTroopers.Common;

/// <summary>
/// A message the server keeps: applying it collects the notification on the server, whose answer
/// brings the player's new balance and arsenal.
/// </summary>
public abstract class ServerInboxMessage : InboxMessage
{
    private readonly IPlayerComponent playerComponent;

    private readonly Player player;

    protected ServerInboxMessage(Inbox inbox, Player player, IPlayerComponent playerComponent, string notificationId)
        : base(inbox)
    {
        this.player = player;
        this.playerComponent = playerComponent;
        this.NotificationId = notificationId;
    }

    /// <summary>
    /// Gets the id of the server notification.
    /// </summary>
    public string NotificationId { get; private set; }

    public override void ApplyAction()
    {
        var operation = this.playerComponent.CollectInboxNotification(this.NotificationId);
        operation.Succeeded += this.CollectOperation_Succeeded;
        operation.Send();
        this.Inbox.RemoveMessage(this);
    }

    private void CollectOperation_Succeeded(CollectNotificationEventArgs e)
    {
        this.player.Resources.SetResources(e.Money, e.SkillPoints);
        this.player.Army.Arsenal.UpdateData(e.Arsenal, false);
        this.player.Army.SkillTemporaryStorage.UpdateCollection(e.TemporarySkills);
    }
}
