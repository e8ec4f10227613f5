/*
 * Fills one roster slot from a Soldier and turns its clicks into events. Setup copies the
 * soldier's avatar, name, class icon, level, kills, experience, next training level and active
 * skills into the widgets, then picks whether the state control or the train button is shown.
 * Start subscribes to the slot button, the state control and the train button. A plain slot click
 * raises Selected only when the view was not set up for training. A state-control action raises
 * SoldierActionClicked with the soldier and the chosen state. The train button shows either a hint
 * or the training popup.
 */
using System;
using System.Globalization;

using Dranera.PocketTroopers.Common;

using UnityEngine;

/// <summary>
/// Carries the soldier whose state control was clicked and the state that control reported.
/// </summary>
public class TroopersListSoldierClickedEventArgs : EventArgs
{
    public TroopersListSoldierClickedEventArgs(Soldier soldier, SoldierState soldierState)
    {
        Soldier = soldier;
        SoldierState = soldierState;
    }

    public Soldier Soldier { get; private set; }

    public SoldierState SoldierState { get; private set; }
}

public sealed class TroopersListSoldierSlotView : TroopersListSlotView
{
    /// <summary>
    /// Inset in texels trimmed from each edge of the avatar's region; Setup converts it to UV units
    /// separately for width and height.
    /// </summary>
    private const float PADDING = 2f;

    [SerializeField] private UITexture avatarTexture;
    [SerializeField] private UILabel soldersRankLabel;
    [Tooltip("Sprite visualizing the soldier's class.")]
    [SerializeField] private UISprite soldierClassIcon;
    [SerializeField] private UILabel soldiersNameLabel;
    [SerializeField] private UILabel soldersSurnameLabel;
    [SerializeField] private UILabel killsLabel;
    [SerializeField] private UILabel trainingLabel;
    [SerializeField] private UIEventButton trainButton;
    [SerializeField] private UISoldierStateControl stateControl;
    [SerializeField] private SoldierExperienceView soldierExperienceView;
    [SerializeField] private TroopersListSkillSlotView[] skillSlotViews;

    private Soldier soldier;
    /// <summary>
    /// Set by Setup; while true, a click on the slot itself raises no Selected event.
    /// </summary>
    private bool isViewForTraining;

    public int SoldierId
    {
        // Returns -1 while no soldier has been set up.
        get { return soldier != null ? soldier.Id : -1; }
    }

    public event Action<TroopersListSoldierClickedEventArgs> SoldierActionClicked;

    public event Action<Soldier> Selected;

    private AvatarImageCreator AvatarImageCreator
    {
        get { return Singleton<AvatarImageCreator>.Instance; }
    }

    /// <summary>
    /// Subscriptions happen once here, so Setup can be called again on the same object without
    /// adding more handlers.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        stateControl.ActionClick += StateControl_ActionClick;
        trainButton.Click += TrainButton_Click;
    }

    public void Setup(Soldier soldier, bool isTrainingButtonEnabled)
    {
        AssertUtils.NotNull(soldier, "soldier");

        isViewForTraining = isTrainingButtonEnabled;
        this.soldier = soldier;

        AvatarImage avatarImage = AvatarImageCreator.GetAvatarImage(this.soldier.Id);

        avatarTexture.mainTexture = avatarImage.Texture;

        // Example: with a 256-pixel-wide texture, x = 2/256 ≈ 0.0078, so the UV rect starts 0.0078
        // right of the avatar's xMin and is 0.0156 narrower, trimming two texels on each side.
        float x = PADDING / avatarImage.Texture.width;
        float y = PADDING / avatarImage.Texture.height;

        avatarTexture.uvRect = new Rect(avatarImage.Rect.xMin + x, avatarImage.Rect.yMin + y, avatarImage.Rect.width - 2 * x, avatarImage.Rect.height - 2 * y);

        ShowSoldierIdentityInfo(soldier);

        soldersRankLabel.text = this.soldier.Level.ToString(CultureInfo.InvariantCulture);
        string killsCountText = Loc.GetTranslation("TroopersListScreen", "KillsCount");
        killsLabel.text = string.Format(killsCountText, this.soldier.KillsCount);
        stateControl.SetSoldier(this.soldier);
        soldierExperienceView.UpdateView(this.soldier.Experience, new GameConfigProvider());

        trainingLabel.text = this.soldier.Training.NextTrainingLevel.ToString(CultureInfo.InvariantCulture);

        // skillSlotViews needs at least as many entries as the soldier has active skill slots, or
        // indexing throws; views past that count keep what they showed before.
        var skillSlots = this.soldier.ActiveSkillSlots;

        for (int i = 0; i < skillSlots.Count; ++i)
        {
            skillSlotViews[i].Setup(skillSlots[i]);
        }

        // The train button appears only in training mode and when the soldier is InSquad or
        // NotBusy; the state control takes its place in every other case, so exactly one of the
        // two is active.
        var isTrainingButtonActive = isTrainingButtonEnabled && (soldier.State == SoldierState.InSquad || soldier.State == SoldierState.NotBusy);

        stateControl.gameObject.SetActive(!isTrainingButtonActive);
        trainButton.gameObject.SetActive(isTrainingButtonActive);
    }

    protected override void SlotButton_Click()
    {
        if (!isViewForTraining)
        {
            OnSlotSelected(soldier);
        }
    }

    /// <summary>
    /// The name comes from the soldier field and the class icon from the parameter; Setup passes
    /// the same object for both.
    /// </summary>
    private void ShowSoldierIdentityInfo(ISoldierIdentityContainer soldier)
    {
        var separatedName = this.soldier.FullName;
        soldiersNameLabel.text = separatedName.FirstName;
        soldersSurnameLabel.text = separatedName.LastName;
        soldierClassIcon.SetSpritePicture(soldier.Class.GetIconName());
    }

    private void TrainButton_Click()
    {
        // At max training level only a hint is shown; otherwise the training popup opens for this
        // soldier.
        if (soldier.Training.IsMaxLevel)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint27"), Color.white);
        }
        else
        {
            PopupManager.ShowTrainingPopup(soldier);
        }
    }

    private void StateControl_ActionClick(SoldierState state)
    {
        var soldierClickedEventArgs = new TroopersListSoldierClickedEventArgs(soldier, state);
        OnSoldierActionClicked(soldierClickedEventArgs);
    }

    private void OnSoldierActionClicked(TroopersListSoldierClickedEventArgs e)
    {
        var handler = SoldierActionClicked;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnSlotSelected(Soldier soldier)
    {
        var handler = Selected;
        if (handler != null)
        {
            handler(soldier);
        }
    }
}
