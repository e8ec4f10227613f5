/*
 * Keeps a scene-level registry of popups. Awake collects each direct child that carries a Popup
 * into a dictionary keyed by the component's runtime type. Start builds a PopupsDepthManager from
 * the top panel presenter, fade panel and fade button, initializes every collected popup with it,
 * and subscribes to the game's LocationWillChanged event so that all active popups get hidden. The
 * static Show methods look a popup up by type, call its Setup overload and then Show it, while
 * PopupClosed is raised whenever any collected popup closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers.Logic;
using Dranera.PocketTroopers;

public sealed class PopupManager : Singleton<PopupManager>
{
    [SerializeField]
    private UIPanel fadePanel;

    [SerializeField]
    private UITransparentEventButton fadePanelButton;

    /// <summary>
    /// Keys are exact runtime types, one popup per type; asking for a base class or interface type
    /// finds nothing and throws in GetPopup.
    /// </summary>
    private IDictionary<Type, Popup> popups;
    private PopupsDepthManager depthManager;

    public event System.Action PopupClosed;

    public static IEnumerable<Popup> AvailablePopups
    {
        get
        {
            if (Singleton<PopupManager>.Instance == null)
            {
                Logger.LogError(
                    "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
                return new List<Popup>();
            }

            // Returns the dictionary's live Values view rather than a copy; with no instance, an
            // empty list is returned after logging.
            return Singleton<PopupManager>.Instance.popups.Values;
        }
    }

    public static bool IsActiveAtLeastOne
    {
        get
        {
            if (Singleton<PopupManager>.Instance == null)
            {
                Logger.LogError(
                    "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
                return false;
            }

            // Answers from the depth manager's top popup, not from the IsActive flags of the
            // collected popups.
            return Singleton<PopupManager>.Instance.depthManager.TopPopup != null;
        }
    }

    public static Popup TopVisiblePopup
    {
        get
        {
            if (Singleton<PopupManager>.Instance == null)
            {
                Logger.LogError(
                    "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
                return null;
            }

            return Singleton<PopupManager>.Instance.depthManager.TopPopup;
        }
    }

    private static Player Player
    {
        get { return GameContext.Game.Player; }
    }

#region Unity Methods
    protected override void Awake()
    {
        base.Awake();
        // Collecting in Awake fills the dictionary before any Start runs, so lookups from other
        // objects' Start methods find their popups; the depth manager, however, is only handed to
        // the popups in this object's Start.
        CollectPopups();
    }

    private void Start()
    {
        InitializePopups();

        GameContext.Game.LocationWillChanged += this.Game_LocationWillChanged;
    }

    protected override void OnDestroy()
    {
        // Removes the handler added in Start so the game's event no longer calls into a destroyed
        // manager.
        GameContext.Game.LocationWillChanged -= this.Game_LocationWillChanged;

        base.OnDestroy();
    }
#endregion

    public static void HideActivePopups()
    {
        if (Singleton<PopupManager>.Instance == null)
        {
            Logger.LogError(
                "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
            return;
        }

        // Popups are hidden one by one; each base Hide raises that popup's Closed event, so
        // PopupClosed fires once per hidden popup.
        foreach (Popup item in Singleton<PopupManager>.Instance.popups.Values)
        {
            if (item.IsActive)
            {
                item.Hide();
            }
        }
    }

    /// <summary>
    /// Throws InvalidOperationException when no popup of type T was collected.
    /// </summary>
    public static void HidePopup<T>()
        where T : Popup
    {
        Popup popup = GetPopup<T>();

        popup.Hide();
    }

    /// <summary>
    /// Returns false after logging when no manager exists, and throws InvalidOperationException for
    /// a type that was never collected.
    /// </summary>
    public static bool IsPopupActive(Type popupType)
    {
        if (Singleton<PopupManager>.Instance == null)
        {
            Logger.LogError(
                "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");

            return false;
        }

        Popup popup;

        if (Singleton<PopupManager>.Instance.popups.TryGetValue(popupType, out popup))
        {
            return popup.IsActive;
        }

        throw new InvalidOperationException(string.Format(
            "PopupManageer doesn't know anything about pop-up of type {0}",
            popupType));
    }

    public static bool IsPopupActive<T>()
        where T : Popup
    {
        return IsPopupActive(typeof(T));
    }

    public static void ShowOptions(
        string title,
        string text,
        PopupOptionInfo option1,
        PopupOptionInfo option2,
        Action onCancel = null)
    {
        var popup = GetPopup<PopupOptionSelection>();
        popup.Setup(title, text, option1, option2, onCancel);
        popup.Show();
    }

    public static void ShowInputPopup(
        string title,
        string message,
        string buttonText,
        string initialTypedText,
        Action<string> onSubmit,
        UIInput.OnValidate inputValifation = null)
    {
        var popup = GetPopup<PopupInput>();
        popup.Setup(title, message, buttonText, initialTypedText, onSubmit, inputValifation);
        popup.Show();
    }

    /// <summary>
    /// Exactly one connection available for invites opens the invite popup for it directly, while
    /// zero or several open the social network selection popup with Setup(true, null). Example: two
    /// available connections give the selection popup.
    /// </summary>
    public static void ShowInviteFriendsDialog()
    {
        SocialConnection[] activeSocialConnections = Player.SocialConnections
            .Where(s => s.IsAvailableForInvites)
            .ToArray();

        if (activeSocialConnections.Length == 1)
        {
            ShowInviteFriendsPopup(activeSocialConnections.First());
        }
        else
        {
            var popup = GetPopup<PopupSocialNetworkSelect>();
            popup.Setup(true, null);
            popup.Show();
        }
    }

    public static void ShowInviteFriendsPopup(SocialConnection socialConnection)
    {
        var popup = GetPopup<PopupInviteFriends>();
        popup.Setup(socialConnection);
        popup.Show();
    }

    public static void ShowNotConnectedSocialNetworksSelection(Action<bool> onClose = null)
    {
        var popup = GetPopup<PopupSocialNetworkSelect>();
        popup.Setup(false, onClose);
        popup.Show();
    }

    public static void ShowSettings()
    {
        var popup = GetPopup<PopupSettings>();
        popup.Show();
    }

    public static void ShowShop(ShopProductType productType)
    {
        var popup = GetPopup<PopupShop>();

        // PopupShop.Show is called with a product type, a resource type, a product or nothing;
        // these four overloads differ only in that argument.
        popup.Show(productType);
    }

    public static void ShowShop(PlayerResourceType resourceType)
    {
        var popup = GetPopup<PopupShop>();
        popup.Show(resourceType);
    }

    public static void ShowShop(ShopProduct product)
    {
        var popup = GetPopup<PopupShop>();
        popup.Show(product);
    }

    public static void ShowShop()
    {
        var popup = GetPopup<PopupShop>();
        popup.Show();
    }

    public static void ShowLeaderboards()
    {
        var popup = GetPopup<PopupLeaderboards>();
        popup.Show();
    }

    public static void ShowInbox()
    {
        var popup = GetPopup<PopupInbox>();
        popup.Show();
    }

    public static void ShowTrainingPopup(Soldier soldier)
    {
        var popup = GetPopup<PopupTraining>();
        popup.Setup(soldier);
        popup.Show();
    }

    public static void ShowBuyResourceOffer(PlayerResourceType resource, int amount, Action<BuyResourceAcceptedEventArgs> onBuyResourceAccepted)
    {
        var popup = GetPopup<PopupBuyResource>();
        popup.Setup(resource, amount, onBuyResourceAccepted);
        popup.Show();
    }

    public static void ShowEnterShopOffer(PlayerResourceType resource)
    {
        var popup = GetPopup<PopupEnterShop>();
        popup.Setup(resource);
        popup.Show();
    }

    /// <summary>
    /// The amount offered is the price minus what the player holds. Example: a cash price of 500
    /// with 320 virtual money offers 180 Cash, and star prices are compared against SkillPoints the
    /// same way. Gold prices open the shop offer with no amount, and any other price type shows
    /// nothing.
    /// </summary>
    public static void ShowCannotCoverPriceDialog(
        Price price,
        Action<BuyResourceAcceptedEventArgs> onBuyResourceAccepted = null)
    {
        switch (price.Type)
        {
            case PriceType.Cash:
                {
                    int difference = (int)price.Amount - Player.Resources.Money.Virtual;
                    ShowBuyResourceOffer(PlayerResourceType.Cash, difference, onBuyResourceAccepted);
                    break;
                }
            case PriceType.Gold:
                {
                    ShowEnterShopOffer(PlayerResourceType.Gold);
                    break;
                }
            case PriceType.Stars:
                {
                    var difference = (int)price.Amount - Player.Resources.SkillPoints;
                    ShowBuyResourceOffer(PlayerResourceType.SkillPoints, difference, onBuyResourceAccepted);
                    break;
                }
        }
    }

    public static void ShowPriceConfirmationDialog(
        string title,
        string message,
        Price price,
        Action<DialogResult> onClose,
        ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Info,
        bool isCautionPopup = false)
    {
        var popup = GetPopup<PopupConfirm>();
        popup.Setup(title, message, price, onClose, popupIcon, isCautionPopup);

        popup.Show();
    }

    public static void ShowActionConfirmationDialog(
        string title,
        string message,
        string buttonText,
        Action<DialogResult> onClose = null,
        ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Info, 
        bool isCautionPopup = false)
    {
        var popup = GetPopup<PopupConfirm>();

        // GetPopup returns null when no manager exists; the Unity null test then skips Setup and
        // Show.
        if (popup)
        {
            popup.Setup(title, message, buttonText, onClose, popupIcon, isCautionPopup);
            popup.Show();
        }
    }

    public static void ShowActionConfirmationDialogWithCaptcha(
        string title,
        string message,
        string buttonText,
        string captcha,
        Action<DialogResult> onClose,
        ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Info,
        bool isCautionPopup = false)
    {
        var popup = GetPopup<PopupConfirmWithCaptcha>();
        // Same confirm flow as ShowActionConfirmationDialog, but on the captcha variant of the
        // popup, which also receives the captcha text in Setup.
        popup.Setup(title, message, buttonText, captcha, onClose, popupIcon, isCautionPopup);
        popup.Show();
    }

    public static void ShowArsenal()
    {
        var popup = GetPopup<PopupArsenal>();
        popup.Show();
    }

    public static void ShowSkillInfo(Skill skill, SkillsCollectionsFacade skillsCollection = null, 
                                     Action onClose = null, bool showProgressInfo = false)
    {
        PopupSkillInfo popup = GetPopup<PopupSkillInfo>();

        // The Setup overload is chosen by whether a skills collection was passed; without one, the
        // popup gets only the skill.
        if (skillsCollection != null)
        {
            popup.Setup(skillsCollection, skill, onClose, showProgressInfo);
        }
        else
        {
            popup.Setup(skill, onClose, showProgressInfo);
        }

        popup.Show();
    }

    public static void ShowSkillRepair(
        Soldier soldier, 
        BrokenSkill skill, 
        System.Action<SkillSlot> onSkillRepaired, 
        bool adsRepairAvailable)
    {
        var popup = GetPopup<PopupRepairSkill>();
        // Builds the collection from the given soldier and the player's army and arsenal, then
        // proceeds like the overload below.
        var skillsCollection = new SkillsCollectionsFacade(soldier, Player.Army.Arsenal, Player.Army);
        popup.Setup(skillsCollection, skill, onSkillRepaired, adsRepairAvailable);
        popup.Show();
    }

    public static void ShowSkillRepair(
        SkillsCollectionsFacade skillsCollection, 
        BrokenSkill skill, 
        System.Action<SkillSlot> onSkillRepaired, 
        bool adsRepairAvailable)
    {
        var popup = GetPopup<PopupRepairSkill>();
        popup.Setup(skillsCollection, skill, onSkillRepaired, adsRepairAvailable);
        popup.Show();
    }

    public static void ShowTemporaryStorage()
    {
        var popup = GetPopup<PopupTemporaryStorage>();
        popup.Show();
    }

    public static void ShowBattleReports()
    {
        var popup = GetPopup<PopupBattleReports>();
        popup.Show();
    }

    public static void ShowSoldierStatDescription(BaseParameter parameter)
    {
        // Title and description come from LocUtils for the given parameter, and the icon sprite
        // name comes from the parameter itself.
        string title = LocUtils.SoldierInfo.GetBaseParameterName(parameter);
        string description = LocUtils.SoldierInfo.GetBaseParameterDescription(parameter);
        var popup = GetPopup<PopupDescription>();
        popup.Setup(title, description, parameter.GetSpriteName());
        popup.Show();
    }

    public static void ShowSoldierTrainingDescription()
    {
        string title = Loc.GetTranslation("PopupStatInfo", "TRAINING COUNT");
        string description = Loc.GetTranslation("PopupStatInfo", "TrainingCountText");
        var popup = GetPopup<PopupDescription>();
        popup.Setup(title, description, "IconTrain");
        popup.Show();
    }

    public static void ShowSoldierExperienceDescription(int soldierLevel)
    {
        string title = Loc.GetTranslation("PopupConfirm", "12Title");
        string description = Loc.GetTranslation("PopupConfirm", "12Message");
        var popup = GetPopup<PopupDescription>();
        // Uses the same description popup as the other stat descriptions, but SetupForExperience
        // also receives the soldier level.
        popup.SetupForExperience(title, description, "IconLevel", soldierLevel);
        popup.Show();
    }

    public static void ShowSoldierClassDescription(SoldierClass soldierClass)
    {
        string title = LocUtils.SoldierInfo.GetSoldierClassName(soldierClass);
        string description = LocUtils.SoldierInfo.GetSoldierClassDescription(soldierClass);
        var popup = GetPopup<PopupDescription>();
        popup.Setup(title, description, soldierClass.GetIconName());
        popup.Show();
    }
    
    public static void ShowLadderResult(int positionInLadder, int awardedGroupIndex, PlayerReward reward, Action onRewardCollected)
    {
        var popup = GetPopup<PopupEndLadder>();
        // The player's name is read from GameContext at call time and passed along with the ladder
        // result.
        popup.Setup(Player.Name.Value, positionInLadder, awardedGroupIndex, reward, onRewardCollected);
        popup.Show();
    }

    public static void ShowLadderBoard(LadderOpponent ladderOpponent)
    {
        var popup = GetPopup<PopupLadderBoard>();
        popup.Setup(ladderOpponent);
        popup.Show();
    }

    public static void ShowSocialNetworkGroups(SocialConnections socialConnections)
    {
        var popup = GetPopup<PopupSocialNetworkGroups>();
        popup.Setup(socialConnections);
        popup.Show();
    }

    public static void ShowVipCampaignStageReward(VipCampaignStage vipCampaignStage, System.Action onClose)
    {
        var popup = GetPopup<PopupVipCampaignStageReward>();
        popup.Setup(vipCampaignStage, onClose);
        popup.Show();
    }

    public static void ShowCurrentVipCampaignStage(System.Action onCollect)
    {
        var popup = GetPopup<PopupVipCampaignStage>();
        popup.Setup(onCollect);
        popup.Show();
    }

    public static void ShowInfoMessage(SpriteSettings iconSettings, string title, string message, string buttonText)
    {
        // Uses CommonPopupManager's notification popup instead of this registry, so no
        // PopupManager instance is needed and this manager's PopupClosed is not raised for it.
        var popup = CommonPopupManager.Instance.PopupCustomNotification;
        popup.Show(iconSettings, title, message, buttonText, null, true);
    }

    public static void ShowProductInfo(ShopProductInfo productInfo)
    {
        var popup = GetPopup<PopupShopProductInfo>();
        popup.SetupInfo(productInfo);
        popup.Show();
    }

    public static void ShowAdvertisement(ShopProductInfo advertisementData, System.Action onAccept)
    {
        // Info, advertisement and important advertisement all share the one PopupShopProductInfo
        // and differ only in the Setup method called.
        var popup = GetPopup<PopupShopProductInfo>();
        popup.SetupAdvertisement(advertisementData, onAccept);
        popup.Show();
    }

    public static void ShowImportantAdvertisement(ShopProductInfo advertisementData, System.Action onAccept)
    {
        var popup = GetPopup<PopupShopProductInfo>();
        popup.SetupImportantInfo(advertisementData, onAccept);
        popup.Show();
    }

    public static void ShowVipJoinPopup(bool isOffer, System.Action onClose = null)
    {
        var popup = GetPopup<PopupJoinVip>();
        popup.Setup(isOffer, onClose);
        popup.Show();
    }

    private static T GetPopup<T>()
        where T : Popup
    {
        // The cast cannot fail for a found popup, since its key is its own runtime type, which
        // equals T; a null result means no manager exists.
        return GetPopup(typeof(T)) as T;
    }

    private static Popup GetPopup(Type type)
    {
        if (Singleton<PopupManager>.Instance == null)
        {
            Logger.LogError(
                "Popup manager is not persistent in the scene. Add it to the scene in order to use pop-ups.");
            return null;
        }

        Popup popup;

        if (Singleton<PopupManager>.Instance.popups.TryGetValue(type, out popup))
        {
            return popup;
        }

        throw new InvalidOperationException(string.Format(
            "Pop-up manager cannot find the pop-up of type {0}",
            type));
    }

    private void InitializePopups()
    {
        // A scene may have no top panel presenter; the Unity bool test then passes a null top
        // panel and a null presenter to the depth manager.
        TopPanelPresenter topPanelPresenter = TopPanelPresenter.Instance;
        UIPanel topPanel = topPanelPresenter ? topPanelPresenter.ViewPanel : null;
        depthManager = new PopupsDepthManager(topPanel, fadePanel, fadePanelButton, topPanelPresenter);

        foreach (Popup popup in popups.Values)
        {
            popup.Initialize(depthManager);
        }
    }

    private void CollectPopups()
    {
        Transform popupsTransform = transform;
        // Only direct children are inspected, so a popup nested deeper is not registered.
        popups = new Dictionary<Type, Popup>(popupsTransform.childCount);

        for (var index = 0; index < popupsTransform.childCount; index++)
        {
            GameObject popupObject = popupsTransform.GetChild(index).gameObject;
            // GetComponent<Popup> matches any subclass, and the key recorded is the subclass type;
            // two children with the same popup type make Add throw ArgumentException.
            var popupComponent = popupObject.GetComponent<Popup>();

            if (popupComponent != null)
            {
                popups.Add(popupComponent.GetType(), popupComponent);
                // Subscribing here forwards every collected popup's Closed event to PopupClosed
                // through Popup_Closed.
                popupComponent.Closed += this.Popup_Closed;
            }
        }
    }

    private void Popup_Closed(Popup popup)
    {
        // The closed popup is not passed on, so PopupClosed subscribers only learn that some popup
        // closed.
        this.OnPopupClosed();
    }

    private void OnPopupClosed()
    {
        if (this.PopupClosed != null)
        {
            this.PopupClosed();
        }
    }

    private void Game_LocationWillChanged()
    {
        // Runs on the game's LocationWillChanged event, hiding every popup in this registry that
        // is active at that moment.
        PopupManager.HideActivePopups();
    }
}
