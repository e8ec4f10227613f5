/*
 * Popup that shows the island for the player's current VIP campaign stage. Show loads a prefab
 * named from the campaign index and stage index, places it under a pivot and fills its view with
 * the stage's missions and reward type. Hide destroys the island. The map button closes the popup,
 * runs the callback given to Setup once, and moves the base camera to the map, where it may show a
 * hint.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class PopupVipCampaignStage : Popup
{
    /// <summary>
    /// The two constants combine into a Resources path. For example, campaign 2 and stage 0 give
    /// "UI/VipCampaign/VipCampaignStage_2_0".
    /// </summary>
    private const string IslandPrefabsPath = "UI/VipCampaign/";
    private const string IslandPrefabNameTemplate = "VipCampaignStage";

    [Tooltip("Button redirecting to the map of the VIP campaign.")]
    [SerializeField]
    private UIEventButton showMapButton;
    [Tooltip("Pivot where the island of the VIP campaign stage is visualized.")]
    [SerializeField]
    private Transform stageIslandPivot;

    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    private Action onClose;

    protected override void Awake()
    {
        base.Awake();

        this.showMapButton.Click += this.ShowMapButton_Click;
    }

    public override void Show()
    {
        base.Show();

        this.ShowVipCampaignStageIsland(this.Player.VipCampaignChain);
    }

    public override void Hide()
    {
        base.Hide();
        
        // The island is destroyed on close, so each Show creates a fresh one for the current
        // stage.
        this.stageIslandPivot.DestroyChildren();
    }

    public void Setup(Action onClose)
    {
        this.onClose = onClose;
    }

    private void ShowVipCampaignStageIsland(VipCampaignChain vipCampaignChain)
    {
        // The stage index comes from its position in the campaign's Stages, not from any stored
        // number.
        var currentVipCampaignStageIndex = this.GetCurrentVipCampaignStageIndex(vipCampaignChain.CurrentCampaign);
        var island = this.GetCurrentVipCampaignStageIsland(vipCampaignChain.CurrentCampaignIndex, currentVipCampaignStageIndex);
        
        this.SetupIsladPivot(island);
        SetupIslandView(island, vipCampaignChain.CurrentStage);
    }

    private void SetupIsladPivot(GameObject island)
    {
        island.transform.SetParent(this.stageIslandPivot);
        island.transform.Reset(true);
    }

    private static void SetupIslandView(GameObject island, VipCampaignStage currentVipCampaignStage)
    {
        var view = island.GetComponentInChildren<VipCampaignStagePopupIslandView>();
        var rewardType = currentVipCampaignStage.StageReward.RewardType;
            
        view.Setup(currentVipCampaignStage.Missions, rewardType);
    }

    private int GetCurrentVipCampaignStageIndex(VipCampaign currentCampaign)
    {
        var index = 0;
        // The match is by reference, so a stage that is equal but a different object is not found.
        foreach (var vipCampaignStage in currentCampaign.Stages)
        {
            if (ReferenceEquals(vipCampaignStage, currentCampaign.CurrentStage))
            {
                return index;
            }
            
            ++index;
        }

        // This is reached when Stages does not contain the CurrentStage object, and then Show
        // throws before any island is created.
        throw new InvalidOperationException("Cannot determine index of current VIP campaign stage.");
    }
        
    private GameObject GetCurrentVipCampaignStageIsland(int currentVipCampaignIndex, int currentVipCampaignStageIndex)
    {
        var resourcesHelper = new ResourcesHelper();
        var islandPrefabName = string.Format("{0}_{1}_{2}", IslandPrefabNameTemplate, currentVipCampaignIndex, currentVipCampaignStageIndex);
        var islandPrefabFullName = string.Format("{0}{1}", IslandPrefabsPath, islandPrefabName);
        var islandPrefab = resourcesHelper.LoadPrefab(islandPrefabFullName);
        
        return Object.Instantiate(islandPrefab);
    }

    private void NavigateToBattleTable()
    {
        MenuScreensController.MilitaryBase.ShowVipCampaign(false, true);
        // The handler is added before NavigateTo starts, so it can receive the anchored event.
        Singleton<MilitaryBaseCameraManager>.Instance.CameraAnchored += CameraManager_CameraAnchored;
        Singleton<MilitaryBaseCameraManager>.Instance.NavigateTo(MilitaryBaseCameraAnchorId.Map);
    }

    private void ShowMapButton_Click()
    {
        // The popup hides and runs its callback before the camera navigation begins.
        this.Hide();
        this.OnClose();

        this.NavigateToBattleTable();
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        // The handler removes itself on the first anchor, so it acts only once per map button
        // press.
        Singleton<MilitaryBaseCameraManager>.Instance.CameraAnchored -= CameraManager_CameraAnchored;

        // Once the camera reaches the map, a hint appears if ready fighters have broken skills.
        if (this.Player.Army.HasReadyFightersWithBrokenSkills)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "HintReadyFightersWithBrokenSkills"), Color.yellow);
        }
    }

    private void OnClose()
    {
        // The callback is cleared after it runs, so it fires at most once for each Setup.
        if (this.onClose != null)
        {
            this.onClose();
            this.onClose = null;
        }
    }
}
