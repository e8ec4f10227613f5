using UnityEngine;

/// <summary>
/// Boolean values in the player prefs, stored as 1 or 0.
/// </summary>
public static class PlayerPrefsExtensions
{
    /// <summary>
    /// Gets a stored boolean value.
    /// </summary>
    /// <param name="key">Key of the value.</param>
    /// <param name="defaultValue">Value returned when nothing is stored.</param>
    /// <returns>The stored value.</returns>
    public static bool GetPlayerPrefsBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores a boolean value.
    /// </summary>
    /// <param name="key">Key of the value.</param>
    /// <param name="value">The value.</param>
    public static void SetPlayerPrefsBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
