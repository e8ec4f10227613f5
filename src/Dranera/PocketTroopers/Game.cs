namespace Dranera.PocketTroopers
{
    using System;

    using ClientScript.Shop;

    using Communication;

    using Common.Configuration;

    using Dranera.PocketTroopers.Unity.Scheduler;
    using Dranera.Unity.Common.Networking.Rest;

    using UnityEngine;
    using Logger = global::Logger;

    /// <summary>
    /// Provides root of game object domain instances.
    /// </summary>
    public sealed class Game
    {
        #region Fields

        private readonly ISceneLoadingController sceneLoadingController;

        private readonly IRestClient restClient;

        private readonly GameConfigurationStorage gameConfigurationStorage;

        private readonly VipSubscriptionAdvertisement vipSubscriptionAdvertisement;

        private readonly IStartupComponent startupComponent;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Game"/> class.
        /// </summary>
        /// <param name="loadingController">Scene loading controller oject.</param>
        /// <param name="restClient">Rest client object.</param>
        /// <param name="componentContainer">Client component container.</param>
        /// <param name="timer">Metronome implementation for time management</param>
        /// <param name="gameConfigurationStorage">Predefined resource storage.</param>
        public Game(
            ISceneLoadingController loadingController,
            IRestClient restClient,
            Dranera.Unity.Common.Core.IComponentContainer componentContainer,
            IMetronome timer,
            GameConfigurationStorage gameConfigurationStorage)
        {
            sceneLoadingController = loadingController;
            this.restClient = restClient;
            ComponentContainer = componentContainer;
            Metronome = timer;
            this.gameConfigurationStorage = gameConfigurationStorage;

            // Mission storages are built first and load their configuration synchronously, so they
            // are ready before any other part of the game model is created.
            MissionStorageContainer = CreateMissionsStorage();
            // The authorization controller must exist before Player, BattlesHistory,
            // LeaderboardsStorage and the shop, because each of them takes it as a constructor
            // argument.
            AuthorizationController = CreateAuthorizationController();
            RewardedVideos = CreateRewardedVideos();
            // Arena is built before Player because Player takes it as a dependency, and the
            // history and leaderboards below also reference it.
            Arena = new Arena(this, ComponentContainer.GetComponent<IArenaComponent>());
            Player = new Player(this, ComponentContainer, AuthorizationController, Arena);
            BattleHistory = new BattlesHistory(
                this, 
                this.Arena, 
                ComponentContainer.GetComponent<IBattlesHistoryComponent>(), 
                this.AuthorizationController);
            LeaderboardsStorage = new LeaderboardsStorage(
                new IBattleLauncher[] { Arena, BattleHistory }, 
                ComponentContainer.GetComponent<IPlayerComponent>(), 
                AuthorizationController, 
                Player);
            vipSubscriptionAdvertisement = new VipSubscriptionAdvertisement(
                Player, 
                new IBattleLauncher[] { Arena, BattleHistory });
            BattleVipRewardStorage = new BattleVipRewardStorage(Player);
            // The shop is built last among the domain objects because its product managers read
            // player state, including ChestProgress, from the player created above.
            Shop = CreateShop(this.Player);

            // Only Player and Arena are registered, so only their runnables are driven by the
            // metronome ticks; the other objects are not ticked here.
            var scheduler = new Scheduler(Metronome);
            scheduler.Register(Player);
            scheduler.Register(Arena);

            // Completing a scene load calls OnEntered on the current location, which is how the
            // scene-loading overload of ChangeLocation finishes a location change.
            sceneLoadingController.SceneLoaded += SceneLoadingController_SceneLoaded;
            
            startupComponent = ComponentContainer.GetComponent<IStartupComponent>();

            AchievementsController = new AchievementsController();
            LeaderboardsController = new LeaderboardsController(Player);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// The event will be triggered when game is ready to making communication with server.
        /// </summary>
        public event Action CommunicationInitialized;

        /// <summary>
        /// The event will be triggered when current scene will be changed to next one.
        /// </summary>
        public event Action LocationWillChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether game is in production mode.
        /// </summary>
        public bool IsProduction { get; private set; }

        /// <summary>
        /// Gets the client player.
        /// </summary>
        public Player Player { get; private set; }

        public BattleVipRewardStorage BattleVipRewardStorage { get; private set; }

        /// <summary>
        /// Gets a location object that represents current location instance.
        /// </summary>
        public Location CurrentLocation { get; private set; }

        /// <summary>
        /// Gets game object component container system.
        /// </summary>
        public Dranera.Unity.Common.Core.IComponentContainer ComponentContainer { get; private set; }

        /// <summary>
        /// Gets a value providing access to shop controller instance.
        /// </summary>
        public Shop Shop { get; private set; }

        /// <summary>
        /// Gets a value providing access to leaderboards data.
        /// </summary>
        public LeaderboardsStorage LeaderboardsStorage { get; private set; }

        /// <summary>
        /// Gets Metronome instance, for time managememnt, see <see cref="IMetronome"/>.
        /// </summary>
        public IMetronome Metronome { get; private set; }

        public AuthorizationController AuthorizationController { get; private set; }

        /// <summary>
        /// Gets a value indicating whether game is need offer vip.
        /// </summary>
        public bool IsNeedOfferVip
        {
            get
            {
                bool isVipSubscriptionActive = Player.VipSubscription.IsActive;
                bool isNeedToOfferVip = vipSubscriptionAdvertisement.IsNeedOfferVip;
                return !isVipSubscriptionActive && isNeedToOfferVip;
            }
        }

        public MissionStorageContainer MissionStorageContainer { get; private set; }

        public GameConfigurationStorage GameConfigurationStorage
        {
            get
            {
                return gameConfigurationStorage;
            }
        }

        public string PushwooshId { get; private set; }

        public string ServerUrl { get; private set; }

        /// <summary>
        /// Gets a value for getting rewarded video collection object. Rewarded video stores all the playing controls for videos.
        /// </summary>
        public RewardedVideoCollection RewardedVideos { get; private set; }

        public AchievementsController AchievementsController { get; private set; }

        public LeaderboardsController LeaderboardsController { get; private set; }

        /// <summary>
        /// Gets arena system controller management instance.
        /// </summary>
        public Arena Arena { get; private set; }

        /// <summary>
        /// Gets battles history system controller management instance.
        /// </summary>
        public BattlesHistory BattleHistory { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Changes current location (via CurrentLocation property) to new specified parameter value,
        /// if and only if current location is not the new location 
        /// (if CurrentLocation is null - change location anyway).
        /// </summary>
        /// <param name="newLocation">New location object to be current.</param>
        /// <exception cref="ArgumentNullException">If new location object is null.</exception>
        public void ChangeLocation(Location newLocation)
        {
            AssertUtils.NotNull(newLocation, "newLocation");
            if (!CanChangeCurrentLocation(newLocation))
            {
                return;
            }

            // Locations are compared by runtime type, so a new instance of the same location type
            // is skipped unless force is used in the scene overload.
            Logger.Log(string.Format("Game.ChangeLocation() Changing location to the {0}", newLocation.GetType()), layer: 2);

            // Listeners are told before the old location exits, so they still see the old
            // CurrentLocation.
            OnLocationWillChanged();

            if (CurrentLocation != null)
            {
                CurrentLocation.OnExit();
            }

            CurrentLocation = newLocation;

            // Order is important! If entered then triggered and only after loaded!
            newLocation.OnEntering();
            newLocation.OnEntered();
        }

        /// <summary>
        /// Changes current location (via CurrentLocation property) to new specified parameter value and loads the given scene,
        /// if and only if current location is not the new location 
        /// (if CurrentLocation is null - change location anyway).
        /// </summary>
        /// <param name="newLocation">New location object to be current.</param>
        /// <param name="scene">Scene to be loaded after entering a given location.</param>
        /// <param name="force">Enforce changing location</param>
        /// <exception cref="ArgumentNullException">If new location object is null.</exception>
        public void ChangeLocation(Location newLocation, Scene scene, bool force = false)
        {
            AssertUtils.NotNull(newLocation, "newLocation");
            if (!CanChangeCurrentLocation(newLocation) && !force)
            {
                return;
            }

            Logger.Log(string.Format("Game.ChangeLocation() Changing location to the {0}", newLocation.GetType()), layer: 2);

            OnLocationWillChanged();

            if (CurrentLocation != null)
            {
                CurrentLocation.OnExit();
            }

            CurrentLocation = newLocation;
            newLocation.OnEntering();
            // LoadScene raises LocationWillChanged a second time, so listeners get it twice on
            // this path.
            LoadScene(scene);
        }

        /// <summary>
        /// Loads a scene.
        /// </summary>
        /// <param name="scene">Scene to be loaded after entering a given location.</param>
        public void LoadScene(Scene scene)
        {
            OnLocationWillChanged();
            sceneLoadingController.LoadScene(scene);
        }

        /// <summary>
        /// Handles an expired token: drops the token and any queued requests, closes popups, then
        /// signs in again. The progress HUD stays visible until the login succeeded or failed
        /// handler hides it.
        /// </summary>
        public void RefreshState()
        {
            ProgressHUD.Instance.Show();

            Logger.Log("Token has expired.", layer: 2);

            AuthorizationContext.ResetToken();

            // Queued requests would carry the reset token, so they are cleared before re-login.
            restClient.ClearOperationsQueue();

            CommonPopupManager.Instance.CloseActivePopups();
            if (PopupManager.Instance != null)
            {
                PopupManager.HidePopup<PopupConfirm>();
            }

            AuthorizationController.ReLogin();
        }

        public void UpdateLastOfferDate()
        {
            vipSubscriptionAdvertisement.UpdateLastOfferDate();
        }

        /// <summary>
        /// When the server URL and the Pushwoosh id are both known, the event is raised straight
        /// away; otherwise it is raised only after the URL request and push registration both
        /// finish. An empty string counts as missing.
        /// </summary>
        public void InitializeCommunicationWithServer()
        {
            if (!string.IsNullOrEmpty(ServerUrl) && !string.IsNullOrEmpty(PushwooshId))
            {
                OnCommunicationInitialized();
            }
            else
            {
                StartInitializationFlow();
            }
        }

        private AuthorizationController CreateAuthorizationController()
        {
            var authorizationController = new AuthorizationController(
                this, 
                ComponentContainer, 
                SocialNetworkManager.VkManager, 
                SocialNetworkManager.FacebookManager, 
                SocialNetworkManager.GameCenterManager, 
                SocialNetworkManager.GooglePlayManager);
            authorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
            authorizationController.LoginFailed += AuthorizationController_LoginFailed;
            return authorizationController;
        }

        private MissionStorageContainer CreateMissionsStorage()
        {
            var farmStorage = new FarmSummaryStorage();
            farmStorage.LoadConfiguration();

            var bossesStorage = new BossesSummaryStorage();
            bossesStorage.LoadConfiguration();

            var ladderStorage = new LadderSummaryStorage(ComponentContainer.GetComponent<ILadderComponent>());
            ladderStorage.LoadConfiguration();

            var campaignStorage = new CampaignSummaryStorage();
            campaignStorage.LoadConfiguration();

            var vipCampaiginStorage = new VipCampaignSummaryStorage();
            vipCampaiginStorage.LoadConfiguration();

            return new MissionStorageContainer(campaignStorage, farmStorage, bossesStorage, ladderStorage, vipCampaiginStorage);
        }

        private Shop CreateShop(Player player)
        {
            var shopComponent = ComponentContainer.GetComponent<IShopComponent>();
            var inAppPurchaseProductsManager = new InAppPurchaseProductsManager(this.Player, shopComponent, this.AuthorizationController);
            var productsManagers = new System.Collections.Generic.List<ShopProductsManager>
                                   {
                                       new PlayerResourceProductsManager(player, shopComponent), 
                                       new RoomImprovementProductsManager(player), 
                                       new SocialConnectionProductsManager(player), 
                                       new PowerUpProductsManager(player), 
                                       new ChestProductsManager(player.ChestProgress)
                                   };
            return new Shop(player, inAppPurchaseProductsManager, productsManagers, shopComponent);
        }

        private RewardedVideoCollection CreateRewardedVideos()
        {
            // The single rewarded video provider is created with the argument 0.
            var fyberVideo = new FyberRewardedVideo(0);
            return new RewardedVideoCollection(new IRewardedVideo[] { fyberVideo });
        }

        /// <summary>
        /// CurrentLocation is assumed to be non-null here, because scene loads come through
        /// ChangeLocation or LoadScene after a location has been set.
        /// </summary>
        private void SceneLoadingController_SceneLoaded()
        {
            CurrentLocation.OnEntered();
        }

        /// <summary>
        /// Checks if current location can be changed.
        /// </summary>
        /// <param name="newLocation">New location to be current.</param>
        /// <returns>true - current location can be changed, otherwise false.</returns>
        private bool CanChangeCurrentLocation(Location newLocation)
        {
            // Same runtime type counts as the same location, whatever the instance state.
            if (CurrentLocation != null && CurrentLocation.GetType() == newLocation.GetType())
            {
                Logger.LogWarning(
                    string.Format(
                        "Skip to change current location to {0}. Reason: current location is the same.", 
                        newLocation.GetType()));
                return false;
            }

            return true;
        }

        #region Authorization

        private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
        {
            ProgressHUD.Instance.Hide();
            var isAnalyticsDisabled = e.ProfileData.IsAnalyticsDisabled;
            if (isAnalyticsDisabled)
            {
                AnalyticLogger.Disable();
            }
            else
            {
                AnalyticLogger.Enable();
            }
        }

        private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
        {
            Logger.LogWarning(
                string.Format(
                    "Can't refresh game state. API Failure Reason: {0} Message: {1}.", 
                    e.FailureReason, 
                    e.ErrorMessage));
            ProgressHUD.Instance.Hide();
            LoadingScreen.Instance.Hide();
        }

        #endregion

        #region Initialization flow

        private void OnCommunicationInitialized()
        {
            if (CommunicationInitialized != null)
            {
                CommunicationInitialized();
            }
        }

        /// <summary>
        /// Nothing is subscribed to the failure of this request, so on failure
        /// CommunicationInitialized is never raised by this flow.
        /// </summary>
        private void StartInitializationFlow()
        {
            var clientVersion = Dranera.Unity.Common.Core.ConfigurationManager<AppConfiguration>.Configuration.Version;
            var deviceId = DeviceIdentity.GetDeviceId();

            var asyncOperation = startupComponent.GetServerUrl(clientVersion, deviceId);
            asyncOperation.Succeeded += GetServerUrl_Succeeded;
            asyncOperation.Send();
        }

        private void GetServerUrl_Succeeded(ServerUrlEventArgs e)
        {
            var serverUrlData = e.ServerUrlData;
            if (serverUrlData.LoggingData != null)
            {
                InitializeLoggers(serverUrlData.LoggingData);
            }

            IsProduction = serverUrlData.IsProduction;
            AnalyticLogger.SetIsProduction(IsProduction);
            ServerUrl = serverUrlData.Uri;
            ((RestClient)restClient).CompressRequestContentSizeThreshold = serverUrlData.CompressRequestContentSizeThreshold;

            // Push registration starts only after the server URL is known, so both values are set
            // before CommunicationInitialized is raised.
            SendRequestToRegisterForRemotePushNotifications();
        }

        private void SendRequestToRegisterForRemotePushNotifications()
        {
            Logger.Log("Send request to register for remote push notifications.", "CONTROLLERS", 2);
            PushNotificationsRegistrator.Instance.RemoteNotificationsRegistered += NotificationsCenter_RemoteNotificationsRegistered;
            PushNotificationsRegistrator.Instance.RegisterForRemoteNotifications();
        }

        private void NotificationsCenter_RemoteNotificationsRegistered(string pushWooshId)
        {
            // The handler unsubscribes itself so a later registration does not raise
            // CommunicationInitialized again.
            PushNotificationsRegistrator.Instance.RemoteNotificationsRegistered -= NotificationsCenter_RemoteNotificationsRegistered;
            Logger.Log(string.Format("Pushwoosh hardware id received: {0}.", pushWooshId), "CONTROLLERS", 2);
            PushwooshId = pushWooshId;

            OnCommunicationInitialized();
        }

        private void OnLocationWillChanged()
        {
            if (LocationWillChanged != null)
            {
                LocationWillChanged();
            }
        }

        private void InitializeLoggers(ServerUrlData.LoggerData loggingData)
        {
            if (Application.isEditor)
            {
                // Dont need production logging in editor.
                return;
            }

            // Enum.Parse throws if the server sends a level name that is not a LogLevel member,
            // and it is case-sensitive.
            var fileLoggerLevel = (LogLevel)Enum.Parse(typeof(LogLevel), loggingData.FileLoggerLevelMin);
            var remoteLoggerLevel = (LogLevel)Enum.Parse(typeof(LogLevel), loggingData.RemoteLoggerLevelMin);

            BugReporter.SetLocalLogLevel(fileLoggerLevel);
            BugReporter.SetRemoteLogLevel(remoteLoggerLevel);
            IssueEmailReporter.Instance.SetReportButtonState(loggingData.CanSendLogReports);

            // The global minimum is the lower of the two levels, so messages needed by either sink
            // still reach them. For example, file=2 and remote=4 give 2.
            Logger.LoggerConfiguration.MinDebugLevel = (LogLevel)Math.Min((int)fileLoggerLevel, (int)remoteLoggerLevel);
            Logger.LoggerConfiguration.UpdateLogGroups(loggingData.LoggerGroups);
        }

        #endregion

        #endregion
    }
}
