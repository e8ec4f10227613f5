/*
 * Base for chest shop entries, which read price, count, quality and availability from a
 * ChestProvider and take the provider's id as their own. Their text comes from PopupShop keys
 * built from that id. Visibility is decided by the configuration for the player's current campaign
 * mission. Buying runs a ChestProductAcquiringFlow. After a success the base handling runs first,
 * and then the purchase is logged to analytics, including which currency was spent.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers;

public abstract class ChestProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly ChestProgress chestProgress;
    private readonly ChestProvider chestProvider;
    private readonly IChestConfiguration chestConfiguration;

    protected ChestProduct(
            AuthorizationController authController,
            ChestProvider chestProvider,
            ChestProgress chestProgress,
            ShopProductNewArrivalMarker shopProductNewArrivalMarker)
        : base(chestProvider.Id, ShopProductType.Chest, shopProductNewArrivalMarker)
    {
        this.authController = authController;
        this.chestProvider = chestProvider;
        this.chestProgress = chestProgress;

        // GameConfigProvider serves here as the chest configuration that decides visibility.
        chestConfiguration = new GameConfigProvider();
    }

    public string PictureName
    {
        get { return ProductIdToProductIconNameMapper.GetChestIconName(chestProvider.ChestQuality); }
    }

    public int ChestsCount
    {
        get { return chestProvider.ChestCount; }
    }

    public ChestQuality ChestQuality
    {
        get { return chestProvider.ChestQuality; }
    }

    public override Price Price
    {
        get { return chestProvider.CurrentPrice; }
    }

    public override string Name
    {
        get { return GetName(); }
    }

    public override string Description
    {
        get { return GetDescription(); }
    }

    /// <summary>
    /// Availability is left entirely to the provider's CanSupply.
    /// </summary>
    public override bool CanAcquire()
    {
        return chestProvider.CanSupply();
    }

    public bool IsVisible
    {
        get
        {
            // Reads global game state on each access, so visibility follows the mission the player
            // is currently on.
            var missionId = GameContext.Game.Player.Campaign.CurrentMissionId;
            var isVisible = chestConfiguration.IsChestProductVisible(Id, missionId);

            return isVisible;
        }
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        return new ChestProductAcquiringFlow(authController, chestProgress, chestProvider.Id);
    }

    protected override void AcquiringFlow_AcquireSucceeded()
    {
        base.AcquiringFlow_AcquireSucceeded();

        // Gold spent is the price amount only for gold prices: a 50-gold chest logs 50, a 50-star
        // chest logs 0.
        var goldSpent = Price.Type == PriceType.Gold ? (int)Price.Amount : 0;
        AnalyticLogger.LogProductPurchase("Chest", chestProvider.Id, 0, (int)Price.Amount, goldSpent);

        AnalyticLogger.LogChestPurchase(chestProvider.Id, Price.Amount);
        LogResourceSpent();
    }

    /// <summary>
    /// Only gold and star prices produce a spend event; any other price type logs nothing here. A
    /// provider holding more than one chest picks the Multiple reason, one chest picks the single
    /// reason.
    /// </summary>
    private void LogResourceSpent()
    {
        switch (Price.Type)
        {
            case PriceType.Gold:
                var coinsReason = ChestsCount > 1
                    ? AnalyticLogger.CoinsSpentReason.BaseChestShopPurchaseMultiple
                    : AnalyticLogger.CoinsSpentReason.BaseChestShopPurchase;
                AnalyticLogger.LogCoinsSpent(coinsReason, (int) Price.Amount);
                break;
            case PriceType.Stars:
                var starsReason = ChestsCount > 1
                    ? AnalyticLogger.StarsSpentReason.ChestShopPurchaseMultiple
                    : AnalyticLogger.StarsSpentReason.ChestShopPurchase;
                AnalyticLogger.LogStarsSpent(starsReason, (int) Price.Amount);
                break;
        }
    }

    private string GetName()
    {
        // For an id X the key is XProductName; the description below uses XDefaultDescription.
        var nameKey = string.Format("{0}ProductName", Id);
        return Loc.GetTranslation("PopupShop", nameKey);
    }

    private string GetDescription()
    {
        var descriptionKey = string.Format("{0}DefaultDescription", Id);
        return Loc.GetTranslation("PopupShop", descriptionKey);
    }
}
