namespace Dranera.PocketTroopers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Decides when to offer the VIP subscription: after a battle, at most once a day. The date
    /// of the last offer is kept per player on the device.
    /// </summary>
    public sealed class VipSubscriptionAdvertisement
    {
        private const string LastOfferDateKey = "VipSubscriptionLastOfferDate";

        private static readonly TimeSpan OfferInterval = TimeSpan.FromDays(1);

        private readonly Player player;

        private bool wasBattleFought;

        public VipSubscriptionAdvertisement(Player player, IEnumerable<IBattleLauncher> battleLaunchers)
        {
            AssertUtils.NotNull(player, "player");
            this.player = player;
            foreach (var battleLauncher in battleLaunchers)
            {
                battleLauncher.BattleLogReceived += this.BattleLauncher_BattleLogReceived;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a battle was fought since the last offer, made a day ago
        /// or more.
        /// </summary>
        public bool IsNeedOfferVip
        {
            get
            {
                if (!this.wasBattleFought || !this.player.IsLoggedIn)
                {
                    return false;
                }

                var lastOfferDate = this.GetLastOfferDate();
                return !lastOfferDate.HasValue || ServerTime.UtcNow - lastOfferDate.Value >= OfferInterval;
            }
        }

        /// <summary>
        /// Records that the VIP subscription was offered now.
        /// </summary>
        public void UpdateLastOfferDate()
        {
            this.wasBattleFought = false;
            AuthorizedPlayerPrefs.SetString(LastOfferDateKey, ServerTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
        }

        private DateTime? GetLastOfferDate()
        {
            var text = AuthorizedPlayerPrefs.GetString(LastOfferDateKey);
            DateTime date;
            if (!string.IsNullOrEmpty(text) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
            {
                return date;
            }

            return null;
        }

        private void BattleLauncher_BattleLogReceived(BattleLogReceivedEventArgs e)
        {
            this.wasBattleFought = true;
        }
    }
}
