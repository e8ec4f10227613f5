/*
 * Previews a friend's army. Initialize stores the friend's game id and social user, and Show
 * passes them to the presenter, so Initialize must come before Show.
 */
using UnityEngine;

public sealed class FriendArmyPreviewScreen : MenuScreen
{
    [SerializeField]
    private FriendArmyPreviewPresenter friendArmyPreviewPresenter;

    private string friendGameId;
    private SocialNetworkUser friendSocialUser;

    public override void Show()
    {
        base.Show();
        friendArmyPreviewPresenter.ShowOpponent(friendGameId, friendSocialUser);
    }

    public override void Hide()
    {
        base.Hide();
        friendArmyPreviewPresenter.HideOpponent();
    }

    public void Initialize(string friendGameId, SocialNetworkUser friendSocialUser)
    {
        this.friendSocialUser = friendSocialUser;
        this.friendGameId = friendGameId;
    }

    /// <summary>
    /// Back handling is left entirely to the presenter; the base Back is not called.
    /// </summary>
    public override void Back()
    {
        friendArmyPreviewPresenter.ProcessBack();
    }
}
