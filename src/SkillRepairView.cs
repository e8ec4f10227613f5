using System;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

/// <summary>
/// Class-wrapper of <see cref="BrokenSkill"/> visualization logic.
/// </summary>
public sealed class SkillRepairView : MonoBehaviour
{
    /// <summary>
    /// Popup width without the ads pane; MAX_WIDTH is used when the pane is shown.
    /// </summary>
    private const int MIN_WIDTH = 1222;
    private const int MAX_WIDTH = 1750;

    [SerializeField]
    private UIEventButton masterRepairButton;

    [SerializeField]
    private UIEventButton selfRepairButton;

    [SerializeField]
    private UIEventButton greySelfRepairButton;

    [SerializeField]
    private UIEventButton adsRepairButton;

    [SerializeField]
    private SkillView skillView;

    [SerializeField]
    private PriceView masterRepairPriceView;

    [SerializeField]
    private UnityEngine.GameObject adsPaneRoot;

    [SerializeField]
    private UIWidget resizer;

    /// <summary>
    /// Occurs when the master repair is selected.
    /// </summary>
    public event Action MasterRepairSelected;

    /// <summary>
    /// Occurs when the self repair is selected.
    /// </summary>
    public event Action SelfRepairSelected;

    /// <summary>
    /// Occurs when the repair paid by ads is selected.
    /// </summary>
    public event Action AdsRepairSelected;

    private void Awake()
    {
        this.selfRepairButton.Click += this.OnSelfRepairSelected;
        this.masterRepairButton.Click += this.OnMasterRepairSelected;
        this.greySelfRepairButton.Click += this.GreySelfRepairButton_Click;
        adsRepairButton.Click += OnAdsRepairSelected;
    }

    /// <summary>
    /// Setups internals of the view displaying information about a brokenSkill being repaired.
    /// </summary>
    /// <param name="brokenSkill">A broken skill with specific info.</param>
    /// <param name="adsRepairAvailable">Says whether payd by ads repair is available or not.</param>
    public void Setup(BrokenSkill brokenSkill, bool adsRepairAvailable)
    {
        var cfg = new GameConfigProvider();
        var skill = brokenSkill.Skill;

        var masterRepairCost = cfg.GetMasterRepairCost(skill);
        this.masterRepairPriceView.ShowPrice(new Price(PriceType.Stars, masterRepairCost));

        this.skillView.Initialize(skill);
        skillView.IsInteractive = false;

        // Self repair is offered only above level 1. Otherwise the grey button is shown and only
        // explains why.
        bool isSelfRepairEnable = skill.Level > 1;
        selfRepairButton.gameObject.SetActive(isSelfRepairEnable);
        greySelfRepairButton.gameObject.SetActive(!isSelfRepairEnable);

        adsPaneRoot.SetActive(adsRepairAvailable);
        // The width has to follow the ads pane, or the pane is clipped or leaves an empty gap.
        resizer.width = adsRepairAvailable ? MAX_WIDTH : MIN_WIDTH;
    }

    private void GreySelfRepairButton_Click()
    {
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "SkillSelfRepairHint"), Color.white);
    }

    private void OnSelfRepairSelected()
    {
        // Copied to a local so the null check and the call see the same delegate.
        Action onSelfRepairSelected = this.SelfRepairSelected;
        if (onSelfRepairSelected != null)
        {
            onSelfRepairSelected();
        }
    }

    private void OnMasterRepairSelected()
    {
        Action onMasterRepairSelected = this.MasterRepairSelected;
        if (onMasterRepairSelected != null)
        {
            onMasterRepairSelected();
        }
    }

    private void OnAdsRepairSelected()
    {
        Action adsRepairSelected = this.AdsRepairSelected;
        if (adsRepairSelected != null)
        {
            adsRepairSelected();
        }
    }
}
