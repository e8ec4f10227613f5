using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Presenter of <see cref="SkillInfoView"/>.
/// </summary>
public sealed class SkillInfoPresenter : MonoBehaviour
{
    /// <summary>
    /// Reference to the view object.
    /// </summary>
    [SerializeField]
    private SkillInfoView view;

    /// <summary>
    /// A <see cref="SkillsCollectionsFacade"/> definition to work with a player's skills.
    /// </summary>
    private SkillsCollectionsFacade skillsCollection;

    /// <summary>
    /// A <see cref="Skill"/> data definition.
    /// </summary>
    private Skill skill;

    /// <summary>
    /// Used at click time to price the level-up in stars.
    /// </summary>
    private GameConfigProvider cfg = new GameConfigProvider();

    private PlayerResources Resources
    {
        get
        {
            return GameContext.Game.Player.Resources;
        }
    }

    private void Awake()
    {
        this.view.LevelUp += this.View_LevelUp;
    }

    /// <summary>
    /// Setups member fields and subscribes to needed events.
    /// </summary>
    /// <param name="skillsCollection">Facade definition to work with a player's skills.</param>
    /// <param name="skill">A skill data definition.</param>
    /// <param name="showProgressInfo">Show progress info flag.</param>
    public void Setup(SkillsCollectionsFacade skillsCollection, Skill skill, bool showProgressInfo)
    {
        this.skillsCollection = skillsCollection;
        this.skill = skill;

        // Pair with Clean, or a later Setup adds the handler again.
        skillsCollection.LevelUpSkillSucceded += SkillsCollection_LevelUpSkillSucceded;

        this.view.ShowSkillInfo(skill, showProgressInfo);
        // Level-up is enabled only in this overload. The overload without a collection is
        // display-only, and Clean does nothing for it.
        this.view.TryEnableLevelUp(skill);
    }

    /// <summary>
    /// Setups member fields.
    /// </summary>
    /// <param name="skill">A skill data definition.</param>
    /// <param name="showProgressInfo">Show progress info flag.</param>
    public void Setup(Skill skill, bool showProgressInfo)
    {
        this.skill = skill;
        this.view.ShowSkillInfo(skill, showProgressInfo);
        this.view.DisableLevelUp(skill);
    }

    /// <summary>
    /// Unsubscribes from all subscribed events.
    /// </summary>
    public void Clean()
    {
        if (this.skillsCollection != null)
        {
            this.skillsCollection.LevelUpSkillSucceded -= SkillsCollection_LevelUpSkillSucceded;
            this.skillsCollection = null;
        }
    }

    private void LevelUpSkill()
    {
        // The progress overlay stays up until the success handler hides it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.skillsCollection.LevelUpSkill(this.skill.SlotIndex);
    }

    private void TryLevelUpSkill()
    {
        var skillLevelUpCost = this.cfg.GetSkillUpgradePrice(this.skill);
        var skillLevelUpPrice = new Price(PriceType.Stars, skillLevelUpCost);

        // When the player is short, a purchase is offered, and after buying it runs LevelUpSkill.
        if (this.Resources.CanCoverPrice(skillLevelUpPrice))
        {
            this.LevelUpSkill();
        }
        else
        {
            PopupManager.ShowCannotCoverPriceDialog(skillLevelUpPrice, this.ResourceBuyAcceptedHandler);
        }
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        var masterRepairProduct = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);

        var masterRepairBinding = new ProductAcquiringBinding(masterRepairProduct, this.LevelUpSkill);
        masterRepairBinding.Execute();
    }

    private void View_LevelUp()
    {
        this.TryLevelUpSkill();
    }

    private void SkillsCollection_LevelUpSkillSucceded(SkillOperationEventArgs e)
    {
        // The view is refreshed from the skill carried by the event.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.view.ShowLevelUpEffect();
        this.view.UpdateSkillInfo(e.SkillSlot.Skill);
    }
}
