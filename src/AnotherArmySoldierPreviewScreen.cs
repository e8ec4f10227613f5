/*
 * Shows a soldier from another army. Callers store the battle context with Setup before the
 * controller calls Show. Show forwards that stored state to the presenter, and Hide resets the
 * presenter's options. For the VIP campaign mission type, Show also switches the map to its
 * soldier-preview view.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class AnotherArmySoldierPreviewScreen : MenuScreen
{
    [SerializeField]
    private AnotherArmySoldierPreviewPresenter soldierInfoPresenter;

    private IBattleInitiator battleInitiator;
    private bool isOpponentAvailable;
    private MissionType missionType;
    private ISoldier soldier;
    private IEnumerable<ISoldier> squad;
    private PlayerReward reward;

    /// <summary>
    /// Setup must run before Show, because Show reads these fields. Hide clears none of them, so
    /// the values persist until the next Setup.
    /// </summary>
    public void Setup(IBattleInitiator battleInitiator, MissionType missionType, ISoldier soldier, IEnumerable<ISoldier> squad, PlayerReward reward, bool isOpponentAvailable)
    {
        this.battleInitiator = battleInitiator;
        this.missionType = missionType;
        this.soldier = soldier;
        this.squad = squad;
        this.isOpponentAvailable = isOpponentAvailable;
        this.reward = reward;
    }

    public override void Show()
    {
        base.Show();

        if (missionType == MissionType.VipCampaign)
        {
            Singleton<VipCampaignMap>.Instance.ShowVipCampaignSoldierPreview();
        }

        soldierInfoPresenter.Setup(soldier, squad, battleInitiator, isOpponentAvailable, reward, missionType);
    }

    public override void Hide()
    {
        base.Hide();
        soldierInfoPresenter.ResetPresenterOptions();
    }
}
