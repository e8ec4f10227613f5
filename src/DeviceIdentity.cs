using System;
using UnityEngine;

/// <summary>
/// Identity of the device the game runs on.
/// </summary>
public static class DeviceIdentity
{
    private const string DeviceIdKey = "DeviceId";

    /// <summary>
    /// Gets the id of the device: made once and kept in the player prefs, so it stays the same for
    /// every start of the game on the device.
    /// </summary>
    /// <returns>The id of the device.</returns>
    public static string GetDeviceId()
    {
        var deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
        if (string.IsNullOrEmpty(deviceId))
        {
            deviceId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DeviceIdKey, deviceId);
            PlayerPrefs.Save();
        }

        return deviceId;
    }
}
