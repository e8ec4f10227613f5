/*
 * Shows the leaderboard row that asks the player to connect a social network or, once any
 * connection can send invites, to invite friends. Initialize picks the texts and the connect
 * reward from the connection set. A click checks invite availability again and either opens the
 * invite dialog or tries to connect. Connecting subscribes to the set's success and failure events
 * and shows a progress HUD, and either event unsubscribes and hides it again.
 */
using System;
using System.Linq;

using UnityEngine;

using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public sealed class SocialNetworkLeaderboardItemView : UIAlternantBackItemView
{
    #region Fields

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private UITable rewardTable;

    [SerializeField]
    private UILabel rewardValueLabel;

    [SerializeField]
    private UIEventButton button;

    [SerializeField]
    private UILabel buttonLabel;

    private SocialConnections socialConnections;

    #endregion

    #region Methods

    private void Awake()
    {
        this.button.Click += Button_Click;
    }

    public void Initialize(SocialConnections socialConnections)
    {
        this.socialConnections = socialConnections;

        // Invite mode applies if at least one connection allows invites; this choice sets both
        // texts and whether the reward is shown.
        bool isAvailableForInvites = socialConnections.Any(s => s.IsAvailableForInvites);

        this.descriptionLabel.text = GetDescriptionText(isAvailableForInvites);
        this.buttonLabel.text = GetButtonText(isAvailableForInvites);

        if (isAvailableForInvites)
        {
            HideConnectReward();
        }
        else
        {
            ShowConnectReward();
        }
    }

    private static string GetDescriptionText(bool isAvailableForInvites)
    {
        string translationKey = isAvailableForInvites ? "InviteFriendsDescription" : "SocialNetworkLoginText";
        string descriptionTranslation = Loc.GetTranslation("Social", translationKey);
        return descriptionTranslation;
    }

    private static string GetButtonText(bool isAvailableForInvites)
    {
        string translationKey = isAvailableForInvites ? "SocialNetworkInviteFriendsButtonText" : "SocialNetworkLoginButtonText";
        string buttonTranslation = Loc.GetTranslation("Social", translationKey);
        return buttonTranslation;
    }

    private void HideConnectReward()
    {
        this.rewardTable.gameObject.SetActive(false);
    }

    private void ShowConnectReward()
    {
        this.rewardTable.gameObject.SetActive(true);

        string formatedReward = GetFormatedConnectMultipliedReward();

        this.rewardValueLabel.text = string.Format("+{0}", formatedReward);

        this.rewardTable.Reposition();
    }

    /// <summary>
    /// Builds "&lt;reward&gt; [bf5fff]&lt;multiplier&gt;[&lt;label colour&gt;]": the NGUI colour
    /// tags tint only the multiplier and then switch back to the label's own colour, which
    /// ToHtmlStringRGB gives as six hex digits without '#'.
    /// </summary>
    private string GetFormatedConnectMultipliedReward()
    {
        Money realReward = GetConnectRewardSummary();

        string htmlColor = ColorUtility.ToHtmlStringRGB(this.rewardValueLabel.color);
        return string.Format("{0} {2}{1}[{3}]", realReward.Real, GameContext.Game.Player.RevenueMultiplier.FormatedGoldMultiplier, "[bf5fff]", htmlColor);
    }

    private Money GetConnectRewardSummary()
    {
        // Only connections whose IsExists is false are counted, so the sum covers first-connect
        // rewards still to be earned; with none, it stays Money.Zero.
        var validConnetions = socialConnections.Where(s => s.IsExists == false);

        Money realReward = Money.Zero;

        foreach (SocialConnection connection in validConnetions)
        {
            realReward += connection.FirstConnectReward;
        }

        return realReward;
    }

    /// <summary>
    /// Subscribing before Connect means a result reported during the call is still caught.
    /// </summary>
    private void Connect(SocialConnection socialConnection)
    {
        SubcribeToSocialConnectionEvents();
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        socialConnection.Connect();
    }

    /// <summary>
    /// Skips the advert when every connection already exists; otherwise the result is whether the
    /// advert service showed one for the summed reward.
    /// </summary>
    private bool TryShowAdvertisement()
    {
        return socialConnections.AreAllConnectionsExist == false
            && LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseSocialConnectRewardBenefit(GetConnectRewardSummary());
    }

    private void SubcribeToSocialConnectionEvents()
    {
        socialConnections.ConnectSucceeded += SocialConnection_ConnectSucceeded;
        socialConnections.ConnectFailed += SocialConnection_ConnectFailed;
    }

    private void UnsubcribeFromSocialConnectionEvents()
    {
        socialConnections.ConnectSucceeded -= SocialConnection_ConnectSucceeded;
        socialConnections.ConnectFailed -= SocialConnection_ConnectFailed;
    }

    /// <summary>
    /// When an advert is shown, nothing else happens on this click. Otherwise a single connection
    /// is connected directly, and several open the selection popup.
    /// </summary>
    private void TryConnectSocialNetwork()
    {
        if (TryShowAdvertisement() == false)
        {
            if (socialConnections.Count() == 1)
            {
                SocialConnection socialConnection = socialConnections.First();
                Connect(socialConnection);
            }
            else
            {
                PopupManager.ShowNotConnectedSocialNetworksSelection(null);
            }
        }
    }

    /// <summary>
    /// Availability is read again at click time instead of reusing the result from Initialize.
    /// </summary>
    private void Button_Click()
    {
        bool isAvailableForInvites = socialConnections.Any(s => s.IsAvailableForInvites);

        if (isAvailableForInvites)
        {
            PopupManager.ShowInviteFriendsDialog();
        }
        else
        {
            TryConnectSocialNetwork();
        }
    }

    private void SocialConnection_ConnectSucceeded()
    {
        UnsubcribeFromSocialConnectionEvents();
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void SocialConnection_ConnectFailed()
    {
        UnsubcribeFromSocialConnectionEvents();
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    #endregion
}
