/*
 * Shows one soldier's post-battle result: a red background for a dead soldier, an animated avatar
 * under a pivot, the experience gain, a random short status or a wound countdown, and a single
 * broken skill. The battle playback type decides between status and wound: only first-time
 * playback can show a wound, and only for dead soldiers. Taps on the item raise SoldierSelected.
 * Taps on the broken skill raise RepairSkillClicked in first-time playback and show skill info
 * otherwise. LateUpdate ticks the wound label and bar every frame until the wound runs out.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SoldierBattleResultItem : MonoBehaviour
{
    public event Action<SoldierBattleResultData> SoldierSelected;

    public event Action<RepairSkillEventArgs> RepairSkillClicked;

    [SerializeField]
    private UISprite backgroundSprite;

    [SerializeField]
    private UITransparentEventButton itemButton;

    [SerializeField]
    private UILabel shortStatusLabel;

    [SerializeField]
    private Transform soldierPivot;

    [SerializeField]
    private GameObject woundObject;

    [SerializeField]
    private UILabel woundTimerLabel;

    [SerializeField]
    private UIProgressBar woundTimerProgress;

    [SerializeField]
    private GameObject skillTemplate;

    [SerializeField]
    private GameObject oneLostSkillPivot;

    [SerializeField]
    private SoldierEarnedExperienceView experienceView;

    private BattleSettings battleSettings;

    private SoldierBattleResultData soldierData;

    private AnimatedSoldier soldierGo;

    private readonly Color32 redColor = new Color32(255, 0, 0, 255);

    /// <summary>
    /// Skill views created by TryShowBrokenSkills; ClearView destroys them and empties the list.
    /// </summary>
    private readonly List<SkillView> brokenSkillViews = new List<SkillView>(); 

    /// <summary>
    /// The cast throws unless the current location is a BattleLocation; the settings read here
    /// drive every playback-type switch below.
    /// </summary>
    private void Awake()
    {
        var battleLocation = (BattleLocation)GameContext.Game.CurrentLocation;
        battleSettings = battleLocation.Battle.Settings;
    }

    private void Start()
    {
        itemButton.Click += ItemButton_Click;
    }

    /// <summary>
    /// The bar shows the remaining fraction: a wound Progress of 0.25 gives 0.75. The wound view is
    /// hidden for good once the bar value from the previous frame reaches 0 or no time remains.
    /// </summary>
    private void LateUpdate()
    {
        if (soldierData == null || soldierData.WoundName == WoundName.None || !woundObject.activeSelf)
        {
            return;
        }

        if (woundTimerProgress.value > 0f && soldierData.Wound.TimeRemaining > TimeSpan.Zero)
        {
            var timerString = soldierData.Wound.TimeRemaining.ToShortCoupleTimeComonentString(true);
            var woundName = LocUtils.Wound.GetWoundName(soldierData.WoundName);
            woundTimerLabel.text = string.Format("{0} {1}", woundName, timerString);

            woundTimerProgress.value = 1f - soldierData.Wound.Progress;
        }
        else
        {
            woundObject.SetActive(false);
        }
    }

    /// <summary>
    /// ClearView runs first so old skill views do not pile up. LevelUp is subscribed on each Setup,
    /// and its handler removes itself when it fires. An avatar is created only when the pivot is
    /// empty, so repeated Setup calls keep the existing avatar.
    /// </summary>
    public void Setup(SoldierBattleResultData soldierResultData, bool showExperienceImmediately)
    {
        ClearView();

        soldierData = soldierResultData;
        experienceView.Show(soldierData.Experience, soldierData.ExperienceReward, showExperienceImmediately);
        experienceView.LevelUp += ExperienceView_LevelUp;

        backgroundSprite.color = soldierData.IsDead ? redColor : Color.white;

        if (soldierPivot.childCount == 0)
        {
            CreateSoldier(soldierResultData);
        }

        UpdateAfterBattleStatus(soldierResultData);
        TryShowBrokenSkills(soldierResultData);
    }

    public void HealSoldier()
    {
        woundObject.SetActive(false);
    }

    public void ShowExperienceProgress()
    {
        experienceView.UpdateView();
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the old avatar is still a child during
    /// Setup and Setup skips creation. The explicit CreateSoldier call therefore makes exactly one
    /// new avatar.
    /// </summary>
    public void UpdateSoldier(SoldierBattleResultData soldierData)
    {
        Destroy(soldierGo.gameObject);

        Setup(soldierData, true);
        CreateSoldier(soldierData);
    }

    /// <summary>
    /// The status is rebuilt only when wound visibility no longer matches IsShowWound, so a random
    /// short status is not re-rolled on every refresh.
    /// </summary>
    public void UpdateView()
    {
        ClearView();
        TryShowBrokenSkills(this.soldierData);

        var isWoundViewActive = woundObject.gameObject.activeSelf;
        if (!(isWoundViewActive == this.IsShowWound()))
        {
            this.UpdateAfterBattleStatus(this.soldierData);
        }
    }

    private void ClearView()
    {
        for (var i = 0; i < brokenSkillViews.Count; i++)
        {
            var skillView = brokenSkillViews[i];
            Destroy(skillView.gameObject);
        }

        brokenSkillViews.Clear();
    }

    /// <summary>
    /// A skill view is added only when exactly one skill is broken; zero or several show none.
    /// Callers clear the list first, so the loop subscribes Tapped only on the new view.
    /// </summary>
    private void TryShowBrokenSkills(SoldierBattleResultData soldierResultData)
    {
        if (soldierResultData.BrokenSkills.Length == 1)
        {
            var skill = soldierResultData.BrokenSkills[0];
            var brokenSkillGo = NGUITools.AddChild(oneLostSkillPivot, skillTemplate);
            var brokenSkillView = brokenSkillGo.GetComponent<SkillView>();
            brokenSkillView.Initialize(skill);
            brokenSkillView.IsDraggable = false;
            brokenSkillView.IsInteractive = true;
            brokenSkillViews.Add(brokenSkillView);
        }

        foreach (var brokenSkillView in brokenSkillViews)
        {
            brokenSkillView.Tapped += BrokenSkillView_Tapped;
        }
    }

    /// <summary>
    /// Placed on the NGUI_UI layer so it renders with the interface rather than the battle scene.
    /// </summary>
    private void CreateSoldier(SoldierBattleResultData soldierResultData)
    {
        var avatarState = soldierResultData.IsDead ? AvatarState.Dead : AvatarState.Normal;
        var layer = LayerMask.NameToLayer("NGUI_UI");
        this.soldierGo = SoldierAssembler.CreateAnimatedSoldier(soldierData, soldierData, layer, avatarState);

        this.soldierGo.transform.SetParent(soldierPivot);
        this.soldierGo.transform.Reset(true);
    }

    private void UpdateAfterBattleStatus(SoldierBattleResultData soldierResultData)
    {
        var isShowShortStatus = IsShowShortStatus();
        shortStatusLabel.gameObject.SetActive(isShowShortStatus);
        if (isShowShortStatus)
        {
            this.shortStatusLabel.text = GetRandomShortStatus(soldierResultData.IsDead);
        }

        this.woundObject.SetActive(this.IsShowWound());
    }

    /// <summary>
    /// In first-time playback a living soldier always gets a status. A dead soldier gets one only
    /// with no running wound and no broken skills, so a 30-second wound shows the timer instead.
    /// Replays show a status whenever no skills are broken. Unknown types log and hide it.
    /// </summary>
    private bool IsShowShortStatus()
    {
        switch (battleSettings.BattlePlaybackType)
        {
            case BattlePlaybackType.FirstTime:
                if (soldierData.IsDead)
                {
                    var isWoundEmpty = soldierData.Wound.Name == WoundName.None || soldierData.Wound.TimeRemaining.TotalSeconds <= 0;
                    return isWoundEmpty && soldierData.BrokenSkills.Length == 0;
                }

                return true;

            case BattlePlaybackType.ReplayFromBattle:
            case BattlePlaybackType.Replay:
                return soldierData.BrokenSkills.Length == 0;

            default:
                Logger.LogError(
                string.Format("There is no battle playback type {0}.", battleSettings.BattlePlaybackType));

                return false;
        }
    }

    /// <summary>
    /// Only a dead soldier in first-time playback with a named wound and time left shows the wound;
    /// replays never do.
    /// </summary>
    private bool IsShowWound()
    {
        switch (battleSettings.BattlePlaybackType)
        {
            case BattlePlaybackType.FirstTime:
                return soldierData.IsDead && soldierData.Wound.Name != WoundName.None && soldierData.Wound.TimeRemaining.TotalSeconds > 0;

            case BattlePlaybackType.ReplayFromBattle:
            case BattlePlaybackType.Replay:
                return false;

            default:
                Logger.LogError(
                string.Format("There is no battle playback type {0}.", battleSettings.BattlePlaybackType));

                return false;
        }
    }
    
    private void ExperienceView_LevelUp()
    {
        experienceView.LevelUp -= ExperienceView_LevelUp;

        var levelUpEffect = new LevelUpEffect(soldierGo);
        levelUpEffect.Apply();
    }

    /// <summary>
    /// Any playback type other than first-time falls through to the skill info popup.
    /// </summary>
    private void BrokenSkillView_Tapped(Skill skill)
    {
        switch (battleSettings.BattlePlaybackType)
        {
            case BattlePlaybackType.FirstTime:
                OnRepairSkillClicked(new RepairSkillEventArgs(skill, soldierData.Id));
                break;

            case BattlePlaybackType.ReplayFromBattle:
            case BattlePlaybackType.Replay:
            default:
                PopupManager.ShowSkillInfo(skill);
                break;
        }
    }

    private void ItemButton_Click()
    {
        if (this.soldierData != null)
        {
            OnSoldierSelected(this.soldierData);
        }
        else
        {
            Logger.LogError("Soldier Battle Result Data is not initialized yet.", "BATTLE");
        }
    }

    private string GetRandomShortStatus(bool soldierIsDead)
    {
        if (soldierIsDead)
        {
            return LocUtils.AfterBattleStatuses.GetRandomBadAfterBattleSoldierStatus();
        }

        return LocUtils.AfterBattleStatuses.GetRandomGoodAfterBattleSoldierStatus();
    }

    private void OnSoldierSelected(SoldierBattleResultData data)
    {
        var handler = this.SoldierSelected;
        if (handler != null)
        {
            handler(data);
        }
    }

    private void OnRepairSkillClicked(RepairSkillEventArgs e)
    {
        var handler = this.RepairSkillClicked;
        if (handler != null)
        {
            handler(e);
        }
    }
}
