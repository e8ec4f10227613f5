// Stand-in for Prime31's Etcetera Android plugin: keeps the local notifications scheduled and the e-mails composed.
using System.Collections.Generic;

/// <summary>
/// Android extras: local notifications and the e-mail composer. Nothing is shown; what is asked for is kept.
/// </summary>
public static class EtceteraAndroid
{
    private static readonly Dictionary<int, ScheduledNotification> notifications = new Dictionary<int, ScheduledNotification>();

    private static readonly List<ComposedEmail> emails = new List<ComposedEmail>();

    private static int nextNotificationId = 1;

    /// <summary>
    /// A local notification waiting to be shown.
    /// </summary>
    public sealed class ScheduledNotification
    {
        public int Id { get; internal set; }

        public long SecondsFromNow { get; internal set; }

        public string Title { get; internal set; }

        public string Subtitle { get; internal set; }

        public string TickerText { get; internal set; }

        public string ExtraData { get; internal set; }
    }

    /// <summary>
    /// An e-mail handed to the composer.
    /// </summary>
    public sealed class ComposedEmail
    {
        public string ToAddress { get; internal set; }

        public string Subject { get; internal set; }

        public string Text { get; internal set; }

        public bool IsHtml { get; internal set; }

        public string AttachmentFilePath { get; internal set; }
    }

    /// <summary>
    /// The notifications scheduled and not cancelled.
    /// </summary>
    public static ICollection<ScheduledNotification> ScheduledNotifications
    {
        get { return notifications.Values; }
    }

    /// <summary>
    /// The e-mails handed to the composer.
    /// </summary>
    public static IList<ComposedEmail> ComposedEmails
    {
        get { return emails; }
    }

    /// <summary>
    /// Schedules a local notification; answers its id.
    /// </summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
    {
        int id = requestCode >= 0 ? requestCode : nextNotificationId++;
        notifications[id] = new ScheduledNotification
        {
            Id = id,
            SecondsFromNow = secondsFromNow,
            Title = title,
            Subtitle = subtitle,
            TickerText = tickerText,
            ExtraData = extraData,
        };
        return id;
    }

    /// <summary>
    /// Cancels the notification with that id.
    /// </summary>
    public static void cancelNotification(int notificationId)
    {
        notifications.Remove(notificationId);
    }

    /// <summary>
    /// Cancels every scheduled notification.
    /// </summary>
    public static void cancelAllNotifications()
    {
        notifications.Clear();
    }

    /// <summary>
    /// Opens the e-mail composer with the message.
    /// </summary>
    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
    {
        showEmailComposer(toAddress, subject, text, isHTML, null);
    }

    /// <summary>
    /// Opens the e-mail composer with the message and an attached file.
    /// </summary>
    public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
    {
        emails.Add(new ComposedEmail
        {
            ToAddress = toAddress,
            Subject = subject,
            Text = text,
            IsHtml = isHTML,
            AttachmentFilePath = attachmentFilePath,
        });
    }
}
