/*
 * Collectible inbox text message with a notification id and a string-keyed dictionary of texts,
 * stored as passed.
 */
using System.Collections.Generic;

public sealed class TextMessageInboxItemData : InboxItemData
{
	public TextMessageInboxItemData(string notificationId, IDictionary<string, string> textsDictionary)
		: base(true)
	{
		NotificationId = notificationId;
		Texts = textsDictionary;
	}

	public string NotificationId { get; private set; }

	public IDictionary<string, string> Texts { get; private set; }
}
