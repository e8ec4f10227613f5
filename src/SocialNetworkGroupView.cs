/*
 * Shows one social network group card with its name, picture, background color and join reward.
 * The join button shows the progress HUD and calls Join on the group.
 */
using UnityEngine;

public sealed class SocialNetworkGroupView : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel joinAwardLabel;

    [SerializeField]
    private UIEventButton joinButton;

    [SerializeField]
    private UISprite groupPicture;

    [SerializeField]
    private UISprite backgroudSprite;

    private SocialNetworkGroup socialNetworkGroup;

    public void Setup(SocialNetworkGroup socialNetworkGroup)
    {
        this.socialNetworkGroup = socialNetworkGroup;

        joinAwardLabel.text = "+" + FormatNumberWithDelimiters.GetFormatedDouble(socialNetworkGroup.JoinReward.Real, ',', '.', 3, 2);

        groupPicture.spriteName = socialNetworkGroup.Info.PictureName;
        // Resizes the sprite to the new picture's native size.
        groupPicture.MakePixelPerfect();

        nameLabel.text = socialNetworkGroup.Info.Name;
        backgroudSprite.color = socialNetworkGroup.Info.BackgroundColor;
    }

    private void Start()
    {
        joinButton.Click += JoinButton_Click;
    }

    private void JoinButton_Click()
    {
        JoinGroup();
    }

    /// <summary>
    /// This relies on Setup having run first; the HUD is shown before Join is called.
    /// </summary>
    private void JoinGroup()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        socialNetworkGroup.Join();
    }
}
