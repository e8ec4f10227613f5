/*
 * Offers one join product for every group that the player's social connections list as available.
 * Connecting, disconnecting, player updates and revenue multiplier changes rebuild the list. A
 * rebuild first unsubscribes from the groups it cached last time, then caches and subscribes to
 * the new ones. When a group reports Joined, or any join product finishes acquiring whether it
 * failed or succeeded, the manager reports the finish and rebuilds.
 */
using System;
using System.Collections.Generic;

public sealed class SocialConnectionProductsManager : ShopProductsManager
{
    private readonly SocialConnections socialConnections;

    private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();
    /// <summary>
    /// These groups are held only so their Joined handlers can be removed on the next rebuild.
    /// </summary>
    private readonly List<SocialNetworkGroup> groups = new List<SocialNetworkGroup>();

    public SocialConnectionProductsManager(Player player)
    {
        socialConnections = player.SocialConnections;

        socialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        socialConnections.DisconnectSucceeded += SocialConnections_DisconnectSucceeded;
        player.Updated += Player_Updated;
        player.RevenueMultiplier.Updated += RevenueMultiplier_Updated;
    }

    public override void Update()
    {
        InitializeProducts();
        OnProductsUpdated();
    }

    public override IEnumerable<ShopProduct> GetProducts()
    {
        return shopProducts;
    }

    private void InitializeProducts()
    {
        ClearProductsList();
        // Clearing comes before caching. ClearGroupsList unsubscribes and drops everything in the
        // cached list, so if it ran afterwards it would also drop the groups just added.
        ClearGroupsList();

        var groupsToJoin = GetGroupsToJoin();
        CacheGroups(groupsToJoin);

        AddNewProducts(groupsToJoin);
    }

    private void HandleGroupJoin()
    {
        // The finish is reported before the rebuild, so listeners learn the acquisition ended
        // before the products change.
        OnProductAcquiringFinished();
        Update();
    }

    private void AddNewProducts(IEnumerable<SocialNetworkGroup> groups)
    {
        foreach (var group in groups)
        {
            var shopProduct = CreateSocialNetworkGroupJoinProduct(group);
            shopProducts.Add(shopProduct);
        }
    }

    private ShopProduct CreateSocialNetworkGroupJoinProduct(SocialNetworkGroup group)
    {
        var shopProduct = new SocialNetworkGroupJoinProduct(AuthorizationController, group);
        AddProductAcquiringEventHandlers(shopProduct);

        return shopProduct;
    }

    private void ClearProductsList()
    {
        shopProducts.Clear();
    }

    private void CacheGroups(IList<SocialNetworkGroup> groups)
    {
        // Groups are stored before subscribing; the stored list is what ClearGroupsList walks
        // later.
        this.groups.AddRange(groups);
        foreach (var group in groups)
        {
            group.Joined += Group_Joined;
        }
    }

    private void ClearGroupsList()
    {
        foreach (var group in groups)
        {
            group.Joined -= Group_Joined;
        }
        groups.Clear();
    }

    private IList<SocialNetworkGroup> GetGroupsToJoin()
    {
        var groupsToJoin = new List<SocialNetworkGroup>();

        // Groups from all connections go into one list in connection order; an empty result leaves
        // the shop with no join products.
        foreach (var socialConnection in socialConnections)
        {
            groupsToJoin.AddRange(socialConnection.AvailableGroups);
        }

        return groupsToJoin;
    }

    private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
    {
        shopProductAcquiring.AcquiringStarted += ShopProductAcquiring_AcquiringStarted;
        shopProductAcquiring.AcquireFailed += ShopProductAcquiring_AcquireFinished;
        shopProductAcquiring.AcquireSucceeded += ShopProductAcquiring_AcquireFinished;
    }

    private void SocialConnections_ConnectSucceeded()
    {
        Update();
    }

    private void SocialConnections_DisconnectSucceeded(EventArgs e)
    {
        Update();
    }

    private void Player_Updated()
    {
        Update();
    }

    private void RevenueMultiplier_Updated()
    {
        Update();
    }

    private void Group_Joined(string groupName)
    {
        HandleGroupJoin();
    }

    private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
    {
        OnProductAcquiringStarted();
    }

    private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
    {
        HandleGroupJoin();
    }
}
