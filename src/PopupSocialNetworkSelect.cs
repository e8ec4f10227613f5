/*
 * Popup for picking a social network. Setup sets the mode and an optional close callback. Show
 * builds one item per matching connection and subscribes to login and connect events. A successful
 * or failed connect hides the popup. Hide destroys the items, unsubscribes and reports to the
 * callback whether a connection succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class PopupSocialNetworkSelect : Popup
{
    [SerializeField]
    private SocialNetworkSelectItemView itemViewPrefab;
    [SerializeField]
    private UITable table;

    private bool isInvite;
    private bool connectedSuccessfully = false;

    private List<SocialNetworkSelectItemView> itemViews;

    private System.Action<bool> onCloseHandler;

    private SocialConnections SocialConnections
    {
        get { return GameContext.Game.Player.SocialConnections; }
    }

    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    /// <summary>
    /// This resets the connect result, so the callback only reports true for a connection made
    /// during this opening.
    /// </summary>
    public void Setup(bool isInvite, System.Action<bool> onClose = null)
    {
        this.isInvite = isInvite;
        this.onCloseHandler = onClose;
        this.connectedSuccessfully = false;
    }

    public override void Show()
    {
        // The items are built before base.Show, so the list is already filled when the popup
        // appears.
        Initialize();
        AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
        SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        SocialConnections.ConnectFailed += SocialConnections_ConnectFailed;

        base.Show();
    }

    public override void Hide()
    {
        foreach (var itemView in itemViews)
        {
            Destroy(itemView.gameObject);
        }

        itemViews.Clear();

        AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        SocialConnections.ConnectSucceeded -= this.SocialConnections_ConnectSucceeded;
        SocialConnections.ConnectFailed -= SocialConnections_ConnectFailed;

        if (this.onCloseHandler != null)
        {
            // The handler is cleared before it is invoked. If the callback leads to Hide again, it
            // does not run a second time.
            var handler = this.onCloseHandler;
            this.onCloseHandler = null;
            handler(this.connectedSuccessfully);
        }

        base.Hide();
    }

    private void Initialize()
    {
        itemViews = new List<SocialNetworkSelectItemView>();

        // In invite mode the list shows connections available for invites. Otherwise it shows only
        // connections not yet connected, so one that has just connected drops out on refresh.
        IEnumerable<SocialConnection> connections = isInvite ? this.SocialConnections.Where(s => s.IsAvailableForInvites) : this.SocialConnections.Where(s => !s.IsConnected);

        foreach (var connection in connections)
        {
            var itemView = CreateSocialNetworkSelectItemView(connection);
            itemViews.Add(itemView);
        }
    }

    private SocialNetworkSelectItemView CreateSocialNetworkSelectItemView(SocialConnection socialConnection)
    {
        var itemView = Instantiate(itemViewPrefab);
        itemView.transform.parent = table.transform;
        // The transform is reset after parenting so the item takes the table's local space.
        itemView.transform.Reset(true);

        itemView.Initialize(socialConnection);

        return itemView;
    }

    /// <summary>
    /// Rebuilds the items from the current connection state, for example after a login changes
    /// which networks are connected.
    /// </summary>
    private void RefreshPopup()
    {
        foreach (var itemView in itemViews)
        {
            Destroy(itemView.gameObject);
        }

        itemViews.Clear();

        this.Initialize();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        RefreshPopup();
    }

    private void SocialConnections_ConnectFailed()
    {
        // The result is set before Hide, because Hide passes it straight to the close callback.
        connectedSuccessfully = false;
        this.Hide();
    }

    private void SocialConnections_ConnectSucceeded()
    {
        connectedSuccessfully = true;
        this.Hide();
    }
}
