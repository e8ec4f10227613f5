/*
 * Turns coin gains and spends into increments of Google Play Games events. Each public method
 * first checks that the player is signed in to Play Games, then maps its reason enum to a fixed
 * event id string and increments that event by the amount. When the player is not signed in,
 * nothing is sent and no mapping is attempted.
 */
using System;

/// <summary>
/// Integrates game and google play services.
/// </summary>
public class GooglePlayLogger : ICurrencySourceAndSinkSystem
{
    #region Public

    /// <summary>
    /// True, when it is possible to log, otherwise false.
    /// </summary>
    private bool CanLog
    {
        get
        {
            // Checked on every call, so logging follows the player's current Play Games sign-in
            // state without any stored flag.
            return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated();
        }
    }

    public void LogCoinsSink(AnalyticLogger.CoinsSpentReason spentReason, int amount)
    {
        // An unknown reason only throws while authenticated, because the id lookup sits inside
        // this check.
        if (this.CanLog)
        {
            string sinkEventId = this.GetSinkEventId(spentReason);
            this.LogEvent(sinkEventId, amount);
        }
    }

    public void LogCoinsSource(AnalyticLogger.CoinsIncomeType coinsIncomeReason, int amount)
    {
        // Same gate and order as the sink path: unauthenticated calls return silently before the
        // id lookup.
        if (this.CanLog)
        {
            string sourceEventId = this.GetSourceEventId(coinsIncomeReason);
            this.LogEvent(sourceEventId, amount);
        }
    }

    #endregion

    #region Private 

    /// <summary>
    /// Sends event to google play.
    /// </summary>
    /// <param name="eventId">
    /// Event ID to send.
    /// </param>
    /// <param name="amount">
    /// Value to set.
    /// </param>
    /// <remarks>
    /// Thanks to: https://developers.google.com/games/services/ios/events.
    /// </remarks>
    private void LogEvent(string eventId, int amount)
    {
        // The amount is added to the event's running total on the service, so spends of 5 and 3
        // coins for the same reason add 8.
        GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent(
            eventId,
            (uint)amount);
    }

    /// <summary>
    /// Gets source event id.
    /// </summary>
    /// <param name="coinsIncomeReason">
    /// Income reason.
    /// </param>
    /// <returns>
    /// Source event id.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Is thrown when do not recognize income reason.
    /// </exception>
    private string GetSourceEventId(AnalyticLogger.CoinsIncomeType coinsIncomeReason)
    {
        // Each income reason has its own id, and an enum value with no case here throws rather
        // than being logged under another reason's id.
        switch (coinsIncomeReason)
        {
            case AnalyticLogger.CoinsIncomeType.InApp:
            {
                return "GPG_EVENT_ID_SOURCE_INAPP";
            }
            case AnalyticLogger.CoinsIncomeType.Video:
            {
                return "GPG_EVENT_ID_SOURCE_VIDEO";
            }
            case AnalyticLogger.CoinsIncomeType.Defence:
            {
                return "GPG_EVENT_ID_SOURCE_DEFENCE";
            }
            case AnalyticLogger.CoinsIncomeType.MissionReward:
            {
                return "GPG_EVENT_ID_SOURCE_MISSION_REWARD";
            }
            // VIP campaign rewards are reported under a separate id from ordinary mission rewards.
            case AnalyticLogger.CoinsIncomeType.VipCampaignReward:
            {
                return "GPG_EVENT_ID_SOURCE_VIP_CAMPAIGN_REWARD";
            }
            case AnalyticLogger.CoinsIncomeType.Chest:
            {
                return "GPG_EVENT_ID_SOURCE_CHEST";
            }
            case AnalyticLogger.CoinsIncomeType.SocialConnect:
            {
                return "GPG_EVENT_ID_SOURCE_SOCIAL_CONNECT";
            }
            case AnalyticLogger.CoinsIncomeType.JoinCommunity:
            {
                return "GPG_EVENT_ID_SOURCE_JOIN_COMMUNITY";
            }
            // Throws before any event is sent, so a failed lookup never increments an event.
            default:
            {
                throw new ArgumentOutOfRangeException("coinsIncomeReason");
            }
        }
    }

