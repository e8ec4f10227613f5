/*
 * Holds one player's client-side state and wires it to the server components. The constructor
 * builds every sub-model from the component container, in an order where later parts receive
 * earlier ones. It then subscribes to the authorization controller, whose login and registration
 * successes feed the profile into Update. Update copies scalar fields and then pushes each
 * sub-section of the profile into its owner before raising Updated. Actions such as resetting
 * progress, buying VIP or collecting an ad reward send an operation and apply the server's reply
 * in a Succeeded handler, which sets resources and raises the matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;
using Dranera.Unity.Common.Core;

public sealed class Player : IHasRunnables
{
    /// <summary>
    /// Reused by every GetRunnables call, which clears and refills it instead of allocating a new
    /// list each time.
    /// </summary>
    private readonly List<IRunnable> runnablesCache = new List<IRunnable>();

    private readonly IPlayerComponent playerComponent;

    private readonly RewardedVideoCollection rewardedVideoCollection;

    private int gameRating;

    /// <summary>
    /// Names of finished tutorial parts; stays null until the first Update, so CompleteTutorialPart
    /// and GetTutorialPartsLeft need a profile to have been loaded.
    /// </summary>
    private List<string> tutorialProgress;

    /// <summary>
    /// The order of the assignments below matters. Resources must exist before SetName,
    /// RecruitmentField, StrongBox, SocialConnections and ChestProgress use it. MilitaryBase must
    /// exist before Army and StrongBox look up its headquarters room. Army must exist before
    /// RecruitmentField, and Inventory before Workbench and ChestProgress. Inbox and the sub-models
    /// receive this while construction is still running.
    /// </summary>
    public Player(Game game, IComponentContainer componentContainer, AuthorizationController authorizationController, Arena arena)
    {
        AssertUtils.NotNull(game, "game");
        AssertUtils.NotNull(authorizationController, "game.AuthorizationController");
        AssertUtils.NotNull(game.MissionStorageContainer, "game.MissionStorageContainer");
        AssertUtils.NotNull(game.RewardedVideos, "game.RewardedVideos");
        AssertUtils.NotNull(componentContainer, "communication");

        this.Resources = new PlayerResources();

        this.RevenueMultiplier = new RevenueMultiplier();

        var cfg = new GameConfigProvider();

        this.playerComponent = componentContainer.GetComponent<IPlayerComponent>();

        this.rewardedVideoCollection = game.RewardedVideos;

        // Starts with an empty name and zero renames; Update later overwrites these on the same
        // PlayerName instance, so the Changed subscription made here stays in place.
        this.SetName(playerComponent, string.Empty, 0);

        this.AdRewards = new AdRewards();

        this.MilitaryBase = CreateMilitaryBase(componentContainer, cfg);

        this.Army = CreateArmy(componentContainer, this.MilitaryBase, cfg);

        this.RecruitmentField = CreateRecruitmentField(componentContainer, this.Army, cfg);

        this.Campaign = CreateCampaign(game, game.MissionStorageContainer, componentContainer);

        this.Farm = CreateFarm(game, game.MissionStorageContainer, componentContainer);

        this.Bosses = CreateaBosses(game, game.MissionStorageContainer, componentContainer);

        this.Ladder = CreateLadders(game, game.MissionStorageContainer, componentContainer);

        this.Arena = arena;

        this.VipCampaignChain = CreateVipCampaignMissions(game, game.MissionStorageContainer, componentContainer);

        this.StrongBox = CreateStrongBox(componentContainer, this.MilitaryBase);

        this.Inventory = new Inventory();

        this.Workbench = CreateWorkBench(componentContainer, authorizationController);

        this.ChestProgress = CreateChestProgress(componentContainer, this.Resources);

        this.SocialConnections = CreateSocialConnections(componentContainer, authorizationController);

        this.Inbox = new Inbox(this, authorizationController, this.playerComponent);

        // Placeholder until a profile or purchase supplies real subscription data; Expired is not
        // subscribed on this instance.
        this.VipSubscription = new NoneVipSubscription();

        // Subscribing last means no login or registration handler can run Update before every
        // sub-model above exists.
        AddAuthorizationEvents(authorizationController);
    }

    public event Action Updated;

    public event Action GameRatingUpdated;

    public event Action<VipSubscriptionChangedEventArgs> VipSubscriptionChanged;

    public event Action NameChanged;

    public event Action AdsWatchingRewardReceived;

    public string Id { get; private set; }

    public PlayerName Name { get; private set; }

    public Army Army { get; private set; }

    public RecruitmentField RecruitmentField { get; private set; }

    public MilitaryBase MilitaryBase { get; private set; }

    /// <summary>
    /// The setter raises GameRatingUpdated on every assignment, even when the value is unchanged,
    /// so each Update call fires it once.
    /// </summary>
    public int GameRating
    {
        get
        {
            return gameRating;
        }

        private set
        {
            this.gameRating = value;
            this.OnGameRatingUpdated();
        }
    }

    public int BattlesWon { get; set; }

    /// <summary>
    /// Recomputed from configuration on every read rather than stored; it follows GameRating
    /// automatically.
    /// </summary>
    public PlayerRank Rank
    {
        get
        {
            var cfg = new GameConfigProvider();
            return cfg.GetPlayerRank(this.GameRating);
        }
    }

    public string Group { get; private set; }

    public DateTime RegistrationDate { get; private set; }

    public int IAPCount { get; private set; }

    public bool HasPurchases
    {
        get
        {
            return this.IAPCount > 0;
        }
    }

    public decimal IAPTotalUSD { get; private set; }

    public BattlePreparingStateData BattlePreparingStateData { get; set; }

    public StrongBox StrongBox { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public int AttacksCount { get; set; }

    public Inbox Inbox { get; private set; }

    public string Country { get; private set; }

    public bool HasRatedTheGame { get; private set; }

    public SocialConnections SocialConnections { get; private set; }

    public VipSubscription VipSubscription { get; private set; }

    public AdRewards AdRewards { get; private set; }

    public bool IsTestMode { get; private set; }

    public Workbench Workbench { get; private set; }

    public ChestProgress ChestProgress { get; private set; }

    public Inventory Inventory { get; private set; }

    public bool IsStarterPackPurchased { get; private set; }

    public Campaign Campaign { get; private set; }

    public Farm Farm { get; private set; }

    public Bosses Bosses { get; private set; }

    public Ladder Ladder { get; private set; }

    public Arena Arena { get; private set; }

    public VipCampaignChain VipCampaignChain { get; private set; }

    public PlayerResources Resources { get; private set; }

    public RevenueMultiplier RevenueMultiplier { get; private set; }

    /// <summary>
    /// Applies a full profile snapshot from the server. Only Resources, Name and GameRating raise
    /// their own events along the way; Updated fires once at the end, after every sub-model is
    /// refreshed, so its handlers see a consistent state.
    /// </summary>
    public void Update(PlayerProfileData profileData)
    {
        // Compared before Id is overwritten. On the first load Id is still null, so any non-null
        // profile Id makes this true, as does a switch to a different account; Army receives the
        // flag.
        var isTrainingPositionsChanged = this.Id != profileData.Id;
        this.Id = profileData.Id;
        this.Resources.SetResources(profileData.Money, profileData.SkillPoints);
        this.RevenueMultiplier.SetData(profileData.GoldMultiplier);
        this.Group = profileData.Group;
        this.Name.Update(profileData.Name, profileData.RenamesCount);
        this.GameRating = profileData.GameRating;
        this.BattlesWon = profileData.BattlesWon;
        this.AttacksCount = profileData.AttacksCount;
        this.SetInAppStats(profileData.IAPCount, profileData.IAPTotalUSD, profileData.IsStartedPackPurchased);
        this.Country = profileData.Country;
        this.HasRatedTheGame = profileData.IsRatedUs;
        this.RegistrationDate = profileData.RegistrationDate;
        // Copies the list so later CompleteTutorialPart additions never touch the profile object;
        // a missing list becomes empty instead of null.
        this.tutorialProgress = profileData.TutorialProgress != null ? new List<string>(profileData.TutorialProgress) : new List<string>();

        this.RecruitmentField.InitializeTrainingField(profileData.TrainingFieldData);
        this.SetVipSubscription(profileData.VipSubscriptionData);
        this.MilitaryBase.Update(profileData.MilitaryBaseData);
        this.StrongBox.UpdateCollectTime(profileData.StrongBoxLastCollect);
        this.SocialConnections.Update(profileData.SocialConnectionsData);
        this.Army.UpdateData(profileData.ArmyData, isTrainingPositionsChanged);

        this.BattlePreparingStateData = profileData.BattlePreparingStateData;
        this.Campaign.UpdateData(profileData.CampaignProgressData);
        this.Farm.UpdateData(profileData.FarmProgressData);
        this.Arena.UpdateData(profileData.RaidProgressData);
        this.Bosses.UpdateData(profileData.BossProgressData);
        this.VipCampaignChain.UpdateData(profileData.VipCampaignProgressData);
        this.IsTestMode = profileData.IsTestMode;
        this.rewardedVideoCollection.SetUserData(profileData);
        this.AdRewards.Store(profileData.AdRewards);
        this.Inventory.UpdateData(profileData.Inventory);
        this.ChestProgress.UpdateData(profileData.ChestProvidersData);

        this.OnUpdated();
    }

    /// <summary>
    /// Records the part locally before the server call is sent, so GetTutorialPartsLeft excludes it
    /// right away without waiting for a reply. Calling twice with the same name adds it twice.
    /// </summary>
    public void CompleteTutorialPart(string tutorialPartName)
    {
        this.tutorialProgress.Add(tutorialPartName);
        var operation = this.playerComponent.UpdateTutorialProgress(tutorialPartName);
        operation.Send();
    }

    /// <summary>
    /// Keeps configuration order and drops parts already completed. For example, configured parts
    /// A, B, C with progress containing B give A, C. List.Contains makes this a linear scan for
    /// each part.
    /// </summary>
    public List<string> GetTutorialPartsLeft()
    {
        var cfg = new GameConfigProvider();

        var tutorialParts = cfg.GetTutorialParts();
        var tutorialPartsLeft = new List<string>(tutorialParts.Count);
        foreach (var tutorialPart in tutorialParts)
        {
            if (!this.tutorialProgress.Contains(tutorialPart))
            {
                tutorialPartsLeft.Add(tutorialPart);
            }
        }

        return tutorialPartsLeft;
    }

    public void ResetGameProgress()
    {
        // Local cleanup and the scene change happen only in the Succeeded handler; if the
        // operation fails, no local state changes.
        var operation = this.playerComponent.ResetGameProgress();
        operation.Succeeded += this.ResetGameProgress_Succeeded;
        operation.Send();
    }

    public void AddVipSubscription(string subscriptionId)
    {
        var operation = this.playerComponent.AddVipSubscription(subscriptionId);
        operation.Succeeded += this.AddVipSubscription_Succeeded;
        operation.Send();
    }

    public void ClearCurrentMissionData()
    {
        this.BattlePreparingStateData = null;
    }

    public void SetInAppStats(int inAppCount, decimal inAppTotalUSD, bool isStarterPackPurchased)
    {
        this.IAPCount = inAppCount;
        this.IAPTotalUSD = inAppTotalUSD;
        this.IsStarterPackPurchased = isStarterPackPurchased;
    }

    public void ReceiveAdsWatchingReward(AdsProviderType adsProvider)
    {
        var operation = this.playerComponent.ReceiveAdsWatchingReward(adsProvider);
        operation.Succeeded += this.ReceiveAdsWatchingReward_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Applies reward-granted VIP data without a server round trip and flags the event as coming
    /// from a reward (true), unlike the purchase and sync paths, which pass false.
    /// </summary>
    public void SetAndUpdateVipSubscriptionFromReward(VipSubscriptionData vipSubscriptionData)
    {
        this.SetVipSubscription(vipSubscriptionData);
        this.OnVipSubscriptionChanged(true);
    }

    /// <summary>
    /// Gathers everything the scheduler must tick: each soldier, recruitment field, farm, bosses,
    /// ladder, army, and the current VIP subscription, including the placeholder. The same cached
    /// list instance is returned each time and cleared on the next call, so callers must finish
    /// enumerating before calling again.
    /// </summary>
    public IEnumerable<IRunnable> GetRunnables()
    {
        this.runnablesCache.Clear();
        foreach (var soldier in this.Army.Soldiers)
        {
            this.runnablesCache.AddRange(soldier.GetRunnables());
        }

        this.runnablesCache.AddRange(this.RecruitmentField.GetRunnables());

        this.runnablesCache.AddRange(this.Farm.GetRunnables());

        this.runnablesCache.AddRange(this.Bosses.GetRunnables());

        this.runnablesCache.AddRange(this.Ladder.GetRunnables());

        this.runnablesCache.AddRange(this.Army.GetRunnables());

        this.runnablesCache.Add(VipSubscription);

        return this.runnablesCache;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // Inbox counts are set before Update so Updated handlers already see them.
        this.Inbox.SetInboxMessagesCount(e.InboxNotifications, e.SocialInboxNotifications);
        this.IsLoggedIn = true;
        this.Update(e.ProfileData);
    }

    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsLoggedIn = false;
    }

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        this.IsLoggedIn = true;
        // A new registration starts with no inbox notifications.
        this.Inbox.SetInboxMessagesCount(0, 0);
        this.Update(e.ProfileData);
    }

    private void AuthorizationController_RegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        this.IsLoggedIn = false;
    }

    private void ResetGameProgress_Succeeded(EventArgs e)
    {
        // Removes the locally stored UI flags listed in ClearPrefs, then sends the game back to
        // the start scene through an unauthorized location.
        this.ClearPrefs();

        var game = GameContext.Game;
        var unauthorizedLocation = new UnauthorizedLocation(game);
        game.ChangeLocation(unauthorizedLocation, Scene.Start, true);
    }

    private void AddVipSubscription_Succeeded(VipSubscriptionEventArgs e)
    {
        // Computed before UpdateVipSubscription overwrites Resources with the server balance. For
        // example, current Real 500 and server Real 300 give 200 logged as coins spent; only the
        // Real part is reported.
        var moneyLost = this.Resources.Money - e.Money;
        AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.VipPurchase, moneyLost.Real);
        this.UpdateVipSubscription(e.VipSubscriptionData, e.Money);
    }

    private void SynchonizeVipSubscription_Succeeded(VipSubscriptionEventArgs e)
    {
        this.UpdateVipSubscription(e.VipSubscriptionData, e.Money);
    }

    private void ReceiveAdsWatchingReward_Succeeded(PlayerResourcesEventArgs e)
    {
        // The event fires before the new balances are applied, so its handlers still see the old
        // resources.
        this.OnAdsWatchingRewardReceived();
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(PlayerResourceType.Gold));
        this.Resources.SetResources(e.Money, e.SkillPoints);
    }

    /// <summary>
    /// An expired subscription is not cleared locally; the server is asked for the current state,
    /// and its reply replaces the subscription through UpdateVipSubscription.
    /// </summary>
    private void VipSubscription_Expired()
    {
        this.SynchonizeVipSubscription();
    }

    private void Name_Changed()
    {
        this.OnNameChanged();
    }

    private void AddAuthorizationEvents(AuthorizationController authorizationController)
    {
        authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
        authorizationController.LoginFailed += this.AuthorizationController_LoginFailed;
        authorizationController.RegistrationSucceeded += this.AuthorizationController_RegistrationSucceeded;
        authorizationController.RegistrationFailed += this.AuthorizationController_RegistrationFailed;
    }

    private MilitaryBase CreateMilitaryBase(IComponentContainer componentContainer, GameConfigProvider cfg)
    {
        var militaryBaseComponent = componentContainer.GetComponent<IMilitaryBaseComponent>();
        return new MilitaryBase(this, cfg, militaryBaseComponent);
    }

    private Army CreateArmy(IComponentContainer componentContainer, MilitaryBase militaryBase, GameConfigProvider cfg)
    {
        var soldierCommunication = componentContainer.GetComponent<ISoldierComponent>();
        var armyCommunication = componentContainer.GetComponent<IArmyComponent>();
        // The cast assumes the room registered under Headquarters is a Headquarters instance;
        // otherwise an InvalidCastException is thrown during construction.
        var headquarters = (Headquarters)militaryBase.GetRoom(RoomName.Headquarters);
        return new Army(this, armyCommunication, soldierCommunication, cfg, headquarters);
    }

    private RecruitmentField CreateRecruitmentField(IComponentContainer componentContainer, Army army, GameConfigProvider cfg)
    {
        var recruitmentFieldCommunication = componentContainer.GetComponent<IRecruitmentFieldComponent>();
        return new RecruitmentField(this.Resources, army, recruitmentFieldCommunication, cfg);
    }

    private Campaign CreateCampaign(Game game, MissionStorageContainer missionStorageContainer, IComponentContainer componentContainer)
    {
        var campaignComponent = componentContainer.GetComponent<ICampaignComponent>();
        return new Campaign(game, missionStorageContainer.CampaignSummaryStorage, campaignComponent);
    }

    private Farm CreateFarm(Game game, MissionStorageContainer missionStorageContainer, IComponentContainer componentContainer)
    {
        var farmComponent = componentContainer.GetComponent<IFarmComponent>();
        return new Farm(game, missionStorageContainer.FarmSummaryStorage, farmComponent);
    }

    private Bosses CreateaBosses(Game game, MissionStorageContainer missionStorageContainer, IComponentContainer componentContainer)
    {
        var bossComponent = componentContainer.GetComponent<IBossComponent>();
        return new Bosses(game, missionStorageContainer.BossesSummaryStorage, bossComponent);
    }

    private Ladder CreateLadders(Game game, MissionStorageContainer missionStorageContainer, IComponentContainer componentContainer)
    {
        var ladderComponent = componentContainer.GetComponent<ILadderComponent>();
        return new Ladder(game, missionStorageContainer.LadderSummaryStorage, ladderComponent);
    }

    private VipCampaignChain CreateVipCampaignMissions(Game game, MissionStorageContainer missionStorageContainer, IComponentContainer componentContainer)
    {
        var campaignVipComponent = componentContainer.GetComponent<IVipCampaignComponent>();
        return new VipCampaignChain(game, missionStorageContainer.VipCampaignSummaryStorage, campaignVipComponent);
    }

    private StrongBox CreateStrongBox(IComponentContainer componentContainer, MilitaryBase militaryBase)
    {
        var militaryBaseComponent = componentContainer.GetComponent<IMilitaryBaseComponent>();
        var headquarters = (Headquarters)militaryBase.GetRoom(RoomName.Headquarters);
        // The collect time starts at the current UTC time until Update supplies the stored
        // last-collect time.
        return new StrongBox(militaryBaseComponent, this.Resources, headquarters, DateTime.UtcNow);
    }

    private SocialConnections CreateSocialConnections(IComponentContainer componentContainer, AuthorizationController authorizationController)
    {
        var socialConnectionsCommunication = componentContainer.GetComponent<ISocialConnectionComponent>();
        return new SocialConnections(this.Resources, authorizationController, socialConnectionsCommunication);
    }

    private ChestProgress CreateChestProgress(IComponentContainer componentContainer, PlayerResources playerResources)
    {
        var chestComponent = componentContainer.GetComponent<IChestComponent>();
        // Uses this.Resources and this.Inventory directly; the playerResources argument is not
        // read.
        return new ChestProgress(chestComponent, this.Resources, this.Inventory);
    }

    private Workbench CreateWorkBench(IComponentContainer componentContainer, AuthorizationController authorizationController)
    {
        var chestComponent = componentContainer.GetComponent<IChestComponent>();
        return new Workbench(this.Inventory, chestComponent, authorizationController, this);
    }

    private void SetName(IPlayerComponent playerComponent, string name, int renamesCount)
    {
        this.Name = new PlayerName(this.Resources, playerComponent, name, renamesCount, new GameConfigProvider());
        this.Name.Changed += this.Name_Changed;
    }

    /// <summary>
    /// Reply handling is shared with the purchase path except for analytics logging, which only the
    /// purchase handler does.
    /// </summary>
    private void SynchonizeVipSubscription()
    {
        var operation = this.playerComponent.SynchronizeVipSubscription();
        operation.Succeeded += this.SynchonizeVipSubscription_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Money is set before the subscription is replaced, so VipSubscriptionChanged handlers see
    /// both the new balance and the new subscription.
    /// </summary>
    private void UpdateVipSubscription(VipSubscriptionData vipSubscriptionData, Money money)
    {
        this.Resources.SetMoney(money);
        this.SetVipSubscription(vipSubscriptionData);
        this.OnVipSubscriptionChanged(false);
    }

    /// <summary>
    /// Null data yields the NoneVipSubscription placeholder. A new instance is created on every
    /// call, and its Expired is wired to the sync request.
    /// </summary>
    private void SetVipSubscription(VipSubscriptionData vipSubscriptionData)
    {
        this.VipSubscription = vipSubscriptionData != null
            ? new VipSubscription(vipSubscriptionData.Id, vipSubscriptionData.Timer)
            : new NoneVipSubscription();

        this.VipSubscription.Expired += this.VipSubscription_Expired;
    }

    private void ClearPrefs()
    {
        AuthorizedPlayerPrefs.DeleteKey("ArsenalNewSkills");
        AuthorizedPlayerPrefs.DeleteKey("RecruitmentFieldNewArrivals");
        AuthorizedPlayerPrefs.DeleteKey("IsVipCampaignOptionalRewardHidden");
    }


    /// <summary>
    /// Each raiser copies the delegate to a local first, so a handler removed between the null
    /// check and the call cannot cause a null invocation.
    /// </summary>
    private void OnUpdated()
    {
        var handler = this.Updated;

        if (handler != null)
        {
            handler();
        }
    }  

    private void OnGameRatingUpdated()
    {
        var handler = this.GameRatingUpdated;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnVipSubscriptionChanged(bool isRewardVip)
    {
        var handler = this.VipSubscriptionChanged;

        if (handler != null)
        {
            handler(new VipSubscriptionChangedEventArgs(isRewardVip));
        }
    }

    private void OnNameChanged()
    {
        var handler = this.NameChanged;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnAdsWatchingRewardReceived()
    {
        var handler = this.AdsWatchingRewardReceived;

        if (handler != null)
        {
            handler();
        }
    }
}
