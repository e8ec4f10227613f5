/*
 * Loads the store's in-app purchases for every purchase id in the game configuration, turns each
 * one the configuration knows into a gold, multiplier, starter pack or officer pack product, and
 * hides some of them per player. Loading is asynchronous: Update starts it, and the purchase
 * manager's events either mark the shop as initialized or first drive pending transactions through
 * a confirmation flow one at a time. Blocking rules compare product prices with the player's
 * purchase history and active revenue multiplier, and most of them apply only in production. Any
 * finished purchase, restore or login rebuilds the list from the purchase manager's current data.
 */
namespace ClientScript.Shop
{
   using System;
   using System.Collections.Generic;
   using Dranera.PocketTroopers.Common;
   using Dranera.Unity.Common.Core;
   using Dranera.PocketTroopers;

   /// <summary>Responsible for creating a list of in app purchases and managing their purchasing process.</summary>
   public sealed class InAppPurchaseProductsManager : ShopProductsManager
   {
      /// <summary>
      /// Tolerance for comparing double multiplier amounts, which may not match exactly.
      /// </summary>
      private const double EPSILON = 0.001;
      /// <summary>
      /// Once the player has bought gold, gold products priced below this are hidden.
      /// </summary>
      private const decimal PAYER_MINIMAL_USD_PURCHASE_PRICE = 1;
      /// <summary>
      /// In production, a player with no gold purchase does not see gold products priced above
      /// this.
      /// </summary>
      private const decimal SCROOGE_MAXIMAL_USD_PURCHASE_PRICE = 99;

      #region Variables
      private readonly GameConfigProvider gameConfiguration = new GameConfigProvider();
      private readonly IPurchaseManager purchaseManager;
      private readonly List<ShopProduct> products = new List<ShopProduct>();
      private readonly Player player;
      private readonly IShopComponent shopComponent;
      private readonly AuthorizationController authorizationController;
      /// <summary>
      /// Set only when billing is unsupported; with ArePurchasesInitialized it stops Update from
      /// starting another load.
      /// </summary>
      private bool errorLoadingPurchases;
      #endregion

      #region Constructors

      /// <summary>Initializes a new instance of the <see cref="InAppPurchaseProductsManager"/> class.</summary>
      /// <param name="player">The player.</param>
      /// <param name="shopComponent">The shop component.</param>
      /// <param name="authorizationController">The authorization controller.</param>
      public InAppPurchaseProductsManager(Player player, IShopComponent shopComponent, AuthorizationController authorizationController)
      {
         this.player = player;
         this.shopComponent = shopComponent;
         this.authorizationController = authorizationController;

         // Handlers are attached before Initialize so no early manager event is missed.
         this.purchaseManager = this.CreatePurchaseManager();
         this.InitializePurchaseManager();

         // A login rebuilds the list, since purchase history and blocking depend on the logged-in
         // player.
         this.authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
      }
      #endregion

      public event Action RestoreTransactionsFinished;
      public event Action RestoreTransactionsFailed;

      /// <summary>
      /// Set on billing unsupported, on load failure, or once loading finished with no pending
      /// transactions left.
      /// </summary>
      public bool ArePurchasesInitialized { get; private set; }

      /// <summary>
      /// Counts all built products, including those GetProducts hides.
      /// </summary>
      public int PurchasesCount
      {
         get
         {
            return this.products.Count;
         }
      }

      /// <summary>
      /// Recomputed on every list rebuild from the player's purchase history.
      /// </summary>
      public bool WasGoldPurchased { get; private set; }

      public bool HasMultiplierProducts { get; private set; }

      private RevenueMultiplier RevenueMultiplier
      {
         get { return this.player.RevenueMultiplier; }
      }

      /// <summary>
      /// Several blocking rules apply only when the game runs in production.
      /// </summary>
      private bool IsPurchasesBlockingRequired
      {
         get { return GameContext.Game.IsProduction; }
      }

      /// <summary>
      /// Before initialization this starts an asynchronous load and raises nothing; the products
      /// arrive later through the manager's events. After a load failure ArePurchasesInitialized is
      /// true, so later calls only re-announce the existing list.
      /// </summary>
      public override void Update()
      {
         if (this.ArePurchasesInitialized || this.errorLoadingPurchases)
         {
            this.OnProductsUpdated();
         }
         else
         {
            this.LoadPurchasesList();
         }
      }

