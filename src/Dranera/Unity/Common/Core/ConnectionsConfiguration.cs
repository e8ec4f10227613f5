namespace Dranera.Unity.Common.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Named addresses of a service (e.g. the web API or the asset bundles storage) and the name of
    /// the one that is used.
    /// </summary>
    public sealed class ConnectionsConfiguration
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionsConfiguration"/> class with no
        /// connections.
        /// </summary>
        public ConnectionsConfiguration()
        {
            Connections = new Dictionary<string, string>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the connection that is used.
        /// </summary>
        public string ActiveConnectionName { get; set; }

        /// <summary>
        /// Gets or sets the base URLs of the connections by connection name. Setting the URL of the
        /// active connection points the client at another address.
        /// </summary>
        public Dictionary<string, string> Connections { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the base URL of the active connection, without a trailing slash.
        /// </summary>
        /// <returns>The URL of the active connection.</returns>
        /// <exception cref="InvalidOperationException">When no connection has the active name.</exception>
        public string GetActiveUrl()
        {
            string url;
            if (ActiveConnectionName == null || Connections == null || !Connections.TryGetValue(ActiveConnectionName, out url))
            {
                throw new InvalidOperationException(string.Format("Connection '{0}' is not configured.", ActiveConnectionName));
            }

            return url.TrimEnd('/');
        }

        #endregion
    }
}
