using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Where the analytics services are used.
    /// </summary>
    public sealed class AnalyticSystemsConfiguration
    {
        /// <summary>
        /// The two-letter ISO codes of the countries where Localytics is used.
        /// </summary>
        public IList<string> LocalyticsCountriesWhiteList { get; set; }
    }
}
