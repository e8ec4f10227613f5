/*
 * Tag names for specific scene objects and UI elements, one member for each tagged object. Most
 * members take the next number in order, and the explicit values below set the gaps.
 */
using System;

public enum GameObjectTagName
{
    /// <summary>
    /// The obsolete flag is false, so any use gives a warning but still builds.
    /// </summary>
    [Obsolete("Remove when v1.18.0 is released. Remove tag from the game object as well.", false)]
    RoomScreenAttackButtonTemp,
    CampaignButton,
    BattleHealButton,
    BattleReanimationButton,
    BattleAirStrikeButton,
    BriefingAttackButton,
    SoldierSwitcher,
    SkillsGridView,
    RoomScreenHomeButton,
    HospitalRoom,
    RoomScreenAttackButton,
    SoldierInfoChangeStateButton,
    TroopersListButton,
    ShopButton,
    SoldierTrainButton,
    /// <summary>
    /// SoldierTrainButton is 14, so the explicit 18 leaves 15 to 17 unused and puts HealingMode at
    /// 19.
    /// </summary>
    AirStrikeMode = 18,
    HealingMode,
    ReanimationMode,
    BattlePreparationModesManager,
    OpponentSelectionPresenter,
    BattleAttackSettingsButton,
    BattleGrid,
    AttackSettingsMode,
    BattlePreparationGoButton,
    BattlePreparationHomeButton,
    BattlePreparationTimer,
    SetupBattleView,
    SkillsTabsView,
    WaveNumberView,
    RecruitButton,
    TrainingPopupStartTrainingButton,
    ImprovementsShopItemsParent,
    SoldierRecruitmentController,
    SoldierParametersScreenBackButton,
    ShopBaseUpgradesSection,
    /// <summary>
    /// ShopBaseUpgradesSection is 37, so the explicit 38 matches the running count and keeps this
    /// value fixed if members above change.
    /// </summary>
    VipCampaignSoldierPreviewMapPivot = 38,
    VipCampaignBriefingMapPivot
}
