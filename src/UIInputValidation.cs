/// <summary>
/// Validation of the names the player types (army names): letters of any alphabet, digits, single
/// spaces and a few joining signs, up to a fixed length.
/// </summary>
public static class UIInputValidation
{
    /// <summary>
    /// The longest name that can be typed.
    /// </summary>
    public const int MaxLength = 16;

    private const string AllowedSigns = " -_.";

    /// <summary>
    /// NGUI input validator: gets the character that is being added at the index of the text, and
    /// returns it when it may be added, or the zero character to drop it.
    /// </summary>
    /// <param name="text">The text before the addition.</param>
    /// <param name="charIndex">The index where the character goes.</param>
    /// <param name="addedChar">The character being added.</param>
    public static char Validate(string text, int charIndex, char addedChar)
    {
        text = text ?? string.Empty;

        if (text.Length >= MaxLength || !IsAllowedChar(addedChar))
        {
            return (char)0;
        }

        if (addedChar == ' ')
        {
            // No leading space and no two spaces in a row.
            bool isAfterSpace = charIndex > 0 && charIndex <= text.Length && text[charIndex - 1] == ' ';
            bool isBeforeSpace = charIndex < text.Length && text[charIndex] == ' ';
            if (charIndex == 0 || isAfterSpace || isBeforeSpace)
            {
                return (char)0;
            }
        }

        return addedChar;
    }

    /// <summary>
    /// Validator of a whole text typed on the native keyboard: returns the new text when every
    /// character of it may be typed, otherwise the previous text.
    /// </summary>
    /// <param name="previousText">The last valid text.</param>
    /// <param name="newText">The text typed now.</param>
    public static string ValidateToPrevious(string previousText, string newText)
    {
        return IsValid(newText) ? newText : previousText;
    }

    /// <summary>
    /// Gets a value indicating whether the whole text could have been typed character by
    /// character.
    /// </summary>
    /// <param name="text">The text to check.</param>
    public static bool IsValid(string text)
    {
        if (text == null)
        {
            return false;
        }

        string accepted = string.Empty;
        for (int i = 0; i < text.Length; i++)
        {
            if (Validate(accepted, accepted.Length, text[i]) == 0)
            {
                return false;
            }

            accepted += text[i];
        }

        return true;
    }

    private static bool IsAllowedChar(char c)
    {
        return char.IsLetterOrDigit(c) || AllowedSigns.IndexOf(c) >= 0;
    }
}
