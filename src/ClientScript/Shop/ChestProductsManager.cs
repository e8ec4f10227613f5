/*
 * Builds the chest section of the shop from the providers held by a ChestProgress, wrapping each
 * provider in a product class chosen by its runtime type and keeping only visible products. The
 * list is rebuilt and announced whenever Update runs: on a progress Updated event when no
 * acquisition is running, and after every acquisition finishes, whether it succeeded or failed.
 * The acquiring flag set by the products' events decides whether progress changes trigger a
 * rebuild.
 */
namespace ClientScript.Shop
{
   using System.Collections.Generic;
   
   using Dranera.PocketTroopers.Common;

   public class ChestProductsManager : ShopProductsManager
   {
      #region Private fields
      /// <summary>
      /// Passed to every product created here as well as read for its providers, so products and
      /// manager see the same chest state.
      /// </summary>
      private readonly ChestProgress chestProgress;
      /// <summary>
      /// True from a product's AcquiringStarted until its AcquireFailed or AcquireSucceeded, so
      /// progress changes caused by the purchase itself do not rebuild the list mid-acquisition.
      /// </summary>
      private bool isAcquiringInProgress;
      /// <summary>
      /// Returned as is by GetProducts and cleared and refilled in place on each rebuild.
      /// </summary>
      private readonly List<ShopProduct> shopProducts = new List<ShopProduct>();
      #endregion

      #region Constructor
      /// <summary>Initializes a new instance of the <see cref="ChestProductsManager"/> class.</summary>
      /// <param name="chestProgress">The chest progress.</param>
      public ChestProductsManager(ChestProgress chestProgress)
      {
         this.chestProgress = chestProgress;
         // Subscribed at construction, so a progress update can rebuild the list even before
         // Update is first called.
         chestProgress.Updated += this.ChestProgress_Updated;
      }
      #endregion

      #region Public members
      /// <summary>
      /// The list is rebuilt before ProductsUpdated is raised, so listeners reading GetProducts get
      /// the fresh products.
      /// </summary>
      public override void Update()
      {
         this.InitializeProducts();
         this.OnProductsUpdated();
      }

      public override IEnumerable<ShopProduct> GetProducts()
      {
         return this.shopProducts;
      }
      #endregion

      private void InitializeProducts()
      {
         this.ClearProductsList();

         IEnumerable<ChestProvider> chestProviders = this.chestProgress.Providers;

         foreach (var chestProvider in chestProviders)
         {
            var product = this.CreateShopProduct(chestProvider);

            if (product.IsVisible)
            {
               this.shopProducts.Add(product);
               this.AddProductAcquiringEventHandlers(product);
            }
         }
      }

      /// <summary>
      /// Providers are tested in order: unlimited paid, limited free, limited paid, daily limited
      /// free; any other provider type yields null. Limited kinds get a marker whose identity
      /// combines the provider id with its last collection or purchase time.
      /// </summary>
      private ChestProduct CreateShopProduct(ChestProvider chestProvider)
      {
         var unlimitedPaidChestProvider = chestProvider as UnlimitedPaidChestProvider;
         if (unlimitedPaidChestProvider != null)
         {
            // Unlimited paid chests get a marker that never reports them as new; Legendary quality
            // picks its own product class.
            ShopProductNewArrivalMarker markerIsNotApplicable = new ShopProductAlwaysNotNewMarker();

            return chestProvider.ChestQuality == ChestQuality.Legendary ? 
               (ChestProduct)new LegendaryUnlimitedPaidChestProduct(this.AuthorizationController, unlimitedPaidChestProvider, this.chestProgress, markerIsNotApplicable) :
               new UnlimitedPaidChestProduct(this.AuthorizationController, unlimitedPaidChestProvider, this.chestProgress, markerIsNotApplicable);
         }

         var chestProviderFree = chestProvider as LimitedFreeChestProvider;
         if (chestProviderFree != null)
         {
            var marker = new FreeChestNewArrivalMarker(new ChestNewArrivalIdentity(chestProviderFree.Id, chestProviderFree.LastFreeCollectedAt), chestProviderFree);
            return new LimitedFreeChestProduct(this.AuthorizationController, chestProviderFree, this.chestProgress, marker);
         }

         var limitedPaidChestProvider = chestProvider as LimitedPaidChestProvider;
         if (limitedPaidChestProvider != null)
         {
            var marker = new AvailableChestNewArrivalMarker(new ChestNewArrivalIdentity(limitedPaidChestProvider.Id, limitedPaidChestProvider.LastPurchasedAt), limitedPaidChestProvider);
            return new LimitedPaidChestProduct(this.AuthorizationController, limitedPaidChestProvider, this.chestProgress, marker);
         }

         var dailyLimitedFreeChestProvider = chestProvider as DailyLimitedFreeChestProvider;
         if (dailyLimitedFreeChestProvider != null)
         {
            var marker = new FreeChestNewArrivalMarker(new ChestNewArrivalIdentity(dailyLimitedFreeChestProvider.Id, dailyLimitedFreeChestProvider.LastFreeCollectedAt), dailyLimitedFreeChestProvider);
            return new DailyLimitedFreeChestProduct(this.AuthorizationController, dailyLimitedFreeChestProvider, this.chestProgress, marker);
         }

         return null;
      }

      private void ClearProductsList()
      {
         this.shopProducts.Clear();
      }

      /// <summary>
      /// Failure and success share one handler, so either outcome clears the flag and rebuilds.
      /// </summary>
      private void AddProductAcquiringEventHandlers(IProductAcquiring shopProductAcquiring)
      {
         shopProductAcquiring.AcquiringStarted += this.ShopProductAcquiring_AcquiringStarted;
         shopProductAcquiring.AcquireFailed += this.ShopProductAcquiring_AcquireFinished;
         shopProductAcquiring.AcquireSucceeded += this.ShopProductAcquiring_AcquireFinished;
      }

      private void ChestProgress_Updated()
      {
         if (!this.isAcquiringInProgress)
         {
            this.Update();
         }
      }

      private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
      {
         this.isAcquiringInProgress = true;
         this.OnProductAcquiringStarted();
      }

      /// <summary>
      /// The flag is cleared first so progress updates after this point rebuild normally again.
      /// </summary>
      private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
      {
         this.isAcquiringInProgress = false;
         this.OnProductAcquiringFinished();

         this.Update();
      }
   }
}
