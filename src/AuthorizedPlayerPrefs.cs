using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// Player prefs of the logged in player: every key is stored together with the player's id, so
/// players who share a device do not see each other's values.
/// </summary>
public static class AuthorizedPlayerPrefs
{
    /// <summary>
    /// Gets a stored boolean value of the player.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(GetPlayerKey(key), defaultValue ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores a boolean value of the player.
    /// </summary>
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(GetPlayerKey(key), value ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gets a stored string of the player.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(GetPlayerKey(key), defaultValue);
    }

    /// <summary>
    /// Stores a string of the player.
    /// </summary>
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(GetPlayerKey(key), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes a stored value of the player.
    /// </summary>
    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(GetPlayerKey(key));
    }

    /// <summary>
    /// Gets the key of the value for the logged in player; before the login the key is used as it
    /// is.
    /// </summary>
    private static string GetPlayerKey(string key)
    {
        var game = GameContext.Game;
        if (game == null || game.Player == null || string.IsNullOrEmpty(game.Player.Id))
        {
            return key;
        }

        return string.Format("{0}_{1}", key, game.Player.Id);
    }
}
