/*
 * Connects the campaign screen view to the player's campaign and social connections, and turns
 * view events into menu navigation. Awake caches the campaign and subscribes to the view's four
 * events. Mission selection and the attack button both open the briefing for the current mission.
 * Home goes back to opponent selection, and a cutscene replay first asks for confirmation.
 * ShowView switches the battle table map, fills the view and subscribes to social connect and
 * disconnect events, which rebuild the view. Each ShowView call adds one subscription, and each
 * HideView or OnDisable call removes one.
 */
using System;
using Tutorial;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Presenter for the Campaign.
/// </summary>
public sealed class CampaignPresenter : MonoBehaviour
{
    [SerializeField]
    private CampaignView view;

    private Campaign campaign;

    private MapScanner MapScanner
    {
        get
        {
            return Singleton<MapScanner>.Instance;
        }
    }

    private SocialConnections SocialConnections
    {
        get
        {
            return GameContext.Game.Player.SocialConnections;
        }
    }

    private void Awake()
    {
        // The campaign reference is read once here. The view, the briefing and cutscene lookups
        // all use this same object afterwards.
        campaign = GameContext.Game.Player.Campaign;

        view.MissionSelected += View_MissionSelected;
        view.CutsceneReplaySelected += View_CutsceneReplaySelected;
        view.HomeButtonClicked += View_HomeButtonClicked;
        view.AttackButtonClicked += View_AttackButtonClicked;
    }

    private void OnDisable()
    {
        // Unsubscribing here stops a disabled presenter from rebuilding the view on login changes.
        // Removing a handler that was never added does nothing in C#.
        RemoveSocialConnectionsEventHandlers();
    }

    public void ShowView()
    {
        MapScanner.SwitchMap(BattleTableMapType.Campaign1Map);

        // The view is filled before the social handlers are attached, so a connect event can only
        // rebuild a view that is already initialized.
        view.Initialize(SocialConnections, campaign);
        AddSocialConnectionsEventHandlers();
    }

    public void HideView()
    {
        RemoveSocialConnectionsEventHandlers();
    }

    public void ProcessBack()
    {
        MenuScreensController.MilitaryBase.ShowOpponentSelection(false);
    }

    private void AddSocialConnectionsEventHandlers()
    {
        SocialConnections.ConnectSucceeded += SocialConnections_ConnectSucceeded;
        SocialConnections.DisconnectSucceeded += SocialConnections_DisconnectSucceeded;
    }

    private void RemoveSocialConnectionsEventHandlers()
    {
        SocialConnections.ConnectSucceeded -= SocialConnections_ConnectSucceeded;
        SocialConnections.DisconnectSucceeded -= SocialConnections_DisconnectSucceeded;
    }

    private void ShowMissionBriefing()
    {
        // The briefing always uses CurrentMissionIndex, not a clicked mission. Both the
        // mission-click and attack-button paths lead here.
        MissionSummary mission = campaign.GetMission(campaign.CurrentMissionIndex);
        MenuScreensController.MilitaryBase.ShowCampaignBriefing(mission);
    }

    private void ShowMissionCutscene(int missionIndex)
    {
        GameConfigProvider configProvider = new GameConfigProvider();

        // Index 0 replays the opening cutscene. Every other index looks up a cutscene id from the
        // mission id through the config provider.
        if (missionIndex == 0)
        {
            PersistentGenericSingleton<StoryManager>.Instance.ReplayOpeningCutscene();
            return;
        }

        string missionId = campaign.GetMission(missionIndex).Id;
        string cutsceneId = configProvider.GetCampaignCutsceneId(missionId);
        PersistentGenericSingleton<StoryManager>.Instance.ShowCampaignCutscene(cutsceneId);
    }

    private void ShowReplayCutsceneOfferPopup(int missionIndex)
    {
        string popupCaption = Loc.GetTranslation("PopupConfirm", "CutsceneReplayTitle");
        string popupMessage = Loc.GetTranslation("PopupConfirm", "CutsceneReplayMessage");
        string yesButtonCaption = Loc.GetTranslation("PopupConfirm", "YesButton");
        string noButtonCaption = Loc.GetTranslation("PopupConfirm", "NoButton");

        // The lambda captures missionIndex, so confirming plays the cutscene of the mission whose
        // replay button was pressed. The decline option has no action.
        PopupOptionInfo acceptOption = new PopupOptionInfo(yesButtonCaption, Constants.Colors.GREEN_BUTTON, () => ShowMissionCutscene(missionIndex));
        PopupOptionInfo declineOption = new PopupOptionInfo(noButtonCaption, Constants.Colors.RED);

        PopupManager.ShowOptions(popupCaption, popupMessage, acceptOption, declineOption);
    }

    private void View_HomeButtonClicked()
    {
        ProcessBack();
    }

    private void View_MissionSelected()
    {
        ShowMissionBriefing();
    }

    private void View_AttackButtonClicked()
    {
        ShowMissionBriefing();
    }

    private void View_CutsceneReplaySelected(int missionIndex)
    {
        ShowReplayCutsceneOfferPopup(missionIndex);
    }

    private void SocialConnections_ConnectSucceeded()
    {
        // Connect and disconnect both rebuild the whole view, so friend markers and the player's
        // own marker match the new login state.
        view.Initialize(SocialConnections, campaign);
    }

    private void SocialConnections_DisconnectSucceeded(EventArgs e)
    {
        view.Initialize(SocialConnections, campaign);
    }
}
