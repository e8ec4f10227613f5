/*
 * Keeps tutorial parameters as text by name; the integer and boolean getters both go through
 * GetStringParameter, so a missing name or a null dictionary throws InvalidOperationException
 * before any parsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Named parameters of a tutorial condition or user action, kept as text and read as the
    /// type the reader asks for.
    /// </summary>
    public abstract class TutorialParameters
    {
        protected TutorialParameters()
        {
            this.Parameters = new Dictionary<TutorialParameterName, string>();
        }

        /// <summary>
        /// The setter can replace the dictionary with null, so both lookups check for it.
        /// </summary>
        public IDictionary<TutorialParameterName, string> Parameters { get; set; }

        public bool HasParameter(TutorialParameterName name)
        {
            return this.Parameters != null && this.Parameters.ContainsKey(name);
        }

        public string GetStringParameter(TutorialParameterName name)
        {
            string value;
            if (this.Parameters == null || !this.Parameters.TryGetValue(name, out value))
            {
                throw new InvalidOperationException(string.Format("There is no tutorial parameter {0}.", name));
            }

            return value;
        }

        public int GetIntegerParameter(TutorialParameterName name)
        {
            // Invariant culture: "-5" gives -5, while "1,000" throws FormatException.
            return int.Parse(this.GetStringParameter(name), CultureInfo.InvariantCulture);
        }

        public bool GetBooleanParameter(TutorialParameterName name)
        {
            // Accepts "true" or "false" in any letter case; any other text throws FormatException.
            return bool.Parse(this.GetStringParameter(name));
        }
    }
}
