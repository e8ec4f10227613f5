using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;

/// <summary>
/// Builds the products of one kind for the shop and tells the shop when its list changed and when
/// one of its products starts or finishes being acquired.
/// </summary>
public abstract class ShopProductsManager
{
    public event Action ProductsUpdated;

    public event Action ProductAcquiringStarted;

    public event Action ProductAcquiringFinished;

    /// <summary>
    /// Gets the game's authorization controller, which the acquiring flows watch for a relogin;
    /// read when products are built, after the game is set up.
    /// </summary>
    protected AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    /// <summary>
    /// Gets the current products of the manager.
    /// </summary>
    public abstract IEnumerable<ShopProduct> GetProducts();

    /// <summary>
    /// Rebuilds the products from the player's state.
    /// </summary>
    public abstract void Update();

    protected void OnProductsUpdated()
    {
        var handler = this.ProductsUpdated;
        if (handler != null)
        {
            handler();
        }
    }

    protected void OnProductAcquiringStarted()
    {
        var handler = this.ProductAcquiringStarted;
        if (handler != null)
        {
            handler();
        }
    }

    protected void OnProductAcquiringFinished()
    {
        var handler = this.ProductAcquiringFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
