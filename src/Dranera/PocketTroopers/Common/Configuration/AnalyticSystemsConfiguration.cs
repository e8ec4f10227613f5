namespace Dranera.PocketTroopers.Common.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// Settings of the analytic systems of the application.
    /// </summary>
    public sealed class AnalyticSystemsConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnalyticSystemsConfiguration"/> class.
        /// </summary>
        public AnalyticSystemsConfiguration()
        {
            LocalyticsCountriesWhiteList = new List<string>();
        }

        /// <summary>
        /// Gets or sets the two-letter ISO codes of the countries Localytics is used in.
        /// </summary>
        public List<string> LocalyticsCountriesWhiteList { get; set; }
    }
}
