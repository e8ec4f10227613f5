/*
 * Displays one rookie's identity, stats, skill progress, active skill slots, recruit price and
 * class description. It also turns taps into actions: the price button raises RecruitButtonClick
 * for the presenter, the back button returns to the recruit field, and a tapped skill opens its
 * info popup. Button and skill handlers are attached once in Start and are never removed.
 */
using Dranera.PocketTroopers.Common;
using System;
using UnityEngine;
using UnityUtilities;

public sealed class SoldierRecruitmentView : MonoBehaviour
{
    [Tooltip("View which is responsible for representation of recruit's identity.")]
    [SerializeField] 
    private SoldierIdentityInfoView identityInfoView;

    [SerializeField]
    [Tooltip("View which is responsible for recruit's stats' representation.")] private SoldierStatsView soldierStatsView;

    [Tooltip("View which shows skills drop progress for the soldier.")]
    [SerializeField]
    private SkillsProgressView skillsProgress;

    [SerializeField]
    [Tooltip("View which shows active skills of soldier.")]
    private ActiveSkillsView skillsView;
     
    [SerializeField]
    [Tooltip("View which wraps the logic of representation of price on the button either in gold or in cash.")]
    private MoneyButtonWrapper moneyButtonWrapper;

    [Tooltip("Button which navigates back in the screens switching stack.")]
    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    [Tooltip("Label for showing title of soldier class description.")]
    private UILabel soldierClassNameLabel;

    [Tooltip("Label for showing soldier class description.")]
    [SerializeField]
    private UILabel soldierClassDescriptionLabel;

    [SerializeField]
    [Tooltip("Label for showing free training reset tip.")]
    private GameObject freeTrainingResetObject;

    /// <summary>
    /// Raised through OnRecruitButtonClick when the price button is clicked.
    /// </summary>
    public event Action RecruitButtonClick;


    private void Start()
    {
        this.AddEventHandlers();
        this.skillsProgress.Show();
    }

    /// <summary>
    /// Refreshes every sub-view from the given data and reads Rookie right away, so the data must
    /// not be null.
    /// </summary>
    public void SetSoldierCreationData(SoldierRecruitmentData soldierRecruitmentData)
    {
        this.identityInfoView.Show(soldierRecruitmentData.Rookie);

        this.soldierStatsView.UpdateStats(soldierRecruitmentData.Rookie.Class,
            soldierRecruitmentData.Rookie,
            soldierRecruitmentData.Rookie.ActiveSkills);

        this.skillsProgress.Setup(soldierRecruitmentData.Rookie, false);

        this.skillsView.Initialize(soldierRecruitmentData.Rookie.ActiveSkillSlots);

        // The price button shows the same price that the presenter checks against the balance.
        this.moneyButtonWrapper.SetPrice(Price.FromMoney(soldierRecruitmentData.RecruitPrice));
        SetupSoldierClassDescription(soldierRecruitmentData.Rookie.Class);

        // The reset tip is shown only when at least one free training reset remains; a count of
        // zero hides it.
        this.freeTrainingResetObject.SetActive(soldierRecruitmentData.FreeTrainingResetsCount > 0);
    }

    private void SetupSoldierClassDescription(SoldierClass soldierClass)
    {
        string soldierClassName = LocUtils.SoldierInfo.GetSoldierClassName(soldierClass);
        string soldierClassDescription = LocUtils.SoldierInfo.GetSoldierClassShortDescription(soldierClass);

        this.soldierClassNameLabel.text = soldierClassName;
        this.soldierClassDescriptionLabel.text = soldierClassDescription;
    }

    private void AddEventHandlers()
    {
        this.skillsView.SkillSelected += this.SkillsView_SkillSelected;
        this.backButton.Click += this.BackButton_Click;
        this.moneyButtonWrapper.Click += this.OnRecruitButtonClick;
    }

    private void BackButton_Click()
    {
        MenuScreensController.MilitaryBase.ShowRecruitField();
    }

    private void SkillsView_SkillSelected(Skill skill)
    {
        PopupManager.ShowSkillInfo(skill);
    }

    private void OnRecruitButtonClick()
    {
        // Copied to a local first so a subscriber that is removed between the null check and the
        // call cannot cause a null invocation.
        var handler = this.RecruitButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
