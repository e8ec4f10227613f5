/*
 * Waits for a tap on any living soldier of the configured camp while attack settings mode is
 * active. StartWait fetches the mode and the battle grid and filters the grid's alive soldiers by
 * camp. It then subscribes to each soldier's Clicked event and flashes the hand over one of them.
 * The filtered list stays in a field so OnFinish unsubscribes from exactly the same soldiers. A
 * missing or inactive mode, or no soldier in that camp, interrupts the step.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBattleSoldierSelected : WaitUserAction
    {
        private ITutorialHand hand;
        private AttackSettingsMode controller;
        private List<BattleSoldierView> soldiers;
        private Camp soldierToSelectCamp;

        public WaitBattleSoldierSelected(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            // The camp arrives as an integer and is cast to Camp; unless Initialize has run,
            // filtering compares against Camp's default value.
            soldierToSelectCamp = (Camp)userAction.GetIntegerParameter(
                TutorialParameterName.BattleSoldierCamp);
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            controller = GetModeController();
            if (controller == null || !controller.IsActive)
            {
                Interrupt();
                return;
            }

            // The grid is looked up only after the mode check passes, so an inactive mode never
            // touches the grid.
            var grid = GetBattleGrid();

            soldiers = GetAliveSoldiers(grid);
            // The list is assigned before this check, so on this interrupt OnFinish loops over an
            // empty list and detaches nothing.
            if (soldiers.Count == 0)
            {
                Interrupt();
                return;
            }

            // Every filtered soldier gets the handler, so a tap on any soldier of the camp
            // completes the step, not only a tap on the one under the hand.
            AddEventHandlers(soldiers);
            hand.ShowFlashing(soldiers.Random().gameObject);
        }

        /// <summary>
        /// Soldiers is null if StartWait interrupted before it was set, so RemoveEventHandlers
        /// is skipped on that path.
        /// </summary>
        protected override void OnFinish()
        {
            hand.Hide();
            if (soldiers != null)
            {
                RemoveEventHandlers(soldiers);
            }
        }

        private void AddEventHandlers(IEnumerable<BattleSoldierView> battleSoldiers)
        {
            foreach (var soldier in battleSoldiers)
            {
                soldier.Clicked += BattleSoldier_Clicked;
            }
        }

        private void RemoveEventHandlers(IEnumerable<BattleSoldierView> battleSoldiers)
        {
            foreach (var soldier in battleSoldiers)
            {
                soldier.Clicked -= BattleSoldier_Clicked;
            }
        }

        private AttackSettingsMode GetModeController()
        {
            var controllerObject = GameObjectTag.GetObject(GameObjectTagName.AttackSettingsMode);
            return controllerObject.GetComponent<AttackSettingsMode>();
        }

        private Grid GetBattleGrid()
        {
            var gridObject = GameObjectTag.GetObject(GameObjectTagName.BattleGrid);
            return gridObject.GetComponent<Grid>();
        }

        private List<BattleSoldierView> GetAliveSoldiers(Grid grid)
        {
            var soldiers = grid.AliveSoldiers;
            // The full alive count is only an upper bound for the capacity; for example, 6 alive
            // soldiers with 2 in the wanted camp give a list of 2 with capacity 6.
            var result = new List<BattleSoldierView>(soldiers.Length);
            foreach (var soldier in soldiers)
            {
                if (soldier.Identity.Camp == soldierToSelectCamp)
                {
                    result.Add(soldier);
                }
            }

            return result;
        }

        /// <summary>
        /// The clicked soldier's identity is ignored; the camp filter in GetAliveSoldiers is the
        /// only check on which soldier counts.
        /// </summary>
        private void BattleSoldier_Clicked(SoldierIdentity id)
        {
            Complete();
        }
    }
}