      /// <summary>
      /// The result array is sized as products minus blocked ones, which works because blocked
      /// products are drawn from the same list. With 6 products of which 2 are blocked, the array
      /// holds the other 4 in their original order.
      /// </summary>
      public override IEnumerable<ShopProduct> GetProducts()
      {
         IList<ShopProduct> excludedProducts = this.GetExcludedProducts();

         var result = new ShopProduct[this.products.Count - excludedProducts.Count];

         int i = 0;
         foreach (var product in this.products)
         {
            if (!excludedProducts.Contains(product))
            {
               result[i] = product;
               i++;
            }
         }

         return result;
      }

      /// <summary>
      /// The matching acquiring-finished event comes from the restore finished or failed handlers
      /// below.
      /// </summary>
      public void RestorePurchases()
      {
         this.OnProductAcquiringStarted();
         this.purchaseManager.RestoreTransactions();
      }

      #region PurchaseManager logic
      private IPurchaseManager CreatePurchaseManager()
      {
         string apiPublicKey = ConfigurationManager<AppConfiguration>.Configuration.Credentials.AndroidBase64ApiPublicKey;
         return new AndroidPurchaseManager(apiPublicKey);
      }

      private void InitializePurchaseManager()
      {
         this.purchaseManager.BillingIsNotSupported += this.PurchaseManager_BillingIsNotSupported;
         this.purchaseManager.PurchasesLoaded += this.PurchaseManager_PurchasesLoaded;
         this.purchaseManager.PurchasesFailedToBeLoaded += this.PurchaseManager_PurchasesFailedToBeLoaded;
         this.purchaseManager.RestoreTransactionStarted += this.PurchaseManager_RestoreTransactionStarted;
         this.purchaseManager.RestoreTransactionsFinished += this.PurchaseManager_RestoreTransactionsFinished;
         this.purchaseManager.RestoreTransactionsFailed += this.PurchaseManager_RestoreTransactionsFailed;

         this.purchaseManager.Initialize();
      }
      #endregion

      #region Shop data
      private void ClearProductsList()
      {
         this.products.Clear();
      }

      /// <summary>
      /// Store entries whose id the game configuration does not know are skipped. WasGoldPurchased
      /// is computed after the list is filled, because that check compares the player's spending
      /// with the prices of the multiplier products just built.
      /// </summary>
      private void UpdateProductsList(IList<PurchaseRepresentationData> purchasesData)
      {
         this.ClearProductsList();
        
         for (int i = 0; i < purchasesData.Count; i++)
         {
            PurchaseRepresentationData currentPurchaseRepresentationData = purchasesData[i];

            if (this.IsPurchaseValid(currentPurchaseRepresentationData))
            {
               var shopProduct = this.CreateShopProduct(currentPurchaseRepresentationData);
               this.products.Add(shopProduct);
            }
         }

         this.WasGoldPurchased = this.HasPlayerPurchasedGold();

         this.OnProductsUpdated();
      }

      private bool IsPurchaseValid(PurchaseRepresentationData purchaseRepresentationData)
      {
         return this.gameConfiguration.IsPurchaseExists(purchaseRepresentationData.Id);
      }

      /// <summary>
      /// The configured content type picks the product class; an unrecognized type only logs an
      /// error.
      /// </summary>
      private ShopProduct CreateShopProduct(PurchaseRepresentationData purchaseRepresentationData)
      {
         ShopProduct shopProduct = null;
         var inAppPurchaseData = this.gameConfiguration.GetPurchase(purchaseRepresentationData.Id);

         switch (inAppPurchaseData.ContentType)
         {
            case InAppPurchaseContentType.Gold:
               shopProduct = this.CreateGoldProduct(purchaseRepresentationData, inAppPurchaseData);
               break;
            case InAppPurchaseContentType.Multiplier:
               shopProduct = this.CreateMultiplierProduct(purchaseRepresentationData, inAppPurchaseData);
               break;
            case InAppPurchaseContentType.StarterPack:
               shopProduct = this.CreateStarterPackProduct(purchaseRepresentationData, inAppPurchaseData);
               break;
            case InAppPurchaseContentType.OfficerPack:
               shopProduct = this.CreateOfficerPackProduct(purchaseRepresentationData, inAppPurchaseData);
               break;
            default:
               Logger.LogError("Unrecognized type of in app purchase.", "PURCHASE");
               break;
         }

         this.AddProductEventHandlers(shopProduct);

         return shopProduct;
      }

