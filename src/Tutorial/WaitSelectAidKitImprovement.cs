/*
 * Guides the player to select the first medical room improvement in the improvements shop.
 * StartWait looks through the product views under a tagged parent for that improvement, subscribes
 * to its Selected event and flashes the hand on it. If no view matches, it logs an error and
 * interrupts. Selecting the view completes the step.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitSelectAidKitImprovement : WaitUserAction
    {
        private readonly ITutorialHand hand;
        /// <summary>
        /// Stays null when the location check interrupted first or no view matched; OnFinish then
        /// skips the unsubscribe.
        /// </summary>
        private RoomImprovementProductView improvementProductView;

        public WaitSelectAidKitImprovement(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void StartWait()
        {
            base.StartWait();
            
            if (IsAwaiting)
            {
                GameObject productViewsParent = GetImprovementShopProductViewsParent();
                improvementProductView = GetShopProductView(productViewsParent, RoomImprovementName.MedicalRoomImprovement1);

                if (improvementProductView)
                {
                    improvementProductView.Selected += ImprovementProductView_Selected;
                    hand.ShowFlashing(improvementProductView.gameObject);
                }
                else
                {
                    Logger.LogError(string.Format("Cannot find item with id {0} in improvement shop.", RoomImprovementName.MedicalRoomImprovement1), "UNGROUPED");
                    Interrupt();
                }
            }
        }

        protected override void OnFinish()
        {
            if (improvementProductView)
            {
                improvementProductView.Selected -= ImprovementProductView_Selected;
            }
            
            hand.Hide();
        }

        private RoomImprovementProductView GetShopProductView(GameObject productViewsParent, RoomImprovementName roomImprovement)
        {
            // Passing true includes inactive children, so the view is found even while it is
            // hidden.
            RoomImprovementProductView[] improvements = productViewsParent.GetComponentsInChildren<RoomImprovementProductView>(true);
            for (int index = 0; index < improvements.Length; index++)
            {
                RoomImprovementProductView improvement = improvements[index];
                // The explicit cast throws for any product that is not a RoomImprovementProduct,
                // so every view under this parent must carry one.
                var look = (RoomImprovementProduct) improvement.Product;
                RoomImprovementName roomImprovementName = look.ImprovementName;

                // The first match in child order wins; null means no view offers that improvement.
                if (roomImprovementName == roomImprovement)
                {
                    return improvement;
                }
            }

            return null;
        }

        private GameObject GetImprovementShopProductViewsParent()
        {
            return GameObjectTag.GetObject(GameObjectTagName.ImprovementsShopItemsParent);
        }
        
        private void ImprovementProductView_Selected()
        {
            Complete();
        }
    }
}
