/*
 * Fills an NGUI grid inside a scroll view with one invite row per social user, up to 50 rows.
 * UpdateView destroys all grid children and builds new rows from a prefab. Each row's invite click
 * is re-raised through this view's InviteButtonClicked event. RemoveItem drops a single row.
 * Handlers are detached before rows are destroyed or forgotten, so only rows still in items stay
 * subscribed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Object = UnityEngine.Object;

public sealed class InviteFriendsView : MonoBehaviour
{
    private const int MAX_FRIENDS_COUNT = 50;
    private const string VIEW_PATH = "UI/InviteFriends/SocialItem";

    [SerializeField]
    private UIGrid grid;

    [SerializeField]
    private UIScrollView scrollView;

    private readonly List<SocialNetworkInviteItemView> items = new List<SocialNetworkInviteItemView>();
    private Transform gridTransform;

    private bool selectAllToggleChangedProgrammatically;

    public event Action<SocialNetworkUser> InviteButtonClicked;

    private void Awake()
    {
        gridTransform = grid.transform;
    }

    public void RemoveItem(SocialNetworkUser invitedFriend)
    {
        // Rows are matched with == against their stored Data; when no row matches, nothing
        // changes.
        var itemForDelete = items.FirstOrDefault(item => item.Data == invitedFriend);
        if (itemForDelete != null)
        {
            itemForDelete.InviteButtonClicked -= InviteItemView_InviteButtonClicked;
            NGUITools.Destroy(itemForDelete.gameObject);
            items.Remove(itemForDelete);
            grid.Reposition();
            // Clamps scrolling so that removing a row near the end does not leave the view past
            // the content.
            scrollView.RestrictWithinBounds(false);
        }
    }

    public void UpdateView(IEnumerable<SocialNetworkUser> friends)
    {
        // It is read again here so that DeleteItems has it even if this runs before Awake.
        gridTransform = grid.transform;
        DeleteItems();
        var enumerable = friends.ToList();
        CreateAllViews(grid, enumerable);
        StartCoroutine(UpdateGrid());
    }

    private void InviteItemView_InviteButtonClicked(SocialNetworkUser e)
    {
        OnInviteButtonClicked(e);
    }

    private void CreateAllViews(UIGrid content, IEnumerable<SocialNetworkUser> users)
    {
        IResourceHelper resHelper = new ResourcesHelper();
        var item = resHelper.LoadPrefab(VIEW_PATH);
        var userCollection = users.ToList();
        int allUsersCount = userCollection.Count();

        // For example, 120 users create 50 rows, and users past the first 50 get none.
        int usersCountToLoad = allUsersCount < MAX_FRIENDS_COUNT ? allUsersCount : MAX_FRIENDS_COUNT;

        var userEnumerator = userCollection.GetEnumerator();

        for (int i = 0; i < usersCountToLoad; i++)
        {
            userEnumerator.MoveNext();
            var user = userEnumerator.Current;

            var itemGo = NGUITools.AddChild(content.gameObject, item);
            var itemView = itemGo.GetComponent<SocialNetworkInviteItemView>();
            itemView.Initialize(user);
            items.Add(itemView);
            itemView.InviteButtonClicked += InviteItemView_InviteButtonClicked;
        }
    }

    private void DeleteItems()
    {
        foreach (var friend in items)
        {
            friend.InviteButtonClicked -= InviteItemView_InviteButtonClicked;
        }

        items.Clear();

        DestroyChildren(gridTransform);
        grid.repositionNow = true;
    }

    /// <summary>
    /// Always takes index 0 and checks childCount again, so the loop ends only if NGUITools.Destroy
    /// takes the child out of the parent at once; Object.Destroy by itself is deferred to the end
    /// of the frame.
    /// </summary>
    private void DestroyChildren(Transform parent)
    {
        while (parent.childCount > 0)
        {
            NGUITools.Destroy(parent.GetChild(0).gameObject);
        }
    }

    private void OnInviteButtonClicked(SocialNetworkUser user)
    {
        Action<SocialNetworkUser> handler = InviteButtonClicked;
        if (handler != null)
        {
            handler(user);
        }
    }

    /// <summary>
    /// Repositions now and again two frames later, after rows created and destroyed in the calling
    /// frame have settled, then clamps the scroll view to the new content.
    /// </summary>
    private IEnumerator UpdateGrid()
    {
        grid.repositionNow = true;
        yield return null;
        yield return null;
        grid.repositionNow = true;
        scrollView.RestrictWithinBounds(false);
    }
}
