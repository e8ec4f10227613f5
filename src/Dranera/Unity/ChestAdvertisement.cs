namespace Dranera.Unity
{
    using System.Linq;

    /// <summary>
    /// Offers chests to the player in the military base: the starter pack when the workbench has
    /// just been unlocked, another chest when the player comes back to an unlocked workbench. Each
    /// offer is made once a session and only for a product the player can acquire; accepting it
    /// opens the product in the shop.
    /// </summary>
    public sealed class ChestAdvertisement : LazyPersistentSingleton<ChestAdvertisement>
    {
        #region Fields

        private bool isStarterPackAdvertised;

        private bool isSecondChestAdvertised;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Offers the starter pack, unless it has been offered this session or can't be bought.
        /// </summary>
        public void ShowStarterPackAdvertisement()
        {
            if (isStarterPackAdvertised)
            {
                return;
            }

            var product = FindAcquirableProduct<StarterPackProduct>();
            if (product == null)
            {
                return;
            }

            isStarterPackAdvertised = true;
            var player = Dranera.PocketTroopers.GameContext.Game.Player;
            var assembler = new StarterPackProductInfoAssembler(new GameConfigProvider(), player.RevenueMultiplier);
            PopupManager.ShowAdvertisement(assembler.GetStarterPackProductInfo(product), () => PopupManager.ShowShop(product));
        }

        /// <summary>
        /// Offers a chest of the shop, unless one has been offered this session or none can be
        /// acquired.
        /// </summary>
        public void ShowSecondChestAdvertisement()
        {
            if (isSecondChestAdvertised)
            {
                return;
            }

            var product = FindAcquirableProduct<ChestProduct>();
            if (product == null)
            {
                return;
            }

            isSecondChestAdvertised = true;
            var assembler = new ChestProductInfoAssembler();
            PopupManager.ShowAdvertisement(assembler.GetChestProductInfo(product), () => PopupManager.ShowShop(product));
        }

        #endregion

        #region Methods

        private static T FindAcquirableProduct<T>()
            where T : ShopProduct
        {
            var game = Dranera.PocketTroopers.GameContext.Game;
            if (game == null || game.Shop == null)
            {
                return null;
            }

            return game.Shop.GetShopProducts(product => product is T && product.CanAcquire()).Cast<T>().FirstOrDefault();
        }

        #endregion
    }
}
