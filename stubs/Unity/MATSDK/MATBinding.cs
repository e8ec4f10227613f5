// Stand-in for the MobileAppTracking SDK (MATSDK): keeps the advertiser ids, sessions and events measured.
using System.Collections.Generic;

namespace MATSDK
{
    /// <summary>
    /// MobileAppTracking. Nothing is sent; what is measured is kept.
    /// </summary>
    public static class MATBinding
    {
        private static readonly List<MATEvent> events = new List<MATEvent>();

        /// <summary>
        /// The advertiser id given at Init.
        /// </summary>
        public static string AdvertiserId { get; private set; }

        /// <summary>
        /// The conversion key given at Init.
        /// </summary>
        public static string ConversionKey { get; private set; }

        /// <summary>
        /// The number of sessions measured.
        /// </summary>
        public static int SessionCount { get; private set; }

        /// <summary>
        /// The events measured.
        /// </summary>
        public static IList<MATEvent> MeasuredEvents
        {
            get { return events; }
        }

        public static void Init(string advertiserId, string conversionKey)
        {
            AdvertiserId = advertiserId;
            ConversionKey = conversionKey;
        }

        public static void MeasureSession()
        {
            SessionCount++;
        }

        public static void MeasureEvent(string eventName)
        {
            events.Add(new MATEvent(eventName));
        }

        public static void MeasureEvent(MATEvent tuneEvent)
        {
            events.Add(tuneEvent);
        }
    }

    /// <summary>
    /// A measured event.
    /// </summary>
    public class MATEvent
    {
        public string name;

        public int? id;

        public double? revenue;

        public int? transactionState;

        public MATItem[] eventItems;

        public MATEvent(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// An item of a measured event.
    /// </summary>
    public class MATItem
    {
        public string name;

        public int? quantity;

        public double? unitPrice;

        public double? revenue;
    }
}
