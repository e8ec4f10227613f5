using I2.Loc;

/// <summary>
/// Short access to the translations of the game: a term is a category and a key, joined the way
/// I2 Localization names its terms ("Category/Key").
/// </summary>
public static class Loc
{
    private const char CategorySeparator = '/';

    /// <summary>
    /// Gets the translation of the key in the category for the current language; a term that has
    /// no translation is returned as its key, so the screen shows something readable.
    /// </summary>
    /// <param name="category">The category of the term, for example "Hints".</param>
    /// <param name="key">The key of the term inside the category.</param>
    public static string GetTranslation(string category, string key)
    {
        string term = string.IsNullOrEmpty(category) ? key : category + CategorySeparator + key;
        string translation = LocalizationManager.GetTermTranslation(term);

        if (string.IsNullOrEmpty(translation) || translation == term)
        {
            return key;
        }

        return translation;
    }

    /// <summary>
    /// Gets the translation of the key in the category and fills its placeholders ({0}, {1}...)
    /// with the given arguments.
    /// </summary>
    /// <param name="category">The category of the term.</param>
    /// <param name="key">The key of the term inside the category.</param>
    /// <param name="args">The values of the placeholders.</param>
    public static string GetFormatedTranslation(string category, string key, params object[] args)
    {
        string format = GetTranslation(category, key);

        try
        {
            return string.Format(format, args);
        }
        catch (System.FormatException)
        {
            // A translation with broken placeholders still shows its text.
            return format;
        }
    }
}
