/// <summary>
/// Notification data made of a message, an icon badge number, a local flag and a sound. The public
/// constructor chains to the private one, which turns sound off, then turns it on and stores the
/// given name. Every instance built from outside therefore has IsPlaySound true, even when the
/// sound name is null.
/// </summary>
public class PushNotification
{
    public PushNotification(string message, int iconBageNumber, bool isLocal, string soundName)
        : this(message, iconBageNumber, isLocal)
    {
        IsPlaySound = true;
        SoundName = soundName;
    }

    private PushNotification(string message, int iconBageNumber, bool isLocal)
    {
        IsLocal = isLocal;
        NotificationMessage = message;
        ApplicationIconBageNumber = iconBageNumber;
        IsPlaySound = false;
        SoundName = null;
    }

    public bool IsLocal { get; private set; }

    public string NotificationMessage { get; private set; }

    public int ApplicationIconBageNumber { get; private set; }

    public string SoundName { get; private set; }

    public bool IsPlaySound { get; private set; }
}
