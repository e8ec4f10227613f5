/*
 * Bootstraps the game when this persistent singleton wakes: it sets the quality level, prepares
 * game configuration, builds the networking components, creates the Game and enters the first
 * location. Configuration is loaded from its source and falls back to the embedded copy when that
 * source is not valid. InitializeNetworking builds one ServerCommunication container in which
 * every component shares the same REST client and the same failure handler. The Game constructor
 * then pulls components from that container, so registration has to finish before Game is built.
 * Startup works only from the start scene; any other scene throws.
 */
namespace Dranera.PocketTroopers
{
    using System;

    using Dranera.PocketTroopers.Common.Configuration;
    using Dranera.PocketTroopers.Unity.Scheduler;
    using Dranera.Unity.Common.Core;
    using Dranera.Unity.Common.Networking.Rest;

    /// <summary>
    /// Performs all necessary actions and loads starter scene 
    /// when MainScene is loaded.
    /// </summary>
    public sealed class RunBehaviour : PersistentGenericSingleton<RunBehaviour>
    {
        #region Methods

        protected override void Awake()
        {
            base.Awake();
            QualityManager.SetQualityLevel();
            InitializeEnvironment();
        }

        #endregion

        #region Methods

        private void InitializeEnvironment()
        {
            var gameConfigurationStorage = GameContext.GameConfigurationStorage;
            // Only a valid loaded source is marked ready to use; otherwise the embedded
            // configuration is used, and neither branch stops startup.
            gameConfigurationStorage.LoadConfiguration();
            if (gameConfigurationStorage.IsValidSourceLoaded)
            {
                gameConfigurationStorage.SetAsReadyToUse();
            }
            else
            {
                gameConfigurationStorage.UseEmbeddedConfiguration();
            }

            // The request lag emulation settings come from DebugConfiguration and are applied to
            // the shared RestClient before any component is built on it.
            RestClient.Instance.IsDebugLagEnabled = DebugConfiguration.Instance.EmulateServerRequestLag;
            RestClient.Instance.DebugLagSeconds = DebugConfiguration.Instance.RequestLagSeconds;

            // Must come before new Game, because the Game constructor asks this container for
            // components such as IArenaComponent, IPlayerComponent, IStartupComponent and
            // IShopComponent.
            var componentContainer = InitializeNetworking(RestClient.Instance);

            var game = new Game(SceneLoadingController.Instance, RestClient.Instance, componentContainer, Metronome.Instance, gameConfigurationStorage);
            // The Game is published through GameContext only after its constructor returns, so
            // code running inside that constructor does not find this instance there.
            GameContext.SetGame(game);
            PushNotificationsRegistrator.Instance.Initialize(game);

            // From the start scene the single-argument ChangeLocation is used, which calls
            // OnEntering and OnEntered at once without loading another scene.
            if (SceneLoadingController.Instance.IsStartScene)
            {
                var location = new UnauthorizedLocation(game);
                game.ChangeLocation(location);
            }
            else
            {
                // Thrown from Awake after the Game has already been created and set in
                // GameContext, so only the location entry is skipped.
                throw new InvalidOperationException("Can't start application not from the start scene without emulator. Please use emulator.");
            }
        }

        private IComponentContainer InitializeNetworking(IRestClient restClient)
        {
            // One container and one failure handler are shared by every component registered below
            // and in the two helper methods; the container is returned as the IComponentContainer
            // the Game reads from.
            var communicationLayer = new ServerCommunication();

            var operationsFailureHandler = new PocketTroopsOperationsFailureHandler();
            var playerComponent = new PlayerComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(playerComponent, typeof(IPlayerComponent));

            var armyComponent = new ArmyComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(armyComponent, typeof(IArmyComponent));

            var soldierComponent = new SoldierComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(soldierComponent, typeof(ISoldierComponent));

            var startupComponent = new StartupComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(startupComponent, typeof(IStartupComponent));

            var shopComponent = new ShopComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(shopComponent, typeof(IShopComponent));

            var recruitmentFieldComponent = new RecruitmentFieldComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(recruitmentFieldComponent, typeof(IRecruitmentFieldComponent));

            var militaryBaseComponent = new MilitaryBaseComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(militaryBaseComponent, typeof(IMilitaryBaseComponent));

            var arenaComponent = new ArenaComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(arenaComponent, typeof(IArenaComponent));

            var historyComponent = new BattlesHistoryComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(historyComponent, typeof(IBattlesHistoryComponent));

            var socialConnectionComponent = new SocialConnectionComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(socialConnectionComponent, typeof(ISocialConnectionComponent));

            var chestComponent = new ChestComponent(restClient, operationsFailureHandler);
            communicationLayer.RegisterComponent(chestComponent, typeof(IChestComponent));

            RegisterAuthorizationComponents(restClient, operationsFailureHandler, communicationLayer);
            RegisterBattleComponents(restClient, operationsFailureHandler, communicationLayer);

            return communicationLayer;
        }

        private void RegisterAuthorizationComponents(
            IRestClient restClient, 
            PocketTroopsOperationsFailureHandler operationsFailureHandler, 
            ServerCommunication server)
        {
            var deviceAuthorizationComponent = new DeviceAuthorizationComponent(restClient, operationsFailureHandler);
            // All five authorization components are registered under IAuthorizationComponent and
            // differ only by the string key given as the third argument.
            server.RegisterComponent(deviceAuthorizationComponent, typeof(IAuthorizationComponent), "DEVICE_COMPONENT");

            var vkAuthorizationComponent = new VkAuthorizationComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(vkAuthorizationComponent, typeof(IAuthorizationComponent), "VK_COMPONENT");

            var facebookAuthorizationComponent = new FacebookAuthorizationComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(facebookAuthorizationComponent, typeof(IAuthorizationComponent), "FACEBOOK_COMPONENT");

            var gameCenterAuthorizationComponent = new GameCenterAuthorizationComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(gameCenterAuthorizationComponent, typeof(IAuthorizationComponent), "GAMECENTER_COMPONENT");

            var googlePlayAuthorizationComponent = new GooglePlayAuthorizationComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(googlePlayAuthorizationComponent, typeof(IAuthorizationComponent), "GOOGLE_PLAY_COMPONENT");
        }

        private void RegisterBattleComponents(
            IRestClient restClient,
            PocketTroopsOperationsFailureHandler operationsFailureHandler,
            ServerCommunication server)
        {
            // Same pattern as InitializeNetworking: each battle-related component gets the shared
            // REST client and failure handler and is registered under its own interface with no
            // key.
            var battlePreparationComponent = new BattlePreparationComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(battlePreparationComponent, typeof(IBattlePreparationComponent));

            var campaignComponent = new CampaignComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(campaignComponent, typeof(ICampaignComponent));

            var farmComponent = new FarmComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(farmComponent, typeof(IFarmComponent));

            var bossComponent = new BossComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(bossComponent, typeof(IBossComponent));

            var ladderComponent = new LadderComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(ladderComponent, typeof(ILadderComponent));

            var vipCampaignComponent = new VipCampaignComponent(restClient, operationsFailureHandler);
            server.RegisterComponent(vipCampaignComponent, typeof(IVipCampaignComponent));
        }

        #endregion
    }
}
