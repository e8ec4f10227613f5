namespace ClientScript.Shop
{
    using System;
    using Dranera.PocketTroopers.Common;

    /// <summary>
    /// Has the server check a store purchase and credit it to the player, then closes the store's
    /// transaction. A receipt the server refuses, or one it has credited before, is closed too, so
    /// the store stops offering it; a relogin during the check postpones the transaction.
    /// </summary>
    public sealed class PurchaseConfirmationFlow
    {
        private readonly IPurchaseManager purchaseManager;

        private readonly IShopComponent shopComponent;

        private readonly AuthorizationController authorizationController;

        private readonly Player player;

        public PurchaseConfirmationFlow(IPurchaseManager purchaseManager, IShopComponent shopComponent, AuthorizationController authorizationController, Player player)
        {
            this.purchaseManager = purchaseManager;
            this.shopComponent = shopComponent;
            this.authorizationController = authorizationController;
            this.player = player;
        }

        public event Action ConfirmationSucceeded;

        public event Action ConfirmationFailed;

        /// <summary>
        /// Sends the receipt of the store's current transaction to the server.
        /// </summary>
        /// <param name="receipt">The receipt of the purchase.</param>
        public void ConfirmPurchase(PurchaseReceipt receipt)
        {
            AssertUtils.NotNull(receipt, "receipt");
            Logger.Log(string.Format("Confirm purchase transaction {0}.", receipt.TransactionId), "PURCHASE");

            this.authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
            var operation = this.shopComponent.ConfirmInAppPurchase(receipt.ReceiptData);
            operation.Succeeded += this.ConfirmOperation_Succeeded;
            operation.InvalidPaymentReceiptError += this.ConfirmOperation_Refused;
            operation.PaymentTransactionExistsError += this.ConfirmOperation_Refused;
            operation.Send();
        }

        private void ConfirmOperation_Succeeded(PurchaseConfirmedEventArgs e)
        {
            this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;

            this.player.Resources.SetResources(e.Money, e.SkillPoints);
            this.player.SetInAppStats(e.IAPCount, e.IAPTotalUSD, e.IsStarterPackPurchased);
            this.player.RevenueMultiplier.SetData(e.GoldMultiplier);
            if (e.InventoryData != null)
            {
                this.player.Inventory.UpdateData(e.InventoryData);
            }

            this.purchaseManager.CloseCurrentPurchaseTransaction();
            this.OnEvent(this.ConfirmationSucceeded);
        }

        private void ConfirmOperation_Refused()
        {
            this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
            Logger.LogWarning("The purchase is refused by the server. The transaction is closed.", "PURCHASE");
            this.purchaseManager.CloseCurrentPurchaseTransaction();
            this.OnEvent(this.ConfirmationFailed);
        }

        private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
        {
            this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
            this.purchaseManager.PostponeCurrentPurchaseTransaction();
            this.OnEvent(this.ConfirmationFailed);
        }

        private void OnEvent(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