      private InAppPurchaseProduct CreateGoldProduct(PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
      {
         return new GoldProduct(this.authorizationController, this.purchaseManager, this.shopComponent, this.player, purchaseRepresentationData, inAppPurchaseData);
      }

      private InAppPurchaseProduct CreateMultiplierProduct(PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
      {
         this.HasMultiplierProducts = true;

         return new MultiplierProduct(this.authorizationController, this.purchaseManager, this.shopComponent, this.player, purchaseRepresentationData, inAppPurchaseData);
      }

      private InAppPurchaseProduct CreateStarterPackProduct(PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
      {
         return new StarterPackProduct(this.authorizationController, this.purchaseManager, this.shopComponent, this.player, purchaseRepresentationData, inAppPurchaseData);
      }

      private InAppPurchaseProduct CreateOfficerPackProduct(PurchaseRepresentationData purchaseRepresentationData, InAppPurchase inAppPurchaseData)
      {
         return new OfficerPackProduct(this.authorizationController, this.purchaseManager, this.shopComponent, this.player, purchaseRepresentationData, inAppPurchaseData);
      }

      /// <summary>
      /// A player with purchases counts as a gold buyer unless a multiplier is active and the whole
      /// spend matches the multiplier products alone.
      /// </summary>
      private bool HasPlayerPurchasedGold()
      {
         if (this.player.HasPurchases)
         {
            if (this.RevenueMultiplier.IsMultiply)
            {
               return !this.IsAllMoneySpentOnMultipliers(this.RevenueMultiplier.GoldMultiplierValue, this.player.IAPTotalUSD);
            }
               
            return true;
         }

         return false;
      }

      private void AddProductEventHandlers(IProductAcquiring product)
      {
         product.AcquiringStarted += this.ShopProductAcquiring_AcquiringStarted;
         product.AcquireFailed += this.ShopProductAcquiring_AcquireFinished;
         product.AcquireSucceeded += this.ShopProductAcquiring_AcquireFinished;
      }

      /// <summary>
      /// The answer comes back through PurchasesLoaded, PurchasesFailedToBeLoaded or
      /// BillingIsNotSupported.
      /// </summary>
      private void LoadPurchasesList()
      {
         string[] purchasesIds = this.gameConfiguration.GetPurchasesIds();
         this.purchaseManager.LoadPurchases(purchasesIds);
      }

      private IList<ShopProduct> GetExcludedProducts()
      {
         const int MaximalExpectedCountOfExcludedProducts = 4;

         var excludedProducts = new List<ShopProduct>(MaximalExpectedCountOfExcludedProducts);

         for (int i = 0; i < this.products.Count; i++)
         {
            var shopProduct = this.products[i];
            if (this.IsShopProductBlocked(shopProduct))
            {
               excludedProducts.Add(shopProduct);
            }
         }

         return excludedProducts;
      }
      #endregion

      #region Shop logic
      /// <summary>
      /// XmasPackProduct and any unlisted product type are always hidden.
      /// </summary>
      private bool IsShopProductBlocked(ShopProduct shopProduct)
      {
         if (shopProduct is GoldProduct)
         {
            GoldProduct goldProduct= (GoldProduct)shopProduct;
            return this.IsGoldProductBlocked(goldProduct);
         }

         if (shopProduct is MultiplierProduct)
         {
            MultiplierProduct multiplierProduct = (MultiplierProduct)shopProduct;
            return this.IsMultiplierProductBlocked(multiplierProduct);
         }

         if (shopProduct is StarterPackProduct)
         {
            return this.IsStarterPackProductBlocked(shopProduct.Id);
         }

         if (shopProduct is OfficerPackProduct)
         {
            return this.IsOfficerPackProductBlocked(shopProduct.Id);
         }

         if (shopProduct is XmasPackProduct)
         {
            return true;
         }

         return true;
      }

      private List<MultiplierProduct> GetMultiplierProducts()
      {
         List<MultiplierProduct> multiplerProducts = new List<MultiplierProduct>();

         for (int i = 0; i < this.products.Count; i++)
         {
            MultiplierProduct multiplierProduct = this.products[i] as MultiplierProduct;
            if (multiplierProduct != null)
            {
               multiplerProducts.Add(multiplierProduct);
            }
         }

         return multiplerProducts;
      }

      /// <summary>
      /// Once gold was bought, a product priced 0.99 is hidden and one priced 1 is shown. Otherwise
      /// only production hides anything, and there only gold priced above 99.
      /// </summary>
      private bool IsGoldProductBlocked(GoldProduct goldProduct)
      {
         //// Cheapest gold if already purchased
         if (this.WasGoldPurchased)
         {
            return goldProduct.Price.Amount < PAYER_MINIMAL_USD_PURCHASE_PRICE;
         }

         if (this.IsPurchasesBlockingRequired)
         {
            //// Biggest gold if player has not purchased anything
            return goldProduct.Price.Amount > SCROOGE_MAXIMAL_USD_PURCHASE_PRICE;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// One purchase must equal the price of a single multiplier product; several must match the
      /// cumulative ladder sum below.
      /// </summary>
      private bool IsAllMoneySpentOnMultipliers(double playerMultiplierValue, decimal moneySpent)
      {
         return (this.player.IAPCount == 1 && this.IsMultiplicatorPurchase(playerMultiplierValue, moneySpent)) ||
            ((this.player.IAPCount > 1) && this.IsSeveralMultiplierPurchases(playerMultiplierValue, moneySpent));
      }

      /// <summary>
      /// True if some multiplier product has the player's multiplier amount, within EPSILON, and
      /// its price equals the spend exactly.
      /// </summary>
      private bool IsMultiplicatorPurchase(double playerMultiplierValue, decimal moneySpent)
      {
         for (int i = 0; i < this.products.Count; ++i)
         {
            MultiplierProduct multiplierProduct = this.products[i] as MultiplierProduct;
            if (multiplierProduct != null)
            {
               bool isTheMostExpensiveMultiplierValue = Math.Abs(playerMultiplierValue - multiplierProduct.MultiplierAmount) < EPSILON;
               if (isTheMostExpensiveMultiplierValue)
               {
                  if (multiplierProduct.Price.Amount == moneySpent)
                  {
                     return true;
                  }
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Multiplier products are summed in ascending price order up to the first whose amount
      /// matches the player's multiplier. With prices 2, 5 and 10 for amounts 2, 3 and 4 and a
      /// player at 3, the sum is 2 + 5 = 7, so a spend of 7 gives true and 12 gives false.
      /// </summary>
      private bool IsSeveralMultiplierPurchases(double playerMultiplierValue, decimal moneySpent)
      {
         List<MultiplierProduct> multiplierProducts = this.GetMultiplierProducts();

         multiplierProducts.Sort((p1, p2) => p1.Price.Amount.CompareTo(p2.Price.Amount));

         decimal sumMultiplierPrice = new decimal(0);
         for (int i = 0; i < multiplierProducts.Count; i++)
         {
            MultiplierProduct multiplierProduct = multiplierProducts[i];

            sumMultiplierPrice += multiplierProduct.Price.Amount;
            if (Math.Abs(multiplierProduct.MultiplierAmount - playerMultiplierValue) < EPSILON) 
            {
               return sumMultiplierPrice == moneySpent;
            }
         }

         return false;
      }

      /// <summary>
      /// With an active multiplier, products not above the current value, or pricier than another
      /// product of equal amount, are hidden. A player at 2 with products 2 at price 3, 3 at price
      /// 5 and 3 at price 4 sees only 3 at price 4. Without a multiplier, production shows only the
      /// priciest product of each amount.
      /// </summary>
      private bool IsMultiplierProductBlocked(MultiplierProduct multiplierProduct)
      {
         if (this.RevenueMultiplier.IsMultiply)
         {
            return multiplierProduct.MultiplierAmount <= this.RevenueMultiplier.GoldMultiplierValue ||
               !this.IsCheapestOfMultipliersAmount(multiplierProduct);
         }

         return this.IsPurchasesBlockingRequired && 
            !this.IsMostExpensiveOfMultipliersAmount(multiplierProduct);
      }

      /// <summary>
      /// Equal prices do not block, so tied products both count as cheapest.
      /// </summary>
      private bool IsCheapestOfMultipliersAmount(MultiplierProduct product)
      {
         for (int i = 0; i < this.products.Count; ++i)
         {
            MultiplierProduct other = this.products[i] as MultiplierProduct;
            if (other != null && !ReferenceEquals(product, other))
            {
               bool isTheSameMultiplierValue = Math.Abs(product.MultiplierAmount - other.MultiplierAmount) < EPSILON; 
               if (isTheSameMultiplierValue)
               {
                  if (other.Price.Amount < product.Price.Amount)
                  {
                     return false;
                  }
               }
            }
         }

         return true;
      }

      private bool IsMostExpensiveOfMultipliersAmount(MultiplierProduct product)
      {
         for (int i = 0; i < this.products.Count; ++i)
         {
            MultiplierProduct other = this.products[i] as MultiplierProduct;
            if (other != null && !ReferenceEquals(product, other))
            {
               bool isTheSameMultiplierValue = Math.Abs(product.MultiplierAmount - other.MultiplierAmount) < EPSILON;
               if (isTheSameMultiplierValue)
               {
                  if (other.Price.Amount > product.Price.Amount)
                  {
                     return false;
                  }
               }
            }
         }

         return true;
      }

      /// <summary>
      /// Hidden once the player bought a starter pack, or when the configuration says it is not
      /// visible at the current campaign mission.
      /// </summary>
      private bool IsStarterPackProductBlocked(string productId)
      {
         return this.player.IsStarterPackPurchased ||
            !this.gameConfiguration.IsStarterPackVisible(productId, GameContext.Game.Player.Campaign.CurrentMissionId);
      }

      /// <summary>
      /// Uses the same visibility check as starter packs but ignores purchase history.
      /// </summary>
      private bool IsOfficerPackProductBlocked(string productId)
      {
         return !this.gameConfiguration.IsStarterPackVisible(productId, GameContext.Game.Player.Campaign.CurrentMissionId);
      }
      #endregion

      /// <summary>
      /// Both flags are set, so Update only re-announces whatever list exists.
      /// </summary>
      private void PurchaseManager_BillingIsNotSupported(string message)
      {
         this.errorLoadingPurchases = true;
         this.ArePurchasesInitialized = true;

         Logger.Log("Shop. Billing is not supported.", "PURCHASE", 2);

         this.OnProductsUpdated();
      }

      /// <summary>
      /// Only ArePurchasesInitialized is set here, which is enough to keep Update from loading
      /// again.
      /// </summary>
      private void PurchaseManager_PurchasesFailedToBeLoaded(string errorMessage)
      {
         this.ArePurchasesInitialized = true;

         Logger.Log("Shop. Purchases load failed.", "PURCHASE", 2);

         this.OnProductsUpdated();
      }

      private void PurchaseManager_PurchasesLoaded()
      {
         Logger.Log("Shop. Purchases are loaded successfully.", "PURCHASE", 2);

         this.TryFinishPurchasesInitialization();
      }

      /// <summary>
      /// Each pending transaction goes through confirmation, and its finish handler calls this
      /// again, so the loop runs until none are pending; only then is the shop marked initialized
      /// and built.
      /// </summary>
      private void TryFinishPurchasesInitialization()
      {
         if (this.purchaseManager.HasPendingTransactions)
         {
            this.FinishPendingPurchases();
         }
         else
         {
            this.ArePurchasesInitialized = true;

            this.UpdateProductsList(this.purchaseManager.GetPurchases());
         }
      }

      /// <summary>
      /// The one-shot handler is attached before starting so the transaction-started event is not
      /// missed.
      /// </summary>
      private void FinishPendingPurchases()
      {
         this.OnProductAcquiringStarted();

         this.purchaseManager.PurchaseTransactionStarted += this.PurchaseManager_PendingPurchaseTransactionStarted;
         this.purchaseManager.StartPendingPurchaseTransaction();
      }

      private void PurchaseManager_PendingPurchaseTransactionStarted(PurchaseTransactionStartedEventArgs e)
      {
         Logger.Log("Shop. Pending transaction started.", "PURCHASE", 2);

         // Detached at once, so this handler serves only this pending transaction and not later
         // purchases.
         this.purchaseManager.PurchaseTransactionStarted -= this.PurchaseManager_PendingPurchaseTransactionStarted;
         
         var purchaseConfirmationFlow = new PurchaseConfirmationFlow(this.purchaseManager, this.shopComponent, this.authorizationController, this.player);
         purchaseConfirmationFlow.ConfirmationSucceeded += this.PurhcaseConfirmationFlow_ConfirmationFinished;
         purchaseConfirmationFlow.ConfirmationFailed += this.PurhcaseConfirmationFlow_ConfirmationFinished;
        
         purchaseConfirmationFlow.ConfirmPurchase(e.Receipt);
      }

      /// <summary>
      /// Success and failure both continue the pending loop and close the acquiring state opened in
      /// FinishPendingPurchases.
      /// </summary>
      private void PurhcaseConfirmationFlow_ConfirmationFinished()
      {
         this.OnProductAcquiringFinished();
         this.TryFinishPurchasesInitialization();
      }

      /// <summary>
      /// Each restored transaction opens its own acquiring state and confirmation flow.
      /// </summary>
      private void PurchaseManager_RestoreTransactionStarted(PurchaseTransactionStartedEventArgs e)
      {
         Logger.Log("Shop. Restore transaction started.", "PURCHASE", 2);

         this.OnProductAcquiringStarted();

         var purchaseConfirmationFlow = new PurchaseConfirmationFlow(this.purchaseManager, this.shopComponent, this.authorizationController, this.player);
         purchaseConfirmationFlow.ConfirmationSucceeded += this.RestorePurhcaseConfirmationFlow_ConfirmationFinished;
         purchaseConfirmationFlow.ConfirmationFailed += this.RestorePurhcaseConfirmationFlow_ConfirmationFinished;

         purchaseConfirmationFlow.ConfirmPurchase(e.Receipt);
      }

      /// <summary>
      /// After a confirmation the next pending transaction is started if any remain; otherwise the
      /// list is rebuilt.
      /// </summary>
      private void RestorePurhcaseConfirmationFlow_ConfirmationFinished()
      {
         this.OnProductAcquiringFinished();

         if (this.purchaseManager.HasPendingTransactions)
         {
            this.purchaseManager.StartPendingPurchaseTransaction();
         }
         else
         {
            this.UpdateProductsList(this.purchaseManager.GetPurchases());
         }
      }

      /// <summary>
      /// Closes the acquiring state opened by RestorePurchases before reporting the failure.
      /// </summary>
      private void PurchaseManager_RestoreTransactionsFailed(string errorMessage)
      {
         this.OnProductAcquiringFinished();
         this.OnRestoreTransactionsFailed();
      }

      private void PurchaseManager_RestoreTransactionsFinished()
      {
         this.OnProductAcquiringFinished();
         this.OnRestoreTransactionsFinished();
      }

      #region Events raising
      /// <summary>
      /// The delegate is copied to a local first so a handler removed between the null check and
      /// the call cannot cause a null invocation.
      /// </summary>
      private void OnRestoreTransactionsFinished()
      {
         Action eventHandler = this.RestoreTransactionsFinished;
         if (eventHandler != null)
         {
            eventHandler();
         }
      }

      private void OnRestoreTransactionsFailed()
      {
         Action eventHandler = this.RestoreTransactionsFailed;
         if (eventHandler != null)
         {
            eventHandler();
         }
      }
      #endregion

      private void ShopProductAcquiring_AcquiringStarted(IProductAcquiring shopProductAcquiring)
      {
         this.OnProductAcquiringStarted();
      }

      /// <summary>
      /// A finished purchase rebuilds the list so gold history and blocking reflect it.
      /// </summary>
      private void ShopProductAcquiring_AcquireFinished(IProductAcquiring shopProductAcquiring)
      {
         this.OnProductAcquiringFinished();
         this.UpdateProductsList(this.purchaseManager.GetPurchases());
      }

      private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
      {
         this.UpdateProductsList(this.purchaseManager.GetPurchases());
      }
   }
}
