using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A text the game's team sent to the player, in the player's language when it has one.
/// </summary>
public sealed class TextMessage : ServerInboxMessage
{
    private readonly IDictionary<string, string> texts;

    public TextMessage(Inbox inbox, Player player, IPlayerComponent playerComponent, TextMessageInboxItemData data)
        : base(inbox, player, playerComponent, data.NotificationId)
    {
        this.texts = data.Texts ?? new Dictionary<string, string>();
    }

    /// <summary>
    /// Gets the text in the current language, else the first text.
    /// </summary>
    public string Text
    {
        get
        {
            string text;
            if (this.texts.TryGetValue(I2.Loc.LocalizationManager.CurrentLanguage ?? string.Empty, out text))
            {
                return text;
            }

            return this.texts.Values.FirstOrDefault() ?? string.Empty;
        }
    }
}
