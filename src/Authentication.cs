using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Util;
using UnityEngine;
using Dranera.PocketTroopers.Common.Configuration;

#region LoginData

/// <summary>
/// Login request body; the names match server fields and must not be renamed.
/// </summary>
public class LoginData
{
	public LoginData() { }

	public string DeviceId { get; set; }

	/// <summary>
	/// <para>- Don't change to PushWooshHardwareId</para>
	/// </summary>
	public string PushWooshHardwareId { get; set; }

    public string BundleId { get; set; }
    
    /// <summary>
	/// <para>Don't change to GameConfigurationStorage</para>
	/// </summary>
	public GameConfigurationStorage GameConfigurationStorage { get; set; }

	/// <summary>
	/// <para>- When client has offline mission,don't fill this field, only GameConfigurationStorage.</para>
	/// </summary>
    public MissionStorageContainer MissionStorageContainer { get; set; }

    /// <summary>
    /// <para>- Field represents headers from game configuration</para>
    /// </summary>
    public string ClientVersion { get; set; }
}
#endregion

#region RegistrationData

/// <summary>
/// Registration request body; it carries the same device, push, bundle and configuration fields as
/// login, plus army name and country.
/// </summary>
public class RegistrationData
{
	public RegistrationData() { }

    /// <summary>
	/// <para> - Don't change DeviceInfo.ProId to DeviceId</para>
	/// </summary>
	public string DeviceId { get; set; }

	/// <summary>
	/// <para>- Don't change ArmyInfo.Name to ArmyName</para>
	/// </summary>
	public string ArmyName { get; set; }

	/// <summary>
	/// <para>- Don't change ArmyInfo.Country</para>
	/// </summary>
	public string Country { get; set; }

	/// <summary>
	/// <para>- Don't change to PushWooshHardwareId</para>
	/// </summary>
	public string PushWooshHardwareId { get; set; }

    public string BundleId { get; set; }
    
    /// <summary>
	/// <para>Don't change to GameConfigurationStorage</para>
	/// </summary>
	public GameConfigurationStorage GameConfigurationStorage { get; set; }

	/// <summary>
	/// <para>- When client has offline mission,don't fill this field, only GameConfigurationStorage.</para>
	/// </summary>
	public MissionStorageContainer MissionStorageContainer { get; set; }

    /// <summary>
    /// <para>- Field represents headers from game configuration</para>
    /// </summary>
    public string ClientVersion { get; set; }
}
#endregion
