/*
 * Popup for training one soldier. Setup stores the soldier and fills the caption, the free or paid
 * info and the distribution view. When the view raises TrainingStarted, the popup checks for a
 * free gym trainer and the price. It then either trains the soldier, offers to buy the missing
 * resources, or shows a hint. Event handlers on the game, the player's money and the soldier
 * refresh or close the popup, and they are attached only between Show and Hide.
 */
using System;
using System.Globalization;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class PopupTraining : Popup
{
    [Tooltip("Object responsible for visualization of training parameters distribution.")]
    [SerializeField]
    private TrainingParametersDistributionView trainingParametersDistributionView;
    [Tooltip("Object visualizing generic information about next soldier's training. ")]
    [SerializeField]
    private NextSoldierTrainingInfoView nextTrainingInfoView;

    private Training Training
    {
        get { return this.soldier.Training; }
    }

    private ITrainingConfiguration trainingConfiguration;
    private Game game;
    private Player player;
    private Soldier soldier;

    protected override void Awake()
    {
        base.Awake();

        // This subscription is made once for the popup's lifetime, so the view's training button
        // works across every Show.
        this.trainingParametersDistributionView.TrainingStarted += View_TrainingStarted;
    }

    private void Start()
    {
        this.game = GameContext.Game;
        this.player = this.game.Player;
        // Setup(bool) needs this configuration, so Setup must run after Start has set it.
        this.trainingConfiguration = new GameConfigProvider();
    }

    /// <summary>
    /// Call this before Show, because Show subscribes to the soldier stored here. Change the
    /// soldier only while hidden, since Hide unsubscribes from whichever soldier is current.
    /// </summary>
    public void Setup(Soldier soldier)
    {
        this.soldier = soldier;
        
        this.Setup(true);
    }

    public override void Show()
    {
        base.Show();
        
        this.AddEventHandlers();
    }

    public override void Hide()
    {
        base.Hide();
        
        this.RemoveEventHandlers();
        // The distribution view is cleaned on close so that the next Setup starts from a blank
        // distribution.
        this.trainingParametersDistributionView.Clean();
    }

    /// <summary>
    /// isAnimated is true for the first setup and false when refreshing after a login or a used
    /// free training.
    /// </summary>
    private void Setup(bool isAnimated)
    {
        this.UpdateCaption();
        
        if (this.soldier.HasFreeTrainings)
        {
            this.nextTrainingInfoView.ShowFreeTrainingInfo(this.soldier.FreeTrainingsCount);
        }
        else
        {
            this.nextTrainingInfoView.ShowPaidTrainingInfo(this.Training.NextTrainingLevel);
        }

        this.trainingParametersDistributionView.Setup(this.soldier, this.trainingConfiguration, isAnimated);
    }

    private void UpdateCaption()
    {
        // The caption shows the level plus one. For example, NextTrainingLevel 0 gives "TRAINING
        // STEP 1".
        var trainingStep = (this.Training.NextTrainingLevel + 1).ToString(CultureInfo.InvariantCulture);
        var caption = string.Format(Loc.GetTranslation("PopupTraining", "TRAINING STEP {0}"), trainingStep);
        this.SetCaption(caption);
    }

    private void AddEventHandlers()
    {
        this.game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        this.player.Resources.MoneyUpdated += Resources_MoneyUpdated;
        this.soldier.StatusChanged += Soldier_StatusChanged;
        this.soldier.FreeTrainingUsed += Soldier_FreeTrainingUsed;
    }

    private void RemoveEventHandlers()
    {
        this.game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        this.player.Resources.MoneyUpdated -= Resources_MoneyUpdated;
        this.soldier.StatusChanged -= Soldier_StatusChanged;
        this.soldier.FreeTrainingUsed -= Soldier_FreeTrainingUsed;
    }

    private void StartTraining()
    {
        // The HUD stays up until the soldier raises StatusChanged or FreeTrainingUsed, and both
        // handlers hide it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        var parametersIncrease = this.trainingParametersDistributionView.GetParametersIncreaseDistribution();
        this.soldier.TrainSoldier(parametersIncrease);
    }

    private bool IsEnoughTrainers()
    {
        // Free trainings skip the gym capacity check.
        if (this.soldier.HasFreeTrainings)
        {
            return true;
        }

        var gym = this.player.MilitaryBase.GetRoom(RoomName.Gym);
        var busyTrainers = this.player.Army.GetSoldiers(s => s.State == SoldierState.Training);

        // Every soldier now in the Training state takes one place. For example, a gym with
        // capacity 3 and 3 soldiers training gives false.
        return busyTrainers.Count < gym.Capacity;
    }

    private Price GetTrainingPrice()
    {
        // A free training costs zero money. Otherwise the price comes from the configuration for
        // the next training level.
        return this.soldier.HasFreeTrainings ? Price.FromMoney(Money.Zero) : this.trainingConfiguration.GetTrainingPrice(this.Training.NextTrainingLevel);
    }

    private void ShowNotEnoughTrainersHint()
    {
        var gym = (Gym)this.player.MilitaryBase.GetRoom(RoomName.Gym);
        // The key is Hint7 when the gym is already at its maximum capacity, and Hint6 otherwise.
        var hintKey = gym.Capacity == gym.MaxCapacity ? "Hint7" : "Hint6";

        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", hintKey), Color.white);
    }

    /// <summary>
    /// Checks run in order: trainers first, then the price. A missing trainer shows a hint and
    /// never opens the buy dialog.
    /// </summary>
    private void View_TrainingStarted()
    {
        if (this.IsEnoughTrainers())
        {
            var trainingPrice = this.GetTrainingPrice();

            // If the price cannot be covered, a dialog offers to buy the missing resource, and
            // accepting it leads to ResourceBuyAcceptedHandler.
            if (this.player.Resources.CanCoverPrice(trainingPrice))
            {
                this.StartTraining();
            }
            else
            {
                PopupManager.ShowCannotCoverPriceDialog(trainingPrice, this.ResourceBuyAcceptedHandler);
            }
        }
        else
        {
            this.ShowNotEnoughTrainersHint();
        }
    }

    private void ResourceBuyAcceptedHandler(BuyResourceAcceptedEventArgs e)
    {
        var shop = GameContext.Game.Shop;
        var product = shop.GetResourceAqcuiringProduct(e.Resource, e.Amount);
        // StartTraining is passed to the binding together with the shop product for the missing
        // resource and amount.
        var acquiringBinging = new ProductAcquiringBinding(product, this.StartTraining);

        acquiringBinging.Execute();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.Setup(false);
    }

    private void Resources_MoneyUpdated(MoneyEventArgs e)
    {
        // Only paid training info depends on money, so it is redrawn only when the soldier has no
        // free trainings left.
        if (!this.soldier.HasFreeTrainings)
        {
            this.nextTrainingInfoView.ShowPaidTrainingInfo(this.Training.NextTrainingLevel);
        }
    }

    private void Soldier_StatusChanged(SoldierStateChangedEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // A status change closes the popup, for example when the soldier has started training.
        this.Hide();
    }

    private void Soldier_FreeTrainingUsed(Soldier soldier)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        // After a free training, the popup closes at max level. Otherwise it refreshes for the
        // next step without animation.
        if (this.Training.IsMaxLevel)
        {
            this.Hide();
        }
        else
        {
            this.Setup(false);
        }
    }
}
