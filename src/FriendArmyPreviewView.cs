using System;
using UnityEngine;

/// <summary>
/// Look at a friend's army on the battle table: the friend's name and picture, and the way back.
/// </summary>
public sealed class FriendArmyPreviewView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the friend's name.")]
    private UILabel friendNameLabel;

    [SerializeField]
    [Tooltip("Picture of the friend.")]
    private AvatarView avatarView;

    [SerializeField]
    [Tooltip("Button that leaves the friend's army.")]
    private UIEventButton backButton;

    /// <summary>
    /// Raised when the player leaves the friend's army.
    /// </summary>
    public event Action BackButtonClick;

    private void Awake()
    {
        this.backButton.Click += this.BackButton_Click;
    }

    /// <summary>
    /// Shows whose army it is.
    /// </summary>
    /// <param name="friend">The friend.</param>
    public void UpdateArmyInfo(SocialNetworkUser friend)
    {
        if (friend == null)
        {
            this.friendNameLabel.text = string.Empty;
            return;
        }

        this.friendNameLabel.text = string.Format("{0} {1}", friend.FirstName, friend.LastName);
        if (this.avatarView != null)
        {
            this.avatarView.Initialize(friend.AvatarURL);
        }
    }

    private void BackButton_Click()
    {
        Action handler = this.BackButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
