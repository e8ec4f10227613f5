/*
 * Shows one invite row with a user's avatar and full name. Clicking the invite button raises
 * InviteButtonClicked with that user.
 */
using System;
using UnityEngine;

public sealed class SocialNetworkInviteItemView : UIAlternantBackItemView
{
    [SerializeField]
    private AvatarView avatarView;

    [SerializeField]
    private UIEventButton inviteButton;

    [SerializeField]
    private UILabel vkNameLabel;

    public event Action<SocialNetworkUser> InviteButtonClicked;

    public SocialNetworkUser Data { get; private set; }

    private void Start()
    {
        inviteButton.Click += InviteButton_Click;
    }

    public void Initialize(SocialNetworkUser user)
    {
        Data = user;
        // Data is stored even when null; a click then reports null, and the avatar and name keep
        // their earlier content.
        if (user != null)
        {
            avatarView.Initialize(user.AvatarURL);
            vkNameLabel.text = string.Format("{0} {1}", user.FirstName, user.LastName);
        }
    }

    private void InviteButton_Click()
    {
        OnInviteButtonClicked(Data);
    }

    private void OnInviteButtonClicked(SocialNetworkUser user)
    {
        Action<SocialNetworkUser> handler = InviteButtonClicked;
        if (handler != null)
        {
            handler(user);
        }
    }
}
