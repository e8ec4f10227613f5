/*
 * Routes a friend-invite request by the connection's invite type, so Setup must run before Show.
 * The System type opens the platform's native invite dialog with localized text and then hides
 * this pop-up. The Custom type opens this pop-up and fills its presenter.
 */
using Assets.Scripts.Core.Communication;

public sealed class PopupInviteFriends : Popup
{
    [UnityEngine.SerializeField]
    private InviteFriendsPresenter presenter;
	private SocialConnection socialConnection;

    public void Setup(SocialConnection socialConnection)
	{
		this.socialConnection = socialConnection;
	}

	public override void Show()
	{
        if (IsActive)
        {
            return;
        }

		// Any other invite type leaves the pop-up hidden and does nothing.
		if (socialConnection.FriendInviteType == FriendInviteType.System)
		{
			var title = Loc.GetTranslation("Social", "InviteFriendsPopupCaption");
			var textMessage = Loc.GetTranslation("Social", "InviteFriendsTextMessage");

			socialConnection.ShowNativeInvitePopup(title, textMessage);

			Hide();
		}
		else if (socialConnection.FriendInviteType == FriendInviteType.Custom)
		{
			base.Show();
            presenter.UpdateContent(socialConnection);
		}
	}
}
