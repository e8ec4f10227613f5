/*
 * Renders one stage on a campaign map: the mission buttons and their states, the island materials,
 * the stage reward view and an optional pair of buttons. SetStage stores the stage, and the click
 * handlers rely on it, so SetStage must be called before any mission button is clicked. Mission
 * state comes from the mission's flags; a click on the current mission opens its briefing, and
 * other states show a hint.
 */
using System;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipCampaignStageView : MonoBehaviour
{
	[SerializeField]
	private VipCampaignMissionButton[] missionButtons;

	[SerializeField]
	private StageRewardView rewardView;

	[SerializeField]
	private Renderer[] renderers;

	[SerializeField]
	private VipCampaignStageSettings settings;

	[SerializeField]
	private UIEventButton cheGuevarButton;

	[SerializeField]
	private UIEventButton replayVideoButton;

	private VipCampaignStage vipCampaignStage;

	private VipCampaignChain VipCampaignChain
	{
		get
		{
			return GameContext.Game.Player.VipCampaignChain;
		}
	}

	private void Awake()
	{
		foreach (var missionButton in missionButtons)
		{
			missionButton.Clicked += MissionButton_Clicked;
		}

		// Both extra buttons are optional in the prefab, so they are null-checked here and in
		// InitializeCheIcon.
		if (cheGuevarButton != null)
		{
			cheGuevarButton.Click += CheButton_Click;
		}

		if (replayVideoButton != null)
		{
			replayVideoButton.Click += ReplayVideoButton_Click;
		}
	}

	public void SetStage(VipCampaignStage stage, string id, int count)
	{
		this.vipCampaignStage = stage;

		for (int i = 0; i < missionButtons.Length; i++)
		{
			VipCampaignMissionButton missionButton = missionButtons[i];

			if (i < stage.Missions.Count)
			{
				var mission = stage.Missions[i];
				var missionState = GetMissionState(mission);
				// The reward marker appears only on the current mission of a completed stage.
				var hasReward = stage.IsCompleted && missionState == CampaignMissionState.Current;

				missionButton.Show(mission, missionState, hasReward);
			}
			else
			{
				missionButton.Hide();
			}
		}

		SetupIslandMaterials(stage);
		rewardView.Setup(stage);
		InitializeCheIcon(id, stage.Id, count, stage.IsCompleted);
	}

	private void InitializeCheIcon(string campaignId, string stageId, int count, bool isStageCompleted)
	{
		// Runs only when both buttons are assigned; otherwise neither one is changed.
		if (cheGuevarButton != null && replayVideoButton != null)
		{
            var cfg = new GameConfigProvider();
            // The config decides from campaign id, stage id and count whether this stage gets the
            // buttons. A completed stage shows the replay button, an open stage shows
            // cheGuevarButton, and a stage the config does not select shows neither.
            var isActiveCheIcon = cfg.IsVipCampaignUnlockChe(campaignId, stageId, count);
			if (isActiveCheIcon)
			{
				if (isStageCompleted)
				{
					cheGuevarButton.gameObject.SetActive(false);
					replayVideoButton.gameObject.SetActive(true);
				}
				else
				{
					cheGuevarButton.gameObject.SetActive(true);
					replayVideoButton.gameObject.SetActive(false);
				}
			}
			else
			{
				cheGuevarButton.gameObject.SetActive(false);
				replayVideoButton.gameObject.SetActive(false);
			}
		}
	}

	private void SetupIslandMaterials(VipCampaignStage stage)
	{
		foreach (var item in renderers)
		{
            // Slot 0 holds the fill material and slot 1 the border material; a new array is
            // assigned to every renderer.
            var materials = new Material[2];

            // Checked in order: a stage that is not activated gets the locked border, then the
            // chain's current stage (compared by reference) is highlighted, then a completed stage
            // gets the closed border.
            if (!stage.IsActivated)
            {
                materials[0] = settings.DefaultMaterial;
                materials[1] = settings.LockedBorderMaterial;
            }
            else if (ReferenceEquals(VipCampaignChain.CurrentStage, stage))
            {
                materials[0] = settings.HighlightedMaterial;
                materials[1] = settings.HighlightedBorderMaterial;
            }
            else if (stage.IsCompleted)
            {
                materials[0] = settings.DefaultMaterial;
                materials[1] = settings.ClosedBorderMaterial;
            }

            item.materials = materials;
		}
	}

	private CampaignMissionState GetMissionState(VipCampaignMission vipCampaignMission)
	{
		// Upcoming takes precedence over completed.
		if (vipCampaignMission.IsUpcoming)
			return CampaignMissionState.Locked;

		return vipCampaignMission.IsCompleted ? CampaignMissionState.Done : CampaignMissionState.Current;
	}

	private void MissionButton_Clicked(VipCampaignMission mission)
	{
		var missionState = GetMissionState(mission);

		switch (missionState)
		{
			case CampaignMissionState.Current:
				// Opens the briefing for the stored stage and the clicked mission's id.
				MenuScreensController.MilitaryBase.ShowVipCampaignBriefing(vipCampaignStage, mission.Id);
				break;

			case CampaignMissionState.Done:
				Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "VipCampaignMissionDone"), Color.white);
				break;

			case CampaignMissionState.Locked:
				Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "VipCampaignUpcomingMission"), Color.white);
				break;
		}
	}

	private void CheButton_Click()
	{
		string dlgTitle = Loc.GetTranslation("PopupConfirm", "CheInfoTitle");
		string dlgMsg = LocUtils.SoldierInfo.GetCheUnlockDescription();
		PopupManager.ShowActionConfirmationDialog(dlgTitle, dlgMsg, Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton"), null, ConfirmPopupIcon.Alert, false);
	}

	private void ReplayVideoButton_Click()
    {
        var title = Loc.GetTranslation("PopupConfirm", "CutsceneReplayTitle");
        var message = Loc.GetTranslation("PopupConfirm", "CutsceneReplayMessage");
        var yesOption = Loc.GetTranslation("PopupConfirm", "YesButton");
        var noOption = Loc.GetTranslation("PopupConfirm", "NoButton");

        // The yes option plays the cutscene with a null argument; the no option carries no action.
        var option1 = new PopupOptionInfo(yesOption, Constants.Colors.GREEN_BUTTON, () =>
		{
            PersistentGenericSingleton<Tutorial.StoryManager>.Instance.ShowCheRevealCutscene(null);
        });
        var option2 = new PopupOptionInfo(noOption, Constants.Colors.RED);
        PopupManager.ShowOptions(title, message, option1, option2, null);
	}
}
