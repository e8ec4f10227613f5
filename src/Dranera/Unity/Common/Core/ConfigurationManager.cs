using Newtonsoft.Json;

using UnityEngine;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// Gives access to an application configuration read once from the JSON text asset that is named
    /// after the configuration type (e.g. Resources/AppConfiguration.json).
    /// </summary>
    /// <typeparam name="T">Type of the configuration.</typeparam>
    public abstract class ConfigurationManager<T>
        where T : class, new()
    {
        #region Fields

        private static T configuration;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the configuration, loading it on first use. The loaded object is kept, so changes
        /// made to it (e.g. pointing a connection at another address) are seen by every later caller.
        /// </summary>
        public static T Configuration
        {
            get
            {
                if (configuration == null)
                {
                    configuration = Load();
                }

                return configuration;
            }
        }

        /// <summary>
        /// Gets the name of the text asset in Resources that holds the configuration.
        /// </summary>
        public static string ResourceName
        {
            get { return typeof(T).Name; }
        }

        #endregion

        #region Methods

        private static T Load()
        {
            var asset = Resources.Load<TextAsset>(ResourceName);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                Logger.LogError(string.Format("Configuration {0} is not found in Resources; default values are used.", ResourceName));
                return new T();
            }

            return JsonConvert.DeserializeObject<T>(asset.text);
        }

        #endregion
    }
}
