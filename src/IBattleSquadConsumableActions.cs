/*
 * Exposes four consumable preparation actions (air strike, healing, resurrection and friend help)
 * and signals when a consumable value changes.
 */
using System;

public interface IBattleSquadConsumableActions
{
    event Action ConsumableValueChanged;

    BattlePreparationConsumableAction AirStrikeConsumableAction { get; }

    BattlePreparationConsumableAction HealingConsumableAction { get; }

    BattlePreparationConsumableAction ResurrectionConsumableAction { get; }

    BattlePreparationConsumableAction FriendHelpConsumableAction { get; }
}
