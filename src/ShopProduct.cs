using System;

/// <summary>
/// Something the player can acquire in the shop. Acquire runs the acquiring flow the product
/// creates and reports its start and its outcome through the IProductAcquiring events; one flow
/// runs at a time.
/// </summary>
public abstract class ShopProduct : IProductAcquiring
{
    private readonly ShopProductNewArrivalMarker newArrivalMarker;

    private ShopProductAcquiringFlow acquiringFlow;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShopProduct"/> class.
    /// </summary>
    /// <param name="id">The product id.</param>
    /// <param name="type">The shop section of the product.</param>
    /// <param name="newArrivalMarker">Tells whether the player has not seen the product yet.</param>
    protected ShopProduct(string id, ShopProductType type, ShopProductNewArrivalMarker newArrivalMarker)
    {
        AssertUtils.NotNull(newArrivalMarker, "newArrivalMarker");
        this.Id = id;
        this.Type = type;
        this.newArrivalMarker = newArrivalMarker;
    }

    public event Action<IProductAcquiring> AcquiringStarted;

    public event Action<IProductAcquiring> AcquireSucceeded;

    public event Action<IProductAcquiring> AcquireFailed;

    /// <summary>
    /// Gets the product id.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Gets the shop section of the product.
    /// </summary>
    public ShopProductType Type { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the player has not seen the product yet.
    /// </summary>
    public bool IsNewArrival
    {
        get { return this.newArrivalMarker.IsNew; }
    }

    /// <summary>
    /// Gets the price of the product.
    /// </summary>
    public abstract Price Price { get; }

    /// <summary>
    /// Gets the name shown for the product.
    /// </summary>
    public virtual string Name
    {
        get { return this.Id; }
    }

    /// <summary>
    /// Gets the description shown for the product.
    /// </summary>
    public virtual string Description
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Tells whether the product can be acquired now; not while it is being acquired, nor when the
    /// player's resources can't cover its price.
    /// </summary>
    public virtual bool CanAcquire()
    {
        return this.acquiringFlow == null && this.Resources.CanCoverPrice(this.Price);
    }

    /// <summary>
    /// Starts acquiring the product; a product that can't be acquired fails at once.
    /// </summary>
    public void Acquire()
    {
        if (!this.CanAcquire())
        {
            Logger.LogWarning(string.Format("Product {0} ({1}) can't be acquired now.", this.Id, this.GetType().Name), "PURCHASE");
            this.OnAcquireFailed();
            return;
        }

        this.acquiringFlow = this.CreateAcquiringFlow();
        this.acquiringFlow.AcquireSucceeded += this.AcquiringFlow_AcquireSucceeded;
        this.acquiringFlow.AcquireFailed += this.AcquiringFlow_AcquireFailed;
        this.OnAcquiringStarted();
        this.acquiringFlow.StartAcquiring();
    }

    /// <summary>
    /// Marks the product as seen by the player.
    /// </summary>
    public void SetViewed()
    {
        this.newArrivalMarker.SetViewed();
    }

    /// <summary>
    /// Gets the resources of the player, which acquiring a product spends and fills.
    /// </summary>
    protected PlayerResources Resources
    {
        get { return Dranera.PocketTroopers.GameContext.Game.Player.Resources; }
    }

    /// <summary>
    /// Creates the flow that acquires the product.
    /// </summary>
    protected abstract ShopProductAcquiringFlow CreateAcquiringFlow();

    /// <summary>
    /// Called when the acquiring flow succeeded; products override it to log or show more.
    /// </summary>
    protected virtual void AcquiringFlow_AcquireSucceeded()
    {
        this.ReleaseAcquiringFlow();
        this.newArrivalMarker.SetViewed();
        this.OnAcquireSucceeded();
    }

    private void AcquiringFlow_AcquireFailed()
    {
        this.ReleaseAcquiringFlow();
        this.OnAcquireFailed();
    }

    private void ReleaseAcquiringFlow()
    {
        if (this.acquiringFlow != null)
        {
            this.acquiringFlow.AcquireSucceeded -= this.AcquiringFlow_AcquireSucceeded;
            this.acquiringFlow.AcquireFailed -= this.AcquiringFlow_AcquireFailed;
            this.acquiringFlow = null;
        }
    }

    private void OnAcquiringStarted()
    {
        var handler = this.AcquiringStarted;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnAcquireSucceeded()
    {
        var handler = this.AcquireSucceeded;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnAcquireFailed()
    {
        var handler = this.AcquireFailed;
        if (handler != null)
        {
            handler(this);
        }
    }
}
