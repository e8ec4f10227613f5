/// <summary>
/// A message of the player's inbox. Applying it takes what it offers (a reward, a screen) and
/// removes it from the inbox.
/// </summary>
public abstract class InboxMessage
{
    protected InboxMessage(Inbox inbox)
    {
        this.Inbox = inbox;
    }

    protected Inbox Inbox { get; private set; }

    /// <summary>
    /// Takes what the message offers.
    /// </summary>
    public abstract void ApplyAction();
}
