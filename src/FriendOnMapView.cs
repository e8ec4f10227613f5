/*
 * Draws a map marker for a group of social users. The player, if given, or else the first friend
 * supplies the avatar. A stack of background cards grows with the number of users, and an arrow
 * points out in the configured direction. With no user at all, the marker object is deactivated
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

[SelectionBase]
public sealed class FriendOnMapView : MonoBehaviour
{
    [SerializeField]
    private AvatarView avatarView;

    [SerializeField]
    private Transform arrow;

    [SerializeField]
    private Transform[] backgrounds;

    [SerializeField]
    private ViewDirection direction = ViewDirection.Down;

    [SerializeField]
    private int arrowOffset = 72;

    [SerializeField]
    private Vector2 offset = new Vector2(6f, 6f);

    public void Show(IList<SocialNetworkUser> friendsSocialInfo, SocialNetworkUser playerSocialInfo = null)
    {
        // friendsSocialInfo must not be null, because both helpers read its Count.
        SocialNetworkUser topVisibleUser = GetTopVisibleUser(friendsSocialInfo, playerSocialInfo);
        int usersCount = GetUsersCount(friendsSocialInfo, playerSocialInfo);

        if (topVisibleUser != null)
        {
            SetupArrow(direction);
            SetupBackgrounds(usersCount);
            // This is set before activation: AvatarView loads only while active, so otherwise its
            // OnEnable loads the stored URL once Show activates the object.
            avatarView.Initialize(topVisibleUser.AvatarURL);
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private SocialNetworkUser GetTopVisibleUser(IList<SocialNetworkUser> friendsSocialInfo, SocialNetworkUser playerSocialInfo)
    {
        SocialNetworkUser result = null;

        if (playerSocialInfo != null)
        {
            result = playerSocialInfo;
        }
        else if (friendsSocialInfo.Count > 0)
        {
            result = friendsSocialInfo[0];
        }

        return result;
    }

    private int GetUsersCount(IList<SocialNetworkUser> friendsSocialInfo, SocialNetworkUser playerSocialInfo)
    {
        // The player counts as one extra user, so three friends plus the player give 4.
        return friendsSocialInfo.Count + (playerSocialInfo == null ? 0 : 1);
    }

    /// <summary>
    /// With arrowOffset 72, Left puts the arrow at (-72, 0) unrotated, Right at (72, 0) turned 180
    /// degrees, Up at (0, 72) turned -90, and Down at (0, -72) turned 90.
    /// </summary>
    private void SetupArrow(ViewDirection direction)
    {
        switch (direction)
        {
            case ViewDirection.Left:
                arrow.localPosition = -Vector2.right * arrowOffset;
                arrow.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case ViewDirection.Right:
                arrow.localPosition = Vector2.right * arrowOffset;
                arrow.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case ViewDirection.Up:
                arrow.localPosition = Vector2.up * arrowOffset;
                arrow.localEulerAngles = new Vector3(0, 0, -90);
                break;
            case ViewDirection.Down:
                arrow.localPosition = -Vector2.up * arrowOffset;
                arrow.localEulerAngles = new Vector3(0, 0, 90);
                break;
        }
    }

    private void SetupBackgrounds(int usersNum)
    {
        // There is one card per user, up to the number of cards: with 3 cards, 5 users show all 3
        // and 1 user shows only the first.
        int backgroundsToShowCount = Mathf.Clamp(usersNum, 0, backgrounds.Length);

        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].gameObject.SetActive(i < backgroundsToShowCount);
            var localOffset = GetViewLocalOffset(direction);
            // Every card is repositioned, hidden ones too. Card i sits at i times the direction
            // offset, so with Down and (6, 6) the third card is at (12, 12).
            backgrounds[i].localPosition = localOffset * i;
        }
    }

    private Vector2 GetViewLocalOffset(ViewDirection direction)
    {
        switch (direction)
        {
            case ViewDirection.Left:
                // The signs flip per direction, so the default offset becomes (6, -6) for Left,
                // (-6, -6) for Right, (-6, 6) for Up and (6, 6) for Down.
                return Vector2.Scale(offset, new Vector2(1f, -1f));
            case ViewDirection.Right:
                return Vector2.Scale(offset, new Vector2(-1f, -1f));
            case ViewDirection.Up:
                return Vector2.Scale(offset, new Vector2(-1f, 1f));
            case ViewDirection.Down:
                return Vector2.Scale(offset, new Vector2(1f, 1f));
            default:
                return Vector2.zero;
        }
    }

    private enum ViewDirection
    {
        Left,
        Right,
        Up,
        Down,
    }
}
