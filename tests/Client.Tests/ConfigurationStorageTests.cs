using Dranera.Unity.Common.Core;
using Xunit;

/// <summary>
/// The start loads the stored game configuration and falls back to the embedded one when the stored
/// copy was made by another app version.
/// </summary>
public class ConfigurationStorageTests
{
    [Fact]
    public void EmbeddedConfigurationIsStoredAndOnlyValidForTheAppVersionThatStoredIt()
    {
        var appConfiguration = ConfigurationManager<AppConfiguration>.Configuration;
        var appVersion = appConfiguration.Version;
        try
        {
            var embedded = new GameConfigurationStorage();
            embedded.UseEmbeddedConfiguration();
            Assert.True(embedded.IsReadyToUse);
            Assert.Equal("1", embedded.ConfigVersion);

            var stored = new GameConfigurationStorage();
            stored.LoadConfiguration();
            Assert.True(stored.IsValidSourceLoaded);
            Assert.Equal("1", stored.ConfigVersion);

            appConfiguration.Version = appVersion + ".1";
            var afterUpdate = new GameConfigurationStorage();
            afterUpdate.LoadConfiguration();
            Assert.False(afterUpdate.IsValidSourceLoaded);
            Assert.Equal(GameConfigurationStorage.InvalidConfigVersion, afterUpdate.ConfigVersion);
        }
        finally
        {
            appConfiguration.Version = appVersion;
        }
    }
}
