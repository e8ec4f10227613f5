using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Dranera.PocketTroopers.ShopSystem.Information
{
    /// <summary>
    /// Part of a reward that shows the VIP subscription the reward brings, with its duration; a
    /// reward without a subscription hides it.
    /// </summary>
    public sealed class VipSubscriptionRewardView : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Object shown while the reward brings a subscription.")]
        private GameObject view;

        [SerializeField]
        [Tooltip("Label with the duration of the subscription.")]
        private UILabel durationLabel;

        /// <summary>
        /// Gets the id of the shown subscription, or null.
        /// </summary>
        public string VipSubscriptionId { get; private set; }

        /// <summary>
        /// Shows the subscription of the reward.
        /// </summary>
        /// <param name="vipSubscriptionId">The id of the subscription; null or empty when the reward brings none.</param>
        public void SetVipSubscriptionReward(string vipSubscriptionId)
        {
            this.VipSubscriptionId = vipSubscriptionId;
            bool hasSubscription = !string.IsNullOrEmpty(vipSubscriptionId);

            GameObject root = this.view != null ? this.view : this.gameObject;
            root.SetActive(hasSubscription);
            if (!hasSubscription || this.durationLabel == null)
            {
                return;
            }

            VipSubscriptionConfig config = new GameConfigProvider().GetVipSubscriptionConfigById(vipSubscriptionId);
            this.durationLabel.text = config != null ? config.Duration.ToShortCoupleTimeComonentString(true) : string.Empty;
        }
    }
}
