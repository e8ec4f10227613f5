/*
 * Connects the broken-skill repair view to the player's skills. Each of the three view events
 * becomes a request to the skills facade or to the rewarded video controller. Master repair first
 * checks the player's stars against the configured cost, and when they fall short it opens a
 * purchase dialog whose acceptance acquires the resource. When the army reports repaired skills,
 * the progress indicator is hidden and SkillRepaired is raised with the stored skill's slot. Setup
 * must run before any view event, and Clean removes the army subscription.
 */
using System;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Presenter of <see cref="SkillRepairView"/>.
/// </summary>
public sealed class SkillRepairPresenter : MonoBehaviour
{
    /// <summary>
    /// Reference to the view object.
    /// </summary>
    [Tooltip("Object responsible for visualizing of brokenSkills repair.")]
    [SerializeField]
    private SkillRepairView view;

    /// <summary>
    /// A <see cref="BrokenSkill"/> data definition.
    /// </summary>
    private BrokenSkill brokenSkill;

    /// <summary>
    /// A <see cref="SkillsCollectionsFacade"/> definition to work with a player's skills.
    /// </summary>
    private SkillsCollectionsFacade skillsCollection;
    
    /// <summary>
    /// Event that a skill repaired.
    /// </summary>
    public event Action<SkillSlot> SkillRepaired;

    /// <summary>
    /// These properties read the global game context on every access, so they always use the
    /// current player and singleton.
    /// </summary>
    private PlayerResources Resources
    {
        get
        {
            return GameContext.Game.Player.Resources;
        }
    }

    private Army Army
    {
        get
        {
            return GameContext.Game.Player.Army;
        }
    }

    private RewardedVideoController RewardedVideoController
    { 
        get 
        { 
            return LazyPersistentSingleton<RewardedVideoController>.Instance;
        }
    }

    /// <summary>
    /// View events are hooked once per component, while the army event is hooked on each Setup, so
    /// a Setup without a matching Clean adds a second army handler.
    /// </summary>
    private void Awake()
    {
        this.view.MasterRepairSelected += this.View_MasterRepairSelected;
        this.view.SelfRepairSelected += this.View_SelfRepairSelected;
        this.view.AdsRepairSelected += View_AdsRepairSelected;
    }

    /// <summary>
    /// Setups member fields and subscribes to needed events.
    /// </summary>
    /// <param name="skillsCollection">Facade definition to work with a player's skills.</param>
    /// <param name="brokenSkill">A brokenSkill data definition.</param>
    /// <param name="adsRepairAvailable">Says whether payd by ads repair is available or not.</param>
    public void Setup(SkillsCollectionsFacade skillsCollection, BrokenSkill brokenSkill, bool adsRepairAvailable)
    {
        this.brokenSkill = brokenSkill;
        this.skillsCollection = skillsCollection;

        // The handler ignores which skills the event lists, so any army repair while subscribed
        // raises SkillRepaired for this skill.
        this.Army.SkillsRepaired += this.Army_SkillsRepaired;

        this.view.Setup(brokenSkill, adsRepairAvailable);
    }

    /// <summary>
    /// Unsubscribes from all subscribed events.
    /// </summary>
    public void Clean()
    {
        this.Army.SkillsRepaired -= this.Army_SkillsRepaired;
        // After this, skillsCollection is null, so repair requests need a new Setup first.
        this.skillsCollection = null;
    }
    
    private void TryMasterRepairSkill(Price masterRepairPrice)
    {
        if (this.Resources.CanCoverPrice(masterRepairPrice))
        {
            this.MasterRepairSkill();
        }
        else
        {
            // On acceptance, the dialog calls ResourceBuyAcceptedHandler with the resource and
            // amount to acquire.
            PopupManager.ShowCannotCoverPriceDialog(masterRepairPrice, this.ResourceBuyAcceptedHandler);
        }
    }

    private void MasterRepairSkill()
    {
        // The progress indicator stays up until Army_SkillsRepaired hides it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();

        this.skillsCollection.MasterRepairRequest(this.brokenSkill.Skill.SlotIndex);
    }

    private void SelfRepairSkill()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();

        this.skillsCollection.SelfRepairRequest(this.brokenSkill.Skill.SlotIndex);
    }

    private void AdsRepairSkill()
    {
        // Skills are synchronized first, and the video is given a one-element array holding only
        // this broken skill.
        skillsCollection.SynchronizeSkills();

        RewardedVideoController.ShowRepairVideo(new[] { brokenSkill });
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        var masterRepairProduct = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);

        // MasterRepairSkill is handed to the binding together with the product that covers the
        // missing amount.
        var masterRepairBinding = new ProductAcquiringBinding(masterRepairProduct, this.MasterRepairSkill);
        masterRepairBinding.Execute();
    }

    private void View_MasterRepairSelected()
    {
        var cfg = new GameConfigProvider();
        // The cost is read from configuration on each click and priced in stars.
        var masterRepairCost = cfg.GetMasterRepairCost(this.brokenSkill.Skill);
        var masterRepairPrice = new Price(PriceType.Stars, masterRepairCost);

        this.TryMasterRepairSkill(masterRepairPrice);
    }

    private void View_SelfRepairSelected()
    {
        this.SelfRepairSkill();
    }

    private void View_AdsRepairSelected()
    {
        AdsRepairSkill();
    }

    private void Army_SkillsRepaired(System.Collections.Generic.IEnumerable<BrokenSkill> skills)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        // The slot comes from the stored broken skill, not from the event's list.
        this.OnSkillRepaired(this.brokenSkill.Skill.SkillSlot);
    }

    private void OnSkillRepaired(SkillSlot slot)
    {
        // Copying the delegate first keeps the null check and the call on the same handler list.
        Action<SkillSlot> onSkillRepaired = this.SkillRepaired;
        if (onSkillRepaired != null)
        {
            onSkillRepaired(slot);
        }
    }
}
