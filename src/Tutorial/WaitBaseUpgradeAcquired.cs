/*
 * Completes this tutorial step as soon as the shop starts acquiring any product, while the player
 * stays in the "ShopUpgrades" location. The shop is captured when the step is built, hooked in
 * StartWait, and released in OnFinish on either outcome.
 */
using Dranera.PocketTroopers.Common.Configuration;

using UnityEngine;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class WaitBaseUpgradeAcquired : WaitUserAction
    {
        private readonly Shop shop;

        public WaitBaseUpgradeAcquired(MonoBehaviour contextBehaviour) : base(contextBehaviour)
        {
            shop = GameContext.Game.Shop;
            RequiredLocations = new[] { "ShopUpgrades" };
        }
        
        public override void StartWait()
        {
            base.StartWait();
            // A failed location check in base.StartWait has already interrupted by this point, so
            // no handler is attached.
            if (!IsAwaiting)
            {
                return;
            }
            
            shop.ProductAcquiringStarted += Shop_ProductAcquiringStarted;
        }

        protected override void OnFinish()
        {
            shop.ProductAcquiringStarted -= Shop_ProductAcquiringStarted;
        }

        private void Shop_ProductAcquiringStarted()
        {
            Complete();
        }
    }
}
