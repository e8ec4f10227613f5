/*
 * Popup that lists the groups still available across the social connections given to Setup. On
 * Show it subscribes to each group's Joined event and builds one view per group. After every join
 * it either rebuilds the list or hides itself once no connection has any groups left. Hide
 * unsubscribes from the same groups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Dranera.PocketTroopers.Common;

using UnityEngine;

public sealed class PopupSocialNetworkGroups : Popup
{
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private SocialNetworkGroupView groupViewPrefab;

    private IEnumerable<SocialConnection> socialConnections;

    private List<SocialNetworkGroupView> views;

    protected override void Awake()
    {
        base.Awake();

        // An empty list lets Show and Hide loop safely even if Setup was never called.
        socialConnections = new List<SocialConnection>();
        views = new List<SocialNetworkGroupView>();
    }

    public void Setup(IEnumerable<SocialConnection> socialConnections)
    {
        this.socialConnections = socialConnections;
    }

    public override void Hide()
    {
        base.Hide();

        RemoveEventHandlers();
    }

    public override void Show()
    {
        base.Show();

        AddEventHandlers();
        // The list is built in a coroutine so that the grid can be repositioned a couple of frames
        // after the views are created.
        StartCoroutine(SetupView());
    }

    private void SocialNetworkGroup_Joined(string groupId)
    {
        // A join closes the progress HUD that was shown elsewhere before the join started.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        CheckMembership();
    }

    private void AddEventHandlers()
    {
        // Handlers are attached to the groups listed right now. If the groups change, Hide then
        // detaches only from the groups it finds at that moment.
        foreach (var connection in socialConnections)
        {
            foreach (var group in connection.AvailableGroups)
            {
                group.Joined += SocialNetworkGroup_Joined;
            }
        }
    }

    private void RemoveEventHandlers()
    {
        foreach (var connection in socialConnections)
        {
            foreach (var group in connection.AvailableGroups)
            {
                group.Joined -= SocialNetworkGroup_Joined;
            }
        }
    }

    private void CheckMembership()
    {
        // All on an empty sequence is true, so with no connections the popup hides on the first
        // join.
        if (socialConnections.All(connection => !connection.AvailableGroups.Any()))
        {
            Hide();
        }
        else
        {
            StartCoroutine(SetupView());
        }
    }

    private IEnumerator SetupView()
    {
        // Views from an earlier build are destroyed first, so rebuilding after a join never leaves
        // duplicates.
        foreach (var groupView in views)
        {
            Destroy(groupView.gameObject);
        }

        views.Clear();

        foreach (var socialConnection in socialConnections)
        {
            foreach (var socialNetworkGroup in socialConnection.AvailableGroups)
            {
                var groupView = Instantiate(groupViewPrefab);
                groupView.Setup(socialNetworkGroup);
                groupView.transform.parent = grid.transform;
                groupView.transform.localPosition = Vector3.zero;
                groupView.transform.localScale = Vector3.one;

                views.Add(groupView);
            }
        }

        // The code waits two frames before repositioning the grid, giving the new children time to
        // settle under it.
        yield return null;
        yield return null;

        grid.Reposition();
    }
}
