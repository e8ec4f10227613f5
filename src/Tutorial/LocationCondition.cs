/*
 * Passes when TutorialLocation.Check accepts the stored location name. That name comes either from
 * the constructor or from the LocationName parameter read during Initialize.
 */
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public sealed class LocationCondition : TutorialCondition
    {
        public LocationCondition()
        {
        }

        public LocationCondition(string locationName)
        {
            LocationName = locationName;
        }

        public string LocationName { get; private set; }

        public override bool Check()
        {
            return TutorialLocation.Check(LocationName);
        }

        /// <summary>
        /// When the parameter is absent, LocationName becomes null and replaces any value set by
        /// the constructor.
        /// </summary>
        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            string paramValue;

            TryGetParameter(actionCondition, TutorialParameterName.LocationName, out paramValue);
            LocationName = paramValue;
        }
    }
}
