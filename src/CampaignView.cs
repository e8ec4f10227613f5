/*
 * Draws the campaign map screen: mission buttons, friend markers per mission, story replay
 * buttons, and home and attack buttons. Awake wires the child controls. Initialize fills them from
 * a Campaign and SocialConnections, and CampaignPresenter calls it again whenever the login state
 * changes. Clicks are turned into the public events MissionSelected, HomeButtonClicked,
 * AttackButtonClicked and CutsceneReplaySelected. A mission click raises MissionSelected only for
 * the current mission; locked or done missions show a hint instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assert = UnityEngine.Assertions.Assert;

/// <summary>
/// View for the campaign screen.
/// </summary>
public sealed class CampaignView : MonoBehaviour
{
    [SerializeField]
    private MissionSummaryView[] missionButtons;
    [SerializeField]
    private FriendOnMapView[] friendsViews;
    [SerializeField]
    private StoryCutsceneReplayButton[] storyButtons;
    [SerializeField]
    private UIEventButton homeButton;
    [SerializeField]
    private UIEventButton attackButton;

    private Campaign campaign;

    public event Action MissionSelected;

    public event Action HomeButtonClicked;

    public event Action AttackButtonClicked;

    public event Action<int> CutsceneReplaySelected;

    private void Awake()
    {
        homeButton.Click += HomeButton_Click;
        attackButton.Click += AttackButton_Click;

        foreach (MissionSummaryView button in missionButtons)
        {
            button.Clicked += MissionButton_Clicked;
        }

        foreach (var button in storyButtons)
        {
            button.Clicked += StoryButton_Clicked;
        }
    }

    public void Initialize(SocialConnections socialConnections, Campaign campaign)
    {
        // The field is stored before the loop because GetMissionState reads this.campaign, not the
        // parameter.
        this.campaign = campaign;

        // Button i shows campaign mission i, so the campaign must supply a mission for every index
        // below missionButtons.Length.
        for (int i = 0; i < missionButtons.Length; i++)
        {
            MissionSummaryView button = missionButtons[i];
            MissionSummary mission = campaign.GetMission(i);
            CampaignMissionState missionState = GetMissionState(i);

            button.Initialize(missionState, mission.Name);
        }

        foreach (var button in storyButtons)
        {
            button.Initialize(campaign);
        }

        SetupFriendsOnMapViews(socialConnections, campaign);
        // Once the campaign is completed, the attack button is disabled.
        SetEnabledAttackButton(!campaign.IsCompleted);
    }

    private void SetEnabledAttackButton(bool isEnabled)
    {
        attackButton.isEnabled = isEnabled;
    }

    private void SetupFriendsOnMapViews(SocialConnections socialConnections, Campaign campaign)
    {
        // Friend view i belongs to campaign mission i, matching the mission button indexing.
        for (int i = 0; i < friendsViews.Length; i++)
        {
            FriendOnMapView friendView = friendsViews[i];
            MissionSummary missionSummary = campaign.GetMission(i);
            IList<SocialNetworkUser> friendsForMission = GetFriendsForMission(socialConnections, socialConnections.GetSocialUser, missionSummary.Id);

            // The player's own marker is added only to the view of the mission the player is
            // currently on.
            if (missionSummary.Id == campaign.CurrentMissionId)
            {
                SocialNetworkUser currentPlayer = socialConnections.GetSocialUser();
                friendView.Show(friendsForMission, currentPlayer);
            }
            else
            {
                friendView.Show(friendsForMission);
            }
        }
    }

    private IList<SocialNetworkUser> GetFriendsForMission(SocialConnections socialConnections, Func<PlayerSocialIdentity, SocialNetworkUser> socialUserProvider, string campaignMissionId)
    {
        // Copying into a new list lets the sort reorder it without touching the sequence returned
        // by GetFriendsStats.
        var sortedFriends = new List<PlayerStats>(socialConnections.GetFriendsStats());

        sortedFriends.Sort(ComparePlayersStats);

        var socialNetworkUsers = new List<SocialNetworkUser>();

        foreach (var stats in sortedFriends)
        {
            // Filtering happens after sorting, so the returned users keep the rating order.
            if (stats.CampaignMissionId != campaignMissionId)
            {
                continue;
            }

            SocialNetworkUser user = socialUserProvider(stats.PlayerSocialIdentity);

            // Friends whose social user can't be resolved are left out, so the list may be shorter
            // than the matching stats.
            if (user != null)
            {
                socialNetworkUsers.Add(user);
            }
        }

        return socialNetworkUsers;
    }

    /// <summary>
    /// Sorts ascending by GameRating, then by ordinal PlayerGameId. For example, ratings 80 and 120
    /// put the 80 first. With equal ratings, ids "A12" and "A9" put "A12" first because '1' sorts
    /// before '9'.
    /// </summary>
    private int ComparePlayersStats(PlayerStats player1, PlayerStats player2)
    {
        if (player1.GameRating != player2.GameRating)
        {
            return player1.GameRating.CompareTo(player2.GameRating);
        }

        return String.Compare(player1.PlayerGameId, player2.PlayerGameId, StringComparison.Ordinal);
    }

    /// <summary>
    /// Completion is checked first and marks every mission Done. Otherwise, with
    /// CurrentMissionIndex 2, index 2 is Current, indices 0–1 are Done and 3 or more are Locked.
    /// </summary>
    private CampaignMissionState GetMissionState(int missionIndex)
    {
        if (campaign.IsCompleted)
        {
            return CampaignMissionState.Done;
        }

        if (campaign.CurrentMissionIndex == missionIndex)
        {
            return CampaignMissionState.Current;
        }

        if (campaign.CurrentMissionIndex > missionIndex)
        {
            return CampaignMissionState.Done;
        }

        return CampaignMissionState.Locked;
    }

    /// <summary>
    /// The state comes from the clicked button itself, as set in Initialize, not from a fresh look
    /// at the campaign.
    /// </summary>
    private void MissionButton_Clicked(CampaignMissionState missionState)
    {
        switch (missionState)
        {
            case CampaignMissionState.Current:

                OnMissionSelected();

                break;

            case CampaignMissionState.Locked:

                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint11"), Color.white);

                break;

            case CampaignMissionState.Done:

                Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint12"), Color.white);

                break;

            default:
                // Any enum value outside the three handled states fails a Unity assertion.
                Assert.IsTrue(false, string.Format("{0} state didn't handled", missionState));
                break;
        }
    }

    private void StoryButton_Clicked(int missionIndex)
    {
        OnReplaySelected(missionIndex);
    }

    private void HomeButton_Click()
    {
        OnHomeButtonClicked();
    }

    private void AttackButton_Click()
    {
        OnAttackButtonClicked();
    }

    private void OnMissionSelected()
    {
        // The delegate is copied to a local first, so a handler removed between the null check and
        // the call can't cause a null invocation.
        Action handler = MissionSelected;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnHomeButtonClicked()
    {
        Action handler = HomeButtonClicked;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnAttackButtonClicked()
    {
        Action handler = AttackButtonClicked;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnReplaySelected(int missionIndex)
    {
        Action<int> handler = CutsceneReplaySelected;
        if (handler != null)
        {
            handler(missionIndex);
        }
    }
}
