using System.Globalization;
using UnityEngine;

/// <summary>
/// Location settings of the device.
/// </summary>
public static class DeviceLocationWrapper
{
    private const string DefaultCountryCode = "US";

    /// <summary>
    /// Gets the two-letter ISO code of the country of the device's locale: on Android from the
    /// Java locale, elsewhere from the region of the system.
    /// </summary>
    /// <returns>The upper-case country code.</returns>
    public static string GetDeviceLocaleCountryCode()
    {
        string countryCode = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            var localeClass = new AndroidJavaClass("java.util.Locale");
            var locale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            countryCode = locale.Call<string>("getCountry");
        }
        else
        {
            var regionName = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            // The invariant region ("IV") names no country.
            if (regionName != "IV")
            {
                countryCode = regionName;
            }
        }

        return string.IsNullOrEmpty(countryCode) ? DefaultCountryCode : countryCode.ToUpperInvariant();
    }
}
