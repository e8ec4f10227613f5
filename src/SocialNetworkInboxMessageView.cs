using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Inbox row offering a reward for connecting a social network account.
/// </summary>
public sealed class SocialNetworkInboxMessageView : InboxMessageView
{
    #region Fields

    /// <summary>
    /// Login button.
    /// </summary>
    [SerializeField]
    private UIEventButton loginButton;

    /// <summary>
    /// Revard label.
    /// </summary>
    [SerializeField]
    private UILabel prizeLabel;

    /// <summary>
    /// Login label.
    /// </summary>
    [SerializeField]
    private UILabel loginLabel;

    /// <summary>
    /// Inbox view. 
    /// </summary>
    private InboxView inboxView;

    #endregion

    #region Properties

    #region View Model

    /// <summary>
    /// Gets social connections.
    /// </summary>
    private SocialConnections SocialConnections
    {
        // Read from the live player on every access, so it always reflects the current connection
        // state.
        get { return GameContext.Game.Player.SocialConnections; }
    }

    #endregion

    #endregion

    #region Monobehaviour methods

    /// <summary>
    /// Monobehavioiur callback.
    /// </summary>
    private void Start()
    {
        loginButton.Click += LoginButton_Click;
    }

    #endregion

    #region IInboxEntityView implementation

    /// <summary>
    /// Initialize the view with model data.
    /// </summary>
    public override void Initialize(InboxView inboxView, InboxMessage inboxMessage)
    {
        base.Initialize(inboxMessage);

        this.inboxView = inboxView;
        // Calls the private overload with the cast message; the cast throws for any other message
        // type.
        Initialize((SocialNetworkLoginInboxMessage)inboxMessage);
    }

    #endregion

    #region InboxMessageView implementation

    /// <summary>
    /// Handles messages action.
    /// </summary>
    protected override void HandleActionApplied()
    {
        // A full refresh, because logging in can change which messages the inbox holds.
        inboxView.FullRefresh();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Gets string of first connection reward.
    /// </summary>
    /// <param name="message">Social network login message.</param>
    /// <returns>Returns string of first connection reward.</returns>
    private string GetFormatedConnectMultipliedReward(SocialNetworkLoginInboxMessage message)
    {
        // The label's own color is captured so the text can switch back to it after the
        // highlighted part.
        string currentHexColor = ColorUtility.ToHtmlStringRGB(prizeLabel.color);
        // The result is the reward, a space, the multiplier in the highlight color, then a tag
        // restoring the label color. For example, with a reward of 100, a multiplier of x2 and a
        // white label, the text is "100 [bf5fff]x2[FFFFFF]".
        return string.Format(
            "{0} {2}{1}[{3}]",
            message.FirstConnectRewardSummary.Real,
            GameContext.Game.Player.RevenueMultiplier.FormatedGoldMultiplier,
            "[bf5fff]",
            currentHexColor);
    }

    /// <summary>
    /// Setup views.
    /// </summary>
    private void Initialize(SocialNetworkLoginInboxMessage message)
    {
        // The reward line is shown only while at least one network is still unconnected.
        if (this.SocialConnections.AreAllConnectionsExist)
        {
            HideConnectReward();
        }
        else
        {
            ShowConnectReward(message);
        }

        loginLabel.text = Loc.GetTranslation("Social", "SocialNetworkLoginText");
    }

    /// <summary>
    /// Hide connect reward.
    /// </summary>
    private void HideConnectReward()
    {
        prizeLabel.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Show connection reward.
    /// </summary>
    private void ShowConnectReward(SocialNetworkLoginInboxMessage message)
    {
        prizeLabel.transform.parent.gameObject.SetActive(true);
        string formatedReward = GetFormatedConnectMultipliedReward(message);
        prizeLabel.text = string.Format("+{0}", formatedReward);
    }

    /// <summary>
    /// Try show revard advertisement.
    /// </summary>
    /// <returns>Return true if advertisement is showed; otherwise false.</returns>
    private bool TryShowAdvertisement()
    {
        SocialNetworkLoginInboxMessage message = (SocialNetworkLoginInboxMessage)Message;

        // Short-circuits, so the ad is offered only while some connection is missing.
        return SocialConnections.AreAllConnectionsExist == false
               && LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseSocialConnectRewardBenefit(message.FirstConnectRewardSummary);
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles click on login button.
    /// </summary>
    private void LoginButton_Click()
    {
        if (TryShowAdvertisement() == false)
        {
            // With a single network there is nothing to choose from, so the action is applied
            // directly; otherwise the player picks from the networks not yet connected.
            if (SocialConnections.Count() == 1)
            {
                ApplyAction();
            }
            else
            {
                PopupManager.ShowNotConnectedSocialNetworksSelection(null);
            }
        }
    }

    #endregion
}