    /// <summary>
    /// Gets the sink event id.
    /// </summary>
    /// <param name="spentReason">
    /// Spend reason.
    /// </param>
    /// <returns>
    /// Event id.
    /// </returns> 
    /// <exception cref="ArgumentOutOfRangeException">
    /// Is thrown when <paramref name="spentReason"/> doesn't recognize.
    /// </exception>
    private string GetSinkEventId(AnalyticLogger.CoinsSpentReason spentReason)
    {
        // Seventeen spend reasons map one-to-one to distinct ids, and extra purchases of stars and
        // cash get ids separate from the plain Stars and Cash ones.
        switch (spentReason)
        {
            case AnalyticLogger.CoinsSpentReason.Stars:
            {
                return "GPG_EVENT_ID_SINK_STARS";
            }
            case AnalyticLogger.CoinsSpentReason.Cash:
            {
                return "GPG_EVENT_ID_SINK_CASH";
            }
            case AnalyticLogger.CoinsSpentReason.ExtraStars:
            {
                return "GPG_EVENT_ID_SINK_STARS_EXTRA";
            }
            case AnalyticLogger.CoinsSpentReason.ExtraCash:
            {
                return "GPG_EVENT_ID_SINK_CASH_EXTRA";
            }
            case AnalyticLogger.CoinsSpentReason.RescanRecruits:
            {
                return "GPG_EVENT_ID_SINK_RESCAN_RECRUITS";
            }
            case AnalyticLogger.CoinsSpentReason.HealingSpeedup:
            {
                return "GPG_EVENT_ID_SINK_HEALING_SPEEDUP";
            }
            case AnalyticLogger.CoinsSpentReason.TrainingSpeedup:
            {
                return "GPG_EVENT_ID_SINK_TRAINING_SPEEDUP";
            }
            case AnalyticLogger.CoinsSpentReason.AirStrikeRefresh:
            {
                return "GPG_EVENT_ID_SINK_AIRSTRIKE_REFRESH";
            }
            case AnalyticLogger.CoinsSpentReason.ReanimationRefresh:
            {
                return "GPG_EVENT_ID_SINK_REANIMATION_REFRESH";
            }
            case AnalyticLogger.CoinsSpentReason.HealingRefresh:
            {
                return "GPG_EVENT_ID_SINK_HEALING_REFRESH";
            }
            case AnalyticLogger.CoinsSpentReason.Veterans:
            {
                return "GPG_EVENT_ID_SINK_VETERANS";
            }
            case AnalyticLogger.CoinsSpentReason.VipPurchase:
            {
                return "GPG_EVENT_ID_SINK_VIP";
            }
            case AnalyticLogger.CoinsSpentReason.ArsenalExtraSlots:
            {
                return "GPG_EVENT_ID_SINK_ARSENAL_EXTRA_SLOTS";
            }
            case AnalyticLogger.CoinsSpentReason.ArmyRename:
            {
                return "GPG_EVENT_ID_SINK_ARMY_RENAME";
            }
            // Chest exists in both reason enums; here it maps to the sink id, while the income
            // side uses its own source id, so chest income and chest spending stay separate.
            case AnalyticLogger.CoinsSpentReason.Chest:
            {
                return "GPG_EVENT_ID_SINK_CHEST";
            }
            case AnalyticLogger.CoinsSpentReason.ChestPack:
            {
                return "GPG_EVENT_ID_SINK_CHEST_PACK";
            }
            case AnalyticLogger.CoinsSpentReason.TrainingReset:
            {
                return "GPG_EVENT_ID_SINK_TRAINING_RESET";
            }
            
            // Reasons without a case throw ArgumentOutOfRangeException, and because callers only
            // reach this lookup when signed in, the exception surfaces only for authenticated
            // players.
            default:
            {
                throw new ArgumentOutOfRangeException("spentReason");
            }
        }
    }

    #endregion
}
