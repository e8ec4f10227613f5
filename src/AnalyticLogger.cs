/*
 * Collects gameplay, economy, error and asset-bundle loading events from across the game and
 * forwards them to a set of analytics back ends held in static arrays. A static constructor builds
 * the first back-end list once, adding a Localytics logger only for allowed countries;
 * AddLocalyticsSystem can add it later, after a purchase or when a paying player is refreshed.
 * Most public Log methods write a local Logger line, build a parameter dictionary (usually seeded
 * by CreatePlayerParameters with the logged-in player's profile) and pass it to LogEvent, which
 * sends it to every system while isEnabled is set. Coin income and spending also go to the
 * currency source-and-sink systems. Screen views go only to screen loggers, and in-app purchases
 * are also gated on isInProduction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Models;
using Dranera.PocketTroopers.Models.Basic;

using Dranera.PocketTroopers.Common;
using UnityEngine.SceneManagement;
using UnityEngine;

public static class AnalyticLogger
{
    public enum StarsSpentReason
    {
        SkillAdd,
        SkillLevelUp,
        SkillRepair,
        Chest,
		ChestPack,
        /// <summary>
        /// These aliases share the values of Chest and ChestPack, so reason.ToString() in
        /// LogStarsSpent yields a single name for each pair and the reported data cannot tell them
        /// apart.
        /// </summary>
        ChestShopPurchase = Chest,
        ChestShopPurchaseMultiple = ChestPack
    }

	public enum CashSpentReason
    {
        Recruit,
        UpgradePurchase,
        Training,
    }

    public enum CoinsSpentReason
    {
        Stars,
        Cash,
        ExtraStars,
        ExtraCash,
		RescanRecruits,
		HealingSpeedup,
		TrainingSpeedup,
        AirStrikeRefresh,
        ReanimationRefresh,
        HealingRefresh,
        Veterans,
        VipPurchase,
        ArsenalExtraSlots,
        ArmyRename,
        Chest,
        ChestPack,
        TrainingReset,
        /// <summary>
        /// BaseChestShopPurchase and BaseChestShopPurchaseMultiple reuse the values of Chest and
        /// ChestPack. LogCoinsSpent therefore reports one string per pair, and the currency sink
        /// systems receive the same enum value either way.
        /// </summary>
        BaseChestShopPurchase = Chest,
        BaseChestShopPurchaseMultiple = ChestPack
    }

    public enum StarsIncomeType
    {
        Purchase,
        ExtraStars,
        FriendHelp,
        MissionReward,
        VipCampaignReward,
        Chest,
        SkillSold
    }
	
    public enum CashIncomeType
    {
        Purchase,
        ExtraCash,
        MissionReward,
        VipCampaignReward,
        Chest,
        CashMachine
    }

	/// <summary>
	/// Unlike the stars and cash income types, values of this enum also reach the currency source
	/// systems, through LogCoinsIncome and LogPremiumCurrencyIncome.
	/// </summary>
	public enum CoinsIncomeType
	{
		InApp,
		Video,
		Defence,
		MissionReward,
		VipCampaignReward,
		Chest,
        SocialConnect,
        JoinCommunity,
	}

    private enum AppType
    {
        Default,
        Vk
    }

    /// <summary>
    /// LogLocalNotificationReceive and LogRemoteNotificationReceive send the same
    /// PushNotificationLaunch event; this value in the notificationType parameter is the only thing
    /// that tells them apart.
    /// </summary>
    private enum NotificationType
    {
        Local,
        Remote
    }

    public enum ReplaySource
    { 
        AfterAttack,
        BattleReports,
    }

    public enum SwitchResult
    {
        On,
        Off
    }

    public enum SpeedupType
    {
        Healing,
        Training
    }

    public enum SkillRepairType
    {
        ForFree,
        ForStars,
        ForAd,
        Coins,
        /// <summary>
        /// Stars and Ad alias ForStars and ForAd, so LogSkillRepair reports one name per value
        /// whichever alias the caller used; Coins has a value of its own.
        /// </summary>
        Stars = ForStars,
        Ad = ForAd
    }

    public enum RenameType
    {
        Free,
        Paid
    }

    /// <summary>
    /// LogScreen sends these member names verbatim through ToString, underscores included, so
    /// renaming a member changes the screen name the screen loggers receive.
    /// </summary>
    public enum ScreenName
    {
        Recruiting,
        HQ,
        Trooper_details,
        PvP_scanning,
        Battle,
        Result,
        Shop,
        Settings,
        Leaderboard_Local,
        Leaderboard_Global,
        Leaderboard_MyRank,
        Leaderboard_Friends,
        Battle_Reports_Defense,
        Battle_Reports_Attack,
    }

    public enum SocialButton
    {
        Facebook,
        Twitter,
        Vkontakte
    }

    public enum LeaderboardTab
    {
        MyRank,
        Global,
        Local,
        Friends
    }

    public enum RateUsAction
    {
        NoThanks,
        RateNow,
        Close
    }
    
    /// <summary>
    /// Format string for the PlayerPrefs key that LogTutorialCompleted uses to remember the event
    /// was sent. {0} is filled with the name from GetPlayerName, so all players whose name is empty
    /// share the key built from N/A.
    /// </summary>
    private const string TUTORIAL_COMPLETED_KEY = "TutorialCompeted_{0}";

	/// <summary>
	/// Separate collapsers for errors and exceptions. Each is queried with the message plus the
	/// stack trace, so an error and an exception with identical text are tracked independently.
	/// </summary>
	private static readonly LogCollapser errorLogCollapser = new LogCollapser();
	private static readonly LogCollapser exceptionLogCollapser = new LogCollapser();
    
    /// <summary>
    /// Per-scene load counts held in static memory for the current process only, so they start
    /// again at 1 after each app launch.
    /// </summary>
    private static readonly Dictionary<string, int> scenesLoadedCount = new Dictionary<string, int>();

	/// <summary>
	/// These arrays start empty. The static constructor and AddLocalyticsSystem replace them
	/// wholesale and never change them in place, so a loop already iterating an old array keeps its
	/// own snapshot.
	/// </summary>
	private static IScreenLogger[] screenLoggerSystems = new IScreenLogger[0];
	private static IAnalyticSystem[] analyticSystems = new IAnalyticSystem[0];
	private static ICurrencySourceAndSinkSystem[] currencySourceAndSinkSystems = new ICurrencySourceAndSinkSystem[0];
	/// <summary>
	/// Facebook events go directly through this logger rather than through analyticSystems.
	/// LogActivateApp and LogTutorialCompleted call it without consulting isEnabled.
	/// </summary>
	private static FacebookLogger facebookLogger;

	/// <summary>
	/// Read only by LogInAppPurchase; every other event is sent whatever this value is. The static
	/// constructor sets it to true, and SetIsProduction changes it.
	/// </summary>
	private static bool isInProduction;
	/// <summary>
	/// Master switch read by LogEvent, LogInAppPurchase and the premium currency helpers; when
	/// false, those paths write a local skip message instead of sending. LogScreen and the direct
	/// facebookLogger calls do not read it.
	/// </summary>
	private static bool isEnabled;
    
    /// <summary>
    /// Returns Default in every case, so each ApplicationType parameter sent by this class carries
    /// that value.
    /// </summary>
    private static AppType CurretAppType
    {
        get
        {
            return AppType.Default;
        }
    }

    /// <summary>
    /// Whole days since the configured project launch date, or -1 while the game configuration or
    /// its GameConfig is null. TimeSpan.Days truncates, so 2 days and 23 hours gives 2, and a
    /// launch date in the future gives zero or a negative count.
    /// </summary>
    private static int TimestampDays
    {
        get
        {
            if (GameContext.GameConfiguration != null && GameContext.GameConfiguration.GameConfig != null)
            {
                DateTime projectReleaseDate = GameContext.GameConfiguration.GameConfig.ProjectLaunchDate;
                return (DateTime.UtcNow - projectReleaseDate).Days;
            }
            else
            {
                return -1;
            }
        }
    }
    
    /// <summary>
    /// Months are approximated as 30-day blocks with integer division: 95 days since launch gives
    /// 3, and 29 days gives 0. The -1 sentinel matches TimestampDays when no configuration is
    /// loaded.
    /// </summary>
    private static int TimestampMonths
    {
        get
        {
            if (GameContext.GameConfiguration != null && GameContext.GameConfiguration.GameConfig != null)
            {
                DateTime projectReleaseDate = GameContext.GameConfiguration.GameConfig.ProjectLaunchDate;
                return (DateTime.UtcNow - projectReleaseDate).Days / 30;
            }
            else
            {
                return -1;
            }
        }
    }
    
    /// <summary>
    /// Days since launch divided by 7 with truncation, so 20 days gives 2; -1 when the
    /// configuration or its GameConfig is null.
    /// </summary>
    private static int TimestampWeeks
    {
        get
        {
            if (GameContext.GameConfiguration != null && GameContext.GameConfiguration.GameConfig != null)
            {
                DateTime projectReleaseDate = GameContext.GameConfiguration.GameConfig.ProjectLaunchDate;
                return (DateTime.UtcNow - projectReleaseDate).Days / 7;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Runs once, before the first use of any static member, so the first Log call triggers
    /// back-end setup. The device locale country decides whether a Localytics logger is added now;
    /// otherwise it is added only later through LogInAppPurchase or RefreshLoggerSystems.
    /// </summary>
    static AnalyticLogger()
    {
        var configProvider = new GameConfigProvider();
        var countryCode = DeviceLocationWrapper.GetDeviceLocaleCountryCode();
        Logger.Log(string.Format("Initializing analytics logger for country: " + countryCode), ClientLogTags.ANALYTIC_SYSTEM);

        // Replaces the dictionary created by the field initializer, which has already run by this
        // point, so the counts are empty at startup either way.
        scenesLoadedCount = new Dictionary<string, int>();

        #region ANALYTIC SYSTEMS
		// Flurry
		var flurryLogger = new FlurryLogger();
		// The Facebook logger lives outside analyticSystems and is kept in its own field for the
		// few events that call it directly.
		facebookLogger = new FacebookLogger();
		analyticSystems = new IAnalyticSystem[] {
			flurryLogger
		};
		
		// Screen Logger
        screenLoggerSystems = new IScreenLogger[0];
        #endregion

        #region CONDITIONAL ANALYTIC SYSTEMS
        // Country gate for Localytics at startup. AddLocalyticsSystem also registers the logger as
        // a screen logger, which is the only way screenLoggerSystems becomes non-empty.
        if (configProvider.IsLocalyticsAvailableForCountry(countryCode))
        {
            AddLocalyticsSystem();
        }

        // Currency source-and-sink logging is set up unconditionally, independent of the country
        // check above.
        AddCurrencySourceAndSinkSystems();

        #endregion

		// Both flags start on. A later call to SetIsProduction or Disable is not overwritten,
		// because calling either of them runs this constructor first.
		isInProduction = true;
		isEnabled = true;
	}

	#region PUBLIC METHODS

    /// <summary>
    /// Sets if analytics logger should send events to some production analytic services.
    /// </summary>
    /// <param name="isProduction">If set to <c>true</c> is production.</param>
    public static void SetIsProduction(bool isProduction)
	{
		Logger.Log(
            string.Format("Analytics logger is initialized with is production: {0}", isProduction), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
		// Affects only LogInAppPurchase; every other event still reaches the analytic systems when
		// this is false.
		isInProduction = isProduction;
	}

    /// <summary>
    /// Globally enable all logging. 
    /// </summary>
    public static void Enable()
	{
		// Writes the local line only on an actual state change, so repeated Enable calls are
		// silent. The flag is static and applies to the whole process.
		if (!isEnabled) {
			Logger.Log(
                "Analytics logger is enabled", 
				ClientLogTags.ANALYTIC_SYSTEM
			);
			isEnabled = true;
		}
	}

    /// <summary>
    /// Globally disables all logging.
    /// </summary>
    public static void Disable()
	{
		// Once this is off, LogEvent and the currency helpers drop events until Enable is called
		// again; nothing queues them for later delivery.
		if (isEnabled) {
			Logger.Log(
                "Analytics logger is disabled", 
				ClientLogTags.ANALYTIC_SYSTEM
			);
			isEnabled = false;
		}
	}

    /// <summary>
    /// Sends the Facebook activation event and a First App Launch event without player parameters,
    /// so it works before login. The Facebook call is made even while the logger is disabled.
    /// </summary>
    public static void LogActivateApp()
    {
        Logger.Log(string.Format("First App Launch"), ClientLogTags.ANALYTIC_SYSTEM);
        facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.AcitvateApp);
        var parameters = new Dictionary<string, string>();
        parameters.Add("ApplicationType", CurretAppType.ToString());
        LogEvent("First App Launch", parameters);
    }
    
    public static void LogUseFriendHelp()
    {
        var parameters = CreatePlayerParameters();
        Logger.Log(string.Format("Friends help Use"), ClientLogTags.ANALYTIC_SYSTEM);
        LogEvent("Friends help Use", parameters);
    }

    public static void LogBattle(BattleType battleType, BattleResult battleResult)
    {
        Logger.Log(string.Format("Battle result {0}", battleResult), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("battleType", battleType.ToString());
        parameters.Add("battleResult", battleResult.ToString());

        LogEvent("Battle", parameters);
    }

    public static void LogBattleSkip(BattleLocationName location)
    {
        Logger.Log(string.Format("Battle Skip"), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("location", location.ToString());

        LogEvent("BattleSkip", parameters);
    }

    public static void LogCampaignMissionPassed(int number)
    {
        Logger.Log(string.Format("Campaign Mission Passed {0}", number), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Mission number", number.ToString());
        LogEvent("Campaign mission passed", parameters);
    }

    /// <summary>
    /// Coin spending is reported twice: as a generic Coins Spent event to every analytic system,
    /// and through LogPremiumCurrencySpend as a sink to the currency systems. Each path checks
    /// isEnabled on its own.
    /// </summary>
    public static void LogCoinsSpent(CoinsSpentReason reason, int amount)
    {
        Logger.Log(string.Format("LogCoinsSpent  {0} {1}", amount, reason), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Spent reason", reason.ToString());
        parameters.Add("Amount", amount.ToString());
        LogEvent("Coins Spent", parameters);
        LogPremiumCurrencySpend(reason, amount);
    }

    public static void LogArmyRename(RenameType renameType, int coinsCost)
    {
        Logger.Log(string.Format("Log Army rename {0} {1}", renameType, coinsCost), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Rename type", renameType.ToString());
        parameters.Add("Cost", coinsCost.ToString());
        LogEvent("Army Rename", parameters);
    }

	public static void LogStarsSpent(StarsSpentReason reason, int amount)
	{
		Logger.Log(string.Format("LogStarsSpent  {0} {1}", amount, reason), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Spent reason", reason.ToString());
        parameters.Add("Amount", amount.ToString());
        LogEvent("Stars Spent", parameters);
	}

    /// <summary>
    /// equivCostInCoins is only passed through as a string; the caller computes it.
    /// </summary>
    public static void LogCashSpent(CashSpentReason reason, int amount, int equivCostInCoins)
    {
        Logger.Log(string.Format("Log Cash Spent. Amount: {0} reason: {1} cost in coins: {2}", amount, reason, equivCostInCoins), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Spent reason", reason.ToString());
        parameters.Add("Amount", amount.ToString());
		parameters.Add("EquivCostInCoins", equivCostInCoins.ToString());
        LogEvent("Cash Spent", parameters);
    }

    public static void LogSkillLevelUp(SkillRarity skillType, SkillName skillName, int cost)
    {
        Logger.Log(string.Format("Log Skill level up  type: {0} name: {1} cost: {2} ", skillType, skillName, cost), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Skill Name", skillName.ToString());
        parameters.Add("Skill Type", skillType.ToString());
        parameters.Add("Levelup cost", cost.ToString());
        LogEvent("Skill level-up", parameters);
    }
    
    public static void LogSkillRepair(SkillRarity skillType, SkillName skillName, SkillRepairType repairType, int cost)
    {
        Logger.Log(
            string.Format("Log Skill repair.  Type: {0} Name: {1} Cost: {2} Repair type: {3}", skillType, skillName, cost, repairType),
            ClientLogTags.ANALYTIC_SYSTEM
        );

		var parameters = CreatePlayerParameters();
        parameters.Add("Skill Name", skillName.ToString());
        parameters.Add("Skill Type", skillType.ToString());
        parameters.Add("Repair cost", cost.ToString());
        parameters.Add("Repair type", repairType.ToString());
        LogEvent("Skill repair", parameters);
    }

    /// <summary>
    /// Uses a fresh dictionary instead of CreatePlayerParameters, so the event carries only the
    /// cutscene index and ApplicationType even when a player is logged in.
    /// </summary>
    public static void LogCutScenePlayed(int sceneIndex)
    {
        Logger.Log(string.Format("Cut Sceme Played"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = new Dictionary<string, string>();
        parameters.Add("CutScene index", sceneIndex.ToString());
        parameters.Add("ApplicationType", CurretAppType.ToString());
        LogEvent("Cut Sceme Played", parameters);
    }

    /// <summary>
    /// Player parameters are added first, then the caller's extras, then logString and stackTrace.
    /// Dictionary.Add throws on a duplicate key, so additionalParams must not reuse a profile key
    /// such as PlayerID or the names logString and stackTrace. It must also not be null, since it
    /// is enumerated directly.
    /// </summary>
    public static void LogDebugInfo(string logMessage, Dictionary<string, string> additionalParams)
    {
		var parameters = CreatePlayerParameters();

		foreach (var param in additionalParams) {
			parameters.Add(param.Key, param.Value);
		}

		parameters.Add("logString", logMessage);
		// The stack trace is captured inside LogDebugInfo, so its top frames belong to this method
		// rather than to the caller.
		parameters.Add("stackTrace", UnityEngine.StackTraceUtility.ExtractStackTrace());

		LogEvent("Debug", parameters);
        
        // Unlike most methods here, the local log line is written after the event has been
        // dispatched.
        Logger.Log("Debug: " + logMessage, ClientLogTags.ANALYTIC_SYSTEM);
    }
    
    /// <summary>
    /// Like LogCutScenePlayed, this event sends no player profile fields, only ApplicationType.
    /// </summary>
    public static void LogDemoBattlePassed()
    {
        Logger.Log(string.Format("Demo battle passed"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = new Dictionary<string, string>();
        parameters.Add("ApplicationType", CurretAppType.ToString());
        LogEvent("Demo battle passed", parameters);
    }

    /// <summary>
    /// Reports only when errorLogCollapser.IsNewLog returns true for the message and stack trace
    /// joined without a separator; otherwise neither the local line nor the event is written.
    /// </summary>
    public static void LogError(string logString, string stackTrace)
    {
		if (errorLogCollapser.IsNewLog(logString + stackTrace))
		{
			Logger.Log(
				string.Format("Error: {0}, stack trace: {1}", logString, stackTrace), 
				ClientLogTags.ANALYTIC_SYSTEM
			);

			var parameters = CreatePlayerParameters();
			parameters.Add("logString", logString);
			parameters.Add("stackTrace", stackTrace);

			LogEvent("Error", parameters);
		}
    }

    /// <summary>
    /// Same flow as LogError but with its own collapser, so the same text can be reported once as
    /// an error and once as an exception.
    /// </summary>
    public static void LogException(string logString, string stackTrace)
    {
		if (exceptionLogCollapser.IsNewLog(logString + stackTrace))
		{
			Logger.Log(
				string.Format("Exception: {0}, stack trace: {1}", logString, stackTrace), 
				ClientLogTags.ANALYTIC_SYSTEM
			);

			var parameters = CreatePlayerParameters();
			parameters.Add("logString", logString);
			parameters.Add("stackTrace", stackTrace);

			LogEvent("Exception", parameters);
		}
    }

    /// <summary>
    /// Only a Facebook connection produces an event; every other network falls into the empty
    /// default branch and is neither logged locally nor sent.
    /// </summary>
    public static void LogSocialNetworkConnected(SocialNetworkName socialNetworkName)
    {
        switch (socialNetworkName)
        {
            case SocialNetworkName.Facebook:
                Logger.Log(string.Format("FacebookConnected"), ClientLogTags.ANALYTIC_SYSTEM);
                var parameters = CreatePlayerParameters();
                LogEvent("FacebookConnected", parameters);
                break;
            default:
                break;
        }
    }

    public static void LogFacebookFriendsInvite(int invitedFriendsCount)
    {
        Logger.Log(string.Format("LogFacebookFriendsInvite count: {0}", invitedFriendsCount), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Number of invited friends", invitedFriendsCount.ToString());
        LogEvent("Facebook friends invite", parameters);
    }

    public static void LogFriendHelpReward(int starsAmount)
    {
        Logger.Log(string.Format("LogFriendHelpReward starsAmount: {0}", starsAmount), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Amount", starsAmount.ToString());
        LogEvent("Friend Help Reward", parameters);
    }

    public static void LogRecordVideo()
    {
        Logger.Log(string.Format("LogRecordVideo"), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        LogEvent("Record Video", parameters);
    }

    /// <summary>
    /// The flag is reported as the strings On and Off rather than as True or False.
    /// </summary>
    public static void LogAutoRecord(bool autoRecordEnabled)
    {
        Logger.Log(string.Format("LogAutoRecord enabled: {0}", autoRecordEnabled), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Status", autoRecordEnabled ? "On" : "Off");
        LogEvent("Auto Record", parameters);
    }

    /// <summary>
    /// The only method gated on isInProduction, and that check comes before isEnabled, so a
    /// non-production build logs a warning and returns even when the logger is enabled. Unlike
    /// LogEvent, it chooses a call per system.
    /// </summary>
    public static void LogInAppPurchase(string transactionID, string productId, string productName, InAppPurchaseContentType inAppPurchaseType)
	{
		if (!isInProduction) {
			Logger.LogWarning(
                string.Format("Skipping event {0}. Application is not in the production mode.", "In-app Purchase"), 
				ClientLogTags.ANALYTIC_SYSTEM
			);
			return;
		}
		if (!isEnabled) {
			Logger.Log(
                string.Format("Skipping event {0}. Analytics logger is disabled", "In-app Purchase"), 
				ClientLogTags.ANALYTIC_SYSTEM
			);
			return;
		}
		Logger.Log(string.Format("In-app Purchase: {0}", productName), ClientLogTags.ANALYTIC_SYSTEM);
        // A purchase registers the Localytics logger if it is not present yet, regardless of the
        // country check in the static constructor. The logger is then included in the loop below
        // for this same purchase.
        AddLocalyticsSystem();

		var parameters = CreatePlayerParameters();
		parameters.Add("productName", productName);
        parameters.Add("ProductID", productId);
		parameters.Add("productType", inAppPurchaseType.ToString());
        // USD price from the purchase configuration. A product ID not listed there gives 0, and
        // the purchase is still reported.
        double productPrice = GetProductPrice(productId);

        foreach (var analyticSystem in analyticSystems)
        {
            // A system implementing IEcommerceAnalyticSystem receives LogPurchase with the price
            // instead of the generic In-app Purchase event, not in addition to it.
            var ecommerceSystem = analyticSystem as IEcommerceAnalyticSystem;
            if (ecommerceSystem != null)
            {
                ecommerceSystem.LogPurchase(transactionID, productName, productId, productPrice, parameters);
            }
            else
            {
                analyticSystem.LogEventWithParameters("In-app Purchase", parameters);
            }
        }
		
		// Sent after all analytic systems, and only when both gates above passed.
		facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.InAppPurchase);
	}

    public static void LogInBattleSkill(BattlePreparationMode mode)
    {
        Logger.Log(string.Format("Battle skill used  {0}", mode), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Used skill", mode.ToString());
        LogEvent("Battle skill used", parameters);
    }

	public static void LogInBattleSkillRefresh(BattlePreparationMode mode)
    {
        Logger.Log(string.Format("Battle skill refresh  {0}", mode), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Refreshed skill", mode.ToString());
        LogEvent("Battle skill refresh", parameters);
    }

    public static void LogInviteFriend()
    {
        var parameters = CreatePlayerParameters();
        Logger.Log(string.Format("Invite Friend"), ClientLogTags.ANALYTIC_SYSTEM);
        LogEvent("Invite Friend", parameters);
    }

    public static void LogLeaderboard(LeaderboardTab tab)
    {
        Logger.Log(string.Format("Leaderboard"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("TabName", tab.ToString());
        LogEvent("Leaderboard", parameters);
    }

    public static void LogLevelUp(SoldierClass sClass, int level)
    {
        Logger.Log(string.Format("LevelUp"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("class", sClass.ToString());
        parameters.Add("level", level.ToString());
        LogEvent("LevelUp", parameters);
    }

    public static void LogLocalNotificationReceive(string notification)
    {
        Logger.Log(string.Format("PushNotificationLaunch"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("notificationType", NotificationType.Local.ToString());
        LogEvent("PushNotificationLaunch", parameters);
    }

    public static void LogLogin()
    {
        Logger.Log(string.Format("Login"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("Login", parameters);
    }

    public static void LogMusicOff()
    {
        Logger.Log("MusicOff", ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("MusicOff", parameters);
    }

    public static void LogSoundFxOff()
    {
        Logger.Log("SoundFXOff", ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("SoundFXOff", parameters);
    }

	/// <summary>
	/// originalCost and costInCoins default to 0, so a caller that omits them reports 0 rather than
	/// leaving the fields out.
	/// </summary>
	public static void LogProductPurchase(string productType, string productName, int productLevel, int originalCost = 0, int costInCoins = 0)
    {
		Logger.Log(
			string.Format("LogProductPurchase ShopProductType: {0} {1} {2}", productType, productName, productLevel), 
			ClientLogTags.ANALYTIC_SYSTEM
		);

        var parameters = CreatePlayerParameters();
        parameters.Add("productType", productType);
        parameters.Add("productName", productName);
        parameters.Add("productLevel", productLevel.ToString());
		parameters.Add("productOriginalCost", originalCost.ToString());
		parameters.Add("productEquivCostInCoins", costInCoins.ToString());

        LogEvent("ShopPurchase", parameters);
    }
    
    public static void LogRateUsAction(RateUsAction action)
    {
        Logger.Log(string.Format("RateUs"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("action", action.ToString());
        LogEvent("RateUs", parameters);
    }

    public static void LogRecruitRefresh()
    {
        Logger.Log(string.Format("Refresh recruits"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("Refresh recruits", parameters);
    }

    public static void LogRemoteNotificationReceive(string notification)
    {
        Logger.Log(string.Format("PushNotificationLaunch"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("notificationType", NotificationType.Remote.ToString());
        LogEvent("PushNotificationLaunch", parameters);
    }

    public static void LogReplay(ReplaySource source)
    {
        Logger.Log(string.Format("Replay"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("source", source.ToString());
        LogEvent("Replay", parameters);
    }
    
    /// <summary>
    /// The event name embeds the scene name, so each scene becomes a separate event. For example,
    /// the third load in this process of a scene named Battle sends Scene Loaded Battle with Number
    /// of loads 3.
    /// </summary>
    public static void LogSceneLoaded()
    {
        Logger.Log("Scene Loaded", ClientLogTags.ANALYTIC_SYSTEM);

        var activeSceneName = SceneManager.GetActiveScene().name;
        // Increments the in-memory counter as a side effect, so every call to LogSceneLoaded adds
        // one to the active scene's count.
        int loadsCount = GetNumberOfLoads(activeSceneName);
        var parameters = CreatePlayerParameters();
        parameters.Add("Number of loads", loadsCount.ToString());
        
        var eventName = string.Format("Scene Loaded {0}", activeSceneName);
        
        LogEvent(eventName, parameters);
    }

    /// <summary>
    /// Goes only to screenLoggerSystems, which stays empty until AddLocalyticsSystem runs, and does
    /// not consult isEnabled.
    /// </summary>
    public static void LogScreen(ScreenName screenName)
    {
        Logger.Log(string.Format("Log Screen: {0}", screenName), ClientLogTags.ANALYTIC_SYSTEM);
		
		foreach (IScreenLogger screenLoggerSystem in screenLoggerSystems)
        {
            screenLoggerSystem.LogScreen(screenName.ToString());
        }
	}

    public static void LogShopOpened()
    {
        Logger.Log(string.Format("ShopOpened"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("ShopOpened", parameters);
    }

    public static void LogSkillAdded()
    {
        Logger.Log(string.Format("Skill Added"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("Skill Added", parameters);
    }
    
	public static void LogSkillMerged(int mergedSkillLevel)
    {
        Logger.Log(string.Format("Skill Merged"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("skillLevel", mergedSkillLevel.ToString());
        LogEvent("Skills Merged", parameters);
    }

	public static void LogSkillSold(int skillLevel, string skillName)
    {
        Logger.Log(string.Format("Skill Sold"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("skillLevel", skillLevel.ToString());
		parameters.Add("skillName", skillName);
        LogEvent("Skill Sold", parameters);
    }

    public static void LogSpeedUpPurchase(SpeedupType type, int cost)
    {
        Logger.Log(string.Format("Speed Up Purchase  {0}", type), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("SpeedUp type", type.ToString());
        parameters.Add("Cost", cost.ToString());
        LogEvent("Speed Up Purchase", parameters);
    }

    public static void LogStartTraining(int trainingStep, int equivCostInCoins)
    {
        Logger.Log(string.Format("Start training"), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("Training step", trainingStep.ToString());
        parameters.Add("EquivCostInCoins", equivCostInCoins.ToString());
        LogEvent("Start training", parameters);
    }

	public static void LogStatUp(BaseParameter param, int level)
    {
        Logger.Log(string.Format("StatUp"), ClientLogTags.ANALYTIC_SYSTEM);

        var parameters = CreatePlayerParameters();
        parameters.Add("stat", param.ToString());
        parameters.Add("level", level.ToString());
        LogEvent("StatUp", parameters);
    }

    public static void LogSuccessfulRegistration()
    {
        Logger.Log(string.Format("Successful Registration"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("Registration", parameters);
    }

    public static void LogTauntPlay(TauntName taunt)
    {
        Logger.Log(string.Format("TauntPlay"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("taunt", taunt.ToString());
        LogEvent("TauntPlay", parameters);
    }

    public static void LogTauntSkip(TauntName taunt)
    {
        Logger.Log(string.Format("TauntSkip"), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        parameters.Add("taunt", taunt.ToString());
        LogEvent("TauntSkip", parameters);
    }

    public static void LogTrooperPurchase(int soldiersCount)
    {
        Logger.Log(string.Format("TrooperPurchase: {0}", soldiersCount), ClientLogTags.ANALYTIC_SYSTEM);
        var parameters = CreatePlayerParameters();
        LogEvent("TrooperPurchase", parameters);
    }

	/// <summary>
	/// Guarded by a PlayerPrefs flag keyed on the player name, so the event is sent at most once
	/// per name on a device. When GameContext.Game or its Player is null, nothing happens.
	/// </summary>
	public static void LogTutorialCompleted()
    {
		if (GameContext.Game != null && GameContext.Game.Player != null)
        {
			string eventKey = GetTutorialEventKey(GameContext.Game.Player);
			if (!PlayerPrefs.HasKey(eventKey))
            {
                Logger.Log(string.Format("Tutorial Complete"), ClientLogTags.ANALYTIC_SYSTEM);
				// The flag is written before the events are dispatched and regardless of
				// isEnabled, so a completion logged while disabled is not sent later.
				PlayerPrefs.SetInt(eventKey, 1);
				facebookLogger.LogFacebookEvent(FacebookLogger.FacebookEventName.TutorialComplete);
                var parameters = CreatePlayerParameters();
                LogEvent("Tutorial Complete", parameters);
            }
        }         
    }
    
	/// <summary>
	/// costInCash and costInCoins default to 0; the local line shows only the product type, name
	/// and level, while the event carries all five fields.
	/// </summary>
	public static void LogUpgradePurchase(RoomImprovementName upgradeName, int upgradeLevel, RoomName upgradeType, int costInCash = 0, int costInCoins = 0)
    {
		Logger.Log(
			string.Format("LogUpgradePurchase ShopProductType: {0} {1} {2}", ShopProductType.Upgrade, upgradeName, upgradeLevel), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
		
        var parameters = CreatePlayerParameters();
        parameters.Add("upgradeType", upgradeType.ToString());
        parameters.Add("upgradeName", upgradeName.ToString());
        parameters.Add("upgradeLevel", upgradeLevel.ToString());
		parameters.Add("upgradeCostInCash", costInCash.ToString());
		parameters.Add("upgradeEquivCostInCoins", costInCoins.ToString());
        LogEvent("UpgradePurchase", parameters);
    }

    public static void LogGoldMultiplierAdvertisementAccept(double multiplierValue, string context, int contextAdvertismentsCount)
    {
        var parameters = CreatePlayerParameters();
        parameters.Add("AdsContext", context);
        parameters.Add("ContextAdsCount", contextAdvertismentsCount.ToString());
        LogEvent("GoldMultiplierAds", parameters);
    }

    public static void LogVeteranPurchase(SoldierClass soldierClass, int soldierLevel)
    {
        Logger.Log(
			string.Format("LogVeteranPurchase soldierClass: {0}  soldierLevel : {1}", soldierClass, soldierLevel), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
        var parameters = CreatePlayerParameters();
        parameters.Add("SoldierClass", soldierClass.ToString());
        parameters.Add("SoldierLevel", soldierLevel.ToString());
        LogEvent("Veteran Purchase", parameters);
    }
    
    public static void LogChestPurchase(string chestId, decimal price)
    {
		Logger.Log(
			string.Format("LogChestPurchase chestId: {0}  price : {1}", chestId, price), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
		
        var parameters = CreatePlayerParameters();
        parameters.Add("Chests ID", chestId);
        parameters.Add("Price", price.ToString());
        LogEvent("Chest Purchase", parameters);
    }

	/// <summary>
	/// As with LogCoinsSpent, income is reported both as a Coins income event and as a source to
	/// the currency systems.
	/// </summary>
	public static void LogCoinsIncome(CoinsIncomeType coinsIncomeType, int amount)
	{
		Logger.Log(
			string.Format("LogCoinsIncome coinsIncomeType: {0}  amount : {1}", coinsIncomeType, amount), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
		
		var parameters = CreatePlayerParameters();
		parameters.Add("Type", coinsIncomeType.ToString());
		parameters.Add("Amount", amount.ToString());
		LogEvent("Coins income", parameters);
        LogPremiumCurrencyIncome(coinsIncomeType, amount);
	}

	public static void LogStarsIncome(StarsIncomeType starsIncomeType, int amount)
	{
		Logger.Log(
			string.Format("LogStarsIncome starsIncomeType: {0}  amount : {1}", starsIncomeType, amount), 
			ClientLogTags.ANALYTIC_SYSTEM
		);

        var parameters = CreatePlayerParameters();
		parameters.Add("Type", starsIncomeType.ToString());
		parameters.Add("Amount", amount.ToString());
		LogEvent("Stars income", parameters);
	}
	
	public static void LogCashIncome(CashIncomeType cashIncomeType, int amount)
	{
		Logger.Log(
			string.Format("LogCashIncome cashIncomeType: {0}  amount : {1}", cashIncomeType, amount), 
			ClientLogTags.ANALYTIC_SYSTEM
		);
		
		var parameters = CreatePlayerParameters();
        parameters.Add("Type", cashIncomeType.ToString());
        parameters.Add("Amount", amount.ToString());
        // Converts the cash amount to its coin equivalent using resource pricing based on today's
        // cash income. DayIncomeCash is rounded with Math.Round, which rounds halves to even:
        // 1234.5 becomes 1234 and 1235.5 becomes 1236. GameContext.Game.Player is read directly,
        // so a game and a player must be present.
        var configProvider = new GameConfigProvider();
        var player = GameContext.Game.Player;
        int currentIncome = (int)Math.Round(player.StrongBox.DayIncomeCash);
        int coinsAmount = configProvider.GetResourcePrice(PlayerResourceType.Cash, amount, currentIncome).Real;
        parameters.Add("Equiv. in coins", coinsAmount.ToString());
        LogEvent("Cash income", parameters);
	}

    public static void LogTrainingsReset(int price, int trainingsCount)
    {
        Logger.Log(
            string.Format("LogTrainingsReset price: {0}  trainingsCount : {1}", price, trainingsCount), 
            ClientLogTags.ANALYTIC_SYSTEM
        );
        
        var parameters = CreatePlayerParameters();
        parameters.Add("Price", price.ToString());
        parameters.Add("Trainings count", trainingsCount.ToString());
        LogEvent("Trainings Reset", parameters);
    }

	/// <summary>
	/// Sends Engaged only when the battle count equals exactly 25; at 24 or 26 nothing happens, and
	/// each call made while the count is 25 sends the event again.
	/// </summary>
	public static void TryLogEngaged(Player player)
	{
		AssertUtils.NotNull(player, "player");
		int attacksCount = GetPlayerBattlesCount(player);
		if (attacksCount == 25) {
			Logger.Log(
				string.Format("Log Engaged: battles count = {0}", attacksCount), 
				ClientLogTags.ANALYTIC_SYSTEM
			);
			var parameters = CreatePlayerParameters();
			LogEvent("Engaged", parameters);
		}
	}

	#endregion
	
	#region PUBLIC LOADING METHODS
	
	/// <summary>
	/// Loading events build their own explicit dictionaries, or use none, and never include player
	/// profile fields. Booleans such as isCarrierDataNetworkType are sent as True or False.
	/// </summary>
	public static void LogAssetBundleManagerStarted()
	{
		Logger.Log(string.Format("LogAssetBundleManagerStarted"), ClientLogTags.ANALYTIC_SYSTEM);
		
		LogEvent("AssetBundleManagerStarted");
	}
	
	public static void LogStartDownloadingAssetBundlesConfiguration(string url)
	{
		Logger.Log(string.Format("LogStartDownloadingAssetBundlesConfiguration: url = {0}", url), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "url", url}
		};
		LogEvent("StartDownloadingAssetBundlesConfiguration", parameters);
	}
	
	public static void LogAssetBundlesConfigurationDownloaded(string url, int bundlesVersion)
	{
		Logger.Log(string.Format("LogAssetBundlesConfigurationDownloaded: url = {0}, bundlesVersion = {1}", url, bundlesVersion), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "url", url},
			{ "bundlesVersion", bundlesVersion.ToString()}
		};
		LogEvent("AssetBundlesConfigurationDownloaded", parameters);
	}
	
	public static void LogErrorLoadingAssetBundlesConfiguration(string message, string url)
	{
		Logger.Log(string.Format("LogErrorLoadingAssetBundlesConfiguration: message = {0}, url = {1}", message, url), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "message", message},
			{ "url", url}
		};
		LogEvent("ErrorLoadingAssetBundlesConfiguration", parameters);
	}
	
	public static void LogAllAssetBundlesAlreadyCached()
	{
		Logger.Log(string.Format("LogAllAssetBundlesAlreadyCached"), ClientLogTags.ANALYTIC_SYSTEM);
		
		LogEvent("AllAssetBundlesAlreadyCached");
	}
	
	public static void LogNeedToDownloadAssetBundles(bool isCarrierDataNetworkType, int count)
	{
		Logger.Log(string.Format("LogNeedToDownloadAssetBundles: count = {0}, isCarrierDataNetworkType = {1}", count, isCarrierDataNetworkType), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "isCarrierDataNetworkType", isCarrierDataNetworkType.ToString()},
			{ "count", count.ToString()}
		};
		LogEvent("NeedToDownloadAssetBundles", parameters);
	}
	
	public static void LogStartDownloadingAssetBundles(bool isCarrierDataNetworkType, int count)
	{
		Logger.Log(string.Format("LogStartDownloadingAssetBundles: isCarrierDataNetworkType = {0}, count = {1}", isCarrierDataNetworkType, count), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "isCarrierDataNetworkType", isCarrierDataNetworkType.ToString()},
			{ "count", count.ToString()}
		};
		LogEvent("StartDownloadingAssetBundles", parameters);
	}
	
	public static void LogAllAssetBundlesDownloaded(bool isCarrierDataNetworkType)
	{
		Logger.Log(string.Format("LogAllAssetBundlesDownloaded: isCarrierDataNetworkType = {0}", isCarrierDataNetworkType), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "isCarrierDataNetworkType", isCarrierDataNetworkType.ToString()}
		};
		LogEvent("AllAssetBundlesDownloaded", parameters);
	}
	
	public static void LogErrorLoadingAssetBundles(string message, bool isCarrierDataNetworkType, string url)
	{
		Logger.Log(string.Format("LogErrorLoadingAssetBundles: message = {0}, isCarrierDataNetworkType = {1}, url = {2}", message, isCarrierDataNetworkType, url), ClientLogTags.ANALYTIC_SYSTEM);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ "message", message},
			{ "isCarrierDataNetworkType", isCarrierDataNetworkType.ToString()},
			{ "url", url}
		};
		LogEvent("ErrorLoadingAssetBundles", parameters);
	}

	#endregion

	#region PRIVATE METHODS
	
	/// <summary>
	/// Adds the Localytics logger once the player has any recorded IAP spend, and never removes it.
	/// For example, an IAPTotalUSD of 4.99 adds it, while 0 leaves the systems unchanged.
	/// </summary>
	public static void RefreshLoggerSystems(Player player)
    {
        AssertUtils.NotNull(player, "player");
        if (GetPlayerIAPTotal(player) > 0)
        {
            AddLocalyticsSystem();
        }
    }
		
	#region ANALYTIC LOGGER ACCESSORS

	/// <summary>
	/// Builds a fresh dictionary on every call, so callers can Add their own keys, as long as those
	/// keys are not already used here, because Dictionary.Add would throw. With no game, no player
	/// or a player who is not logged in, the dictionary is empty and events carry only their own
	/// fields.
	/// </summary>
	private static Dictionary<string, string> CreatePlayerParameters()
	{
		if (GameContext.Game !=null && GameContext.Game.Player != null && GameContext.Game.Player.IsLoggedIn) {

			Player player = GameContext.Game.Player;

			// BattlesCount is bucketed by ArrangeAttackCount and PlayerRating passes through
			// Maths.ClosestLower. The IAP figures, day and week counts and timestamps are raw
			// values converted with ToString, so float and double formatting follows the current
			// culture.
			return new Dictionary<string, string>() {
				{ "GroupID", GetPlayerGroupName(player) },
				{ "PlayerID", GetPlayerName(player) },
				{ "BattlesCount", ArrangeAttackCount(GetPlayerBattlesCount(player)).ToString() },
				{ "PlayerRating", GetPlayerRating(player).ToString() },
				{ "TroopersCount", GetPlayerTroopersCount(player).ToString() },
				{ "IAP_avg_rate", GetPlayerIAPAvgRate(player).ToString() },
				{ "IAP_total", GetPlayerIAPTotal(player).ToString() },
				{ "IAP_count", GetPlayerIAPCount(player).ToString() },
				{ "DaysPassed", GetPlayerDaysPassed(player).ToString() },
				{ "WeeksPassed", GetPlayerWeeksPassed(player).ToString() },
				{ "Timestamp_days", TimestampDays.ToString() },
				{ "Timestamp_weeks", TimestampWeeks.ToString() },
				{ "Timestamp_months", TimestampMonths.ToString() },
				{ "CampaignMissionsPassed", GetCampaignMissionsPassed(player).ToString() },
                { "ApplicationType", CurretAppType.ToString() },
                { "TrainingSpaceLevel", GetTrainingSpaceLevel(player).ToString() },
                { "StrongBoxLevel", GetStrongBoxLevel(player).ToString()},
                { "FB connected", GetIsFbConnected(player).ToString() },
                { "MultiplierValue", GetMultiplierValue(player).ToString() },
			};
		} else {
			return new Dictionary<string, string>();
		}
	}

    /// <summary>
    /// Rounds the attack count up to the nearest threshold: 0 or less gives 0, 3 gives 5, 7 gives
    /// 10, 26 gives 50, and anything above 1000 is capped at 1000. Thresholds are checked in
    /// ascending order, so the first one not below the count wins.
    /// </summary>
    private static int ArrangeAttackCount(int attacksCount)
    {
        var thresholdLevels = new int[] { 0, 5, 10, 25, 50, 100, 150, 250, 500, 1000 };
        int lastLevel = 1000;
        foreach (int thresholdLevel in thresholdLevels)
        {
            if (attacksCount <= thresholdLevel)
            {
                return thresholdLevel;
            }
        }
        return lastLevel;
    }
	
	private static int GetCampaignMissionsPassed(Player player)
	{
		AssertUtils.NotNull(player, "player");
		
		// If the campaign was not initialized, reading the current mission index would fail,
		// so zero is reported instead.
		if (player.Campaign.IsInitialized)
		{
			return player.Campaign.CurrentMissionIndex;
		}
		else
		{
			return 0;	
		}
	}

    private static string GetPlayerGroupName(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return player.Group;
	}

	private static int GetPlayerBattlesCount(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return player.AttacksCount;
	}

    /// <summary>
    /// Whole UTC days since registration; TimeSpan.Days truncates, so 6 days and 20 hours gives 6.
    /// </summary>
    private static int GetPlayerDaysPassed(Player player)
	{
		AssertUtils.NotNull(player, "player");
		DateTime registrationTime = player.RegistrationDate;
		return (DateTime.UtcNow - registrationTime).Days;
	}

    /// <summary>
    /// Average spend per purchase in USD, computed in decimal and then narrowed to float; a total
    /// of 9.98 over 2 purchases gives 4.99. When HasPurchases is false, the result stays 0.
    /// </summary>
    private static float GetPlayerIAPAvgRate(Player player)
	{
		AssertUtils.NotNull(player, "player");
        decimal averageIAP = 0;
        if (player.HasPurchases) {
            averageIAP = player.IAPTotalUSD / player.IAPCount;
        }
		return (float)averageIAP;
	}

	private static int GetPlayerIAPCount(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return player.IAPCount;
	}
	
	private static float GetPlayerIAPTotal(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return (float)player.IAPTotalUSD;
	}

	/// <summary>
	/// Null or empty names become N/A, and that value is what PlayerID and the tutorial PlayerPrefs
	/// key then use.
	/// </summary>
	private static string GetPlayerName(Player player)
	{
		AssertUtils.NotNull(player, "player");
		var playerName = player.Name.Value;
		return !string.IsNullOrEmpty(playerName) ? playerName : "N/A";
	}

	private static int GetPlayerRating(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return Maths.ClosestLower(player.GameRating, 100);
	}

	private static int GetPlayerTroopersCount(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return player.Army.Soldiers.Length;
	}

    private static int GetPlayerWeeksPassed(Player player)
	{
		AssertUtils.NotNull(player, "player");
		DateTime registrationTime = player.RegistrationDate;
		return (DateTime.UtcNow - registrationTime).Days / 7;
	}
    
    /// <summary>
    /// Returns 0 when GetImprovement finds no StrongBox, so a missing improvement and level 0 look
    /// the same in the report.
    /// </summary>
    private static int GetStrongBoxLevel(Player player)
    {
        AssertUtils.NotNull(player, "player");
        var militaryBase = player.MilitaryBase;
        var building = militaryBase.GetImprovement(RoomImprovementName.StrongBox);
        if (building != null)
        {
            return building.Level;
        }
        else
        {
            return 0;
        }
    }
    
    /// <summary>
    /// Same lookup as GetStrongBoxLevel, for the training space, with 0 when GetImprovement returns
    /// null.
    /// </summary>
    private static int GetTrainingSpaceLevel(Player player)
    {
        AssertUtils.NotNull(player, "player");
        var militaryBase = player.MilitaryBase;
        var building = militaryBase.GetImprovement(RoomImprovementName.TrainingSpace);
        if (building != null)
        {
            return building.Level;
        }
        else
        {
            return 0;
        }
    }

    private static bool GetIsFbConnected(Player player)
    {
        AssertUtils.NotNull(player, "player");
        return player.SocialConnections.IsConnected(SocialNetworkName.Facebook);
    }
    
    private static double GetMultiplierValue(Player player)
    {
        AssertUtils.NotNull(player, "player");
        return player.RevenueMultiplier.GoldMultiplierValue;
    }

    /// <summary>
    /// Increments and returns the count for the scene: the first call for a name returns 1, the
    /// second returns 2. Names are compared with the dictionary's default case-sensitive ordinal
    /// comparer.
    /// </summary>
    private static int GetNumberOfLoads(string sceneName)
    {
        if (scenesLoadedCount.ContainsKey(sceneName))
        {
            scenesLoadedCount[sceneName] = scenesLoadedCount[sceneName] + 1;
        }
        else
        {
            scenesLoadedCount[sceneName] = 1;
        }
        var result = scenesLoadedCount[sceneName];
        return result;
    }

    /// <summary>
    /// Linear search of the configured purchases for the first matching product ID; a missing ID
    /// yields 0 rather than an error. GameContext.GameConfiguration must be loaded before this
    /// runs.
    /// </summary>
    private static double GetProductPrice(string productId)
    {
        var productList = GameContext.GameConfiguration.Purchases;
        var purchase = productList.FirstOrDefault((purchase1) => purchase1.ProductId == productId);
        double price = (purchase != null) ? Convert.ToDouble(purchase.PriceUSD) : 0;
        return price;
    }

	/// <summary>
	/// For a player named Rookie, the key is TutorialCompeted_Rookie.
	/// </summary>
	private static string GetTutorialEventKey(Player player)
	{
		AssertUtils.NotNull(player, "player");
		return string.Format(TUTORIAL_COMPLETED_KEY, GetPlayerName(player));
	}

	#endregion

	#region LOGGER METHODS
	
	/// <summary>
	/// Both LogEvent overloads check isEnabled, so this one only supplies an empty dictionary, and
	/// the skip message is the same either way.
	/// </summary>
	private static void LogEvent(string eventName)
    {
		if (isEnabled) {
        	LogEvent(eventName, new Dictionary<string, string>());
		} else {
			Logger.Log(
                string.Format("Skipping event {0}. Analytics logger is disabled", eventName), 
				ClientLogTags.ANALYTIC_SYSTEM
			);
		}
    }

    /// <summary>
    /// Sends the event to every analytic system in array order, passing the same dictionary to
    /// each. An exception thrown by one system stops the loop and propagates to the caller.
    /// </summary>
    private static void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
		if (isEnabled) {
			foreach (var analyticSystem in analyticSystems)
            {
                analyticSystem.LogEventWithParameters(eventName, parameters);
            }
		} else {
			Logger.Log(
                string.Format("Skipping event {0}. Analytics logger is disabled", eventName), 
				ClientLogTags.ANALYTIC_SYSTEM
			);
		}
	}

    /// <summary>
    /// Reached only from LogCoinsIncome; the income type goes to each currency system as the enum
    /// value, not as a string.
    /// </summary>
    private static void LogPremiumCurrencyIncome(CoinsIncomeType coinsIncomeType, int amount)
    {
        if (isEnabled)
        {
            foreach (var analyticSystem in currencySourceAndSinkSystems)
            {
                analyticSystem.LogCoinsSource(coinsIncomeType, amount);
            }
        }
        else
        {
            Logger.Log(
                "Skipping CurrencyIncome event. Analytics logger is disabled",
                ClientLogTags.ANALYTIC_SYSTEM
            );
        }
    }

    /// <summary>
    /// Counterpart for spending, reached only from LogCoinsSpent; it repeats the isEnabled check
    /// independently of the one in LogEvent.
    /// </summary>
    private static void LogPremiumCurrencySpend(CoinsSpentReason coinsSpendReason, int amount)
    {
        if (isEnabled)
        {
            foreach (var analyticSystem in currencySourceAndSinkSystems)
            {
                analyticSystem.LogCoinsSink(coinsSpendReason, amount);
            }
        }
        else
        {
            Logger.Log(
                "Skipping CurrencySpend event. Analytics logger is disabled",
                ClientLogTags.ANALYTIC_SYSTEM
            );
        }
    }

    /// <summary>
    /// Can be called repeatedly: each list is checked separately for an existing LocalyticsLogger.
    /// When both lists lack it, one instance is shared by both; when only the screen list lacks it,
    /// a separate instance is created for that list.
    /// </summary>
    private static void AddLocalyticsSystem()
    {
        LocalyticsLogger localyticsLogger = null;

        if (!analyticSystems.Any(system => system is LocalyticsLogger))
        {
            Logger.Log("Add Localytics logger to analyticSystems.", ClientLogTags.ANALYTIC_SYSTEM);
            localyticsLogger = new LocalyticsLogger();
            // Copies to a list and back to a new array, so the field points to a fresh array and
            // loops over the old one are not disturbed.
            analyticSystems = new List<IAnalyticSystem>(analyticSystems) { localyticsLogger }.ToArray();
        }

        if (!screenLoggerSystems.Any(system => system is LocalyticsLogger))
        {
            Logger.Log("Add Localytics logger to screenLoggerSystems.", ClientLogTags.ANALYTIC_SYSTEM);
            var loggers = new List<IScreenLogger>(screenLoggerSystems);
            if (localyticsLogger == null)
            {
                localyticsLogger = new LocalyticsLogger();
            }
            loggers.Add(localyticsLogger);
            screenLoggerSystems = loggers.ToArray();
        }
    }

    /// <summary>
    /// Replaces the currency systems array with one holding a single GooglePlayLogger rather than
    /// appending to it.
    /// </summary>
    private static void AddCurrencySourceAndSinkSystems()
    {
        var googlePlayLogger = new GooglePlayLogger();
        currencySourceAndSinkSystems = new[]
        {
            googlePlayLogger
        };
    }
	#endregion
	
	#endregion

}
