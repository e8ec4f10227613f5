// Stand-in for the game server: the army's and soldiers' paths (squad status, healing, training).
using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// PUT /api/soldiers/{soldierId}/fighterstatus/{isFighter}, .../healing/complete, .../healing/synchronize,
    /// .../training/complete and .../training/synchronize, each on the account whose token the request carries.
    /// Finishing a timer early costs the gold the configuration's basic prices ask for the time left.
    /// </summary>
    public static class ArmyRoutes
    {
        /// <summary>The squad's size the client allows.</summary>
        public const int MaxFighters = 6;

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/fighterstatus/{isFighter}", r => OnSoldier(host, r, ChangeFighterStatus));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/healing/complete", r => OnSoldier(host, r, CompleteHealing));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/healing/synchronize", r => OnSoldier(host, r, SynchronizeHealing));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/complete", r => OnSoldier(host, r, CompleteTraining));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/synchronize", r => OnSoldier(host, r, SynchronizeTraining));
        }

        private delegate ServerResponse SoldierHandler(ServerState state, Account account, SoldierDTO soldier, ServerRequest request);

        /// <summary>Finds the request's account by its token and the soldier by the path's id, then runs the handler.</summary>
        internal static ServerResponse OnSoldier(GameServerHost host, ServerRequest request, Func<ServerState, Account, SoldierDTO, ServerRequest, ServerResponse> handler)
        {
            if (!host.State.TryGetAccountByToken(request.Header(RequestHeaders.Authentication), out var account))
            {
                return ServerErrors.Internal("The request carries no known token.");
            }

            int.TryParse(request.RouteValues["soldierId"], out var soldierId);
            var soldier = account.Player.Army.Soldiers.FirstOrDefault(s => s.Id == soldierId);
            if (soldier == null)
            {
                return ServerErrors.Internal("No soldier " + soldierId + ".");
            }

            return handler(host.State, account, soldier, request);
        }

        private static ServerResponse ChangeFighterStatus(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (!bool.TryParse(request.RouteValues["isFighter"], out var isFighter))
            {
                return ServerErrors.Internal("The fighter status is not True or False.");
            }

            var soldiers = account.Player.Army.Soldiers;
            if (isFighter && !soldier.IsFighter && soldiers.Count(s => s.IsFighter) >= MaxFighters)
            {
                return ServerErrors.Internal("The squad is full.");
            }

            soldier.IsFighter = isFighter;
            soldier.FightingSquadIndex = isFighter ? soldiers.Where(s => s.IsFighter && s != soldier).Select(s => s.FightingSquadIndex + 1).DefaultIfEmpty(0).Max() : -1;
            return ServerResponse.Ok<object>(null);
        }

        private static ServerResponse CompleteHealing(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (soldier.Status != SoldierStatus.Healing || soldier.Wound == null)
            {
                return ServerErrors.Internal("The soldier is not healing.");
            }

            if (!TryPayForTime(state, account, soldier.Wound.Timer))
            {
                return ServerErrors.Internal("Not enough gold to finish the healing.");
            }

            Heal(soldier);
            return SoldierAnswer(account, soldier);
        }

        private static ServerResponse SynchronizeHealing(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (soldier.Status == SoldierStatus.Healing && soldier.Wound?.Timer != null && soldier.Wound.Timer.IsCompleted)
            {
                Heal(soldier);
            }

            return SoldierAnswer(account, soldier);
        }

        private static ServerResponse CompleteTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (soldier.Status != SoldierStatus.Training || soldier.Training == null)
            {
                return ServerErrors.Internal("The soldier is not training.");
            }

            if (!TryPayForTime(state, account, soldier.Training.Timer))
            {
                return ServerErrors.Internal("Not enough gold to finish the training.");
            }

            soldier.Status = SoldierStatus.Normal;
            return SoldierAnswer(account, soldier);
        }

        private static ServerResponse SynchronizeTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (soldier.Status == SoldierStatus.Training && soldier.Training?.Timer != null && soldier.Training.Timer.IsCompleted)
            {
                soldier.Status = SoldierStatus.Normal;
            }

            return SoldierAnswer(account, soldier);
        }

        /// <summary>Takes the gold the configuration asks for the timer's remaining time; false when the balance is short.</summary>
        private static bool TryPayForTime(ServerState state, Account account, QuickTimer timer)
        {
            var remaining = timer == null || timer.IsCompleted ? TimeSpan.Zero : timer.RemainingTime;
            var price = new Money(state.Configuration.Config.BasicPricesConfig.GetTimePriceInGold(remaining), 0);
            return TryPay(account, price);
        }

        internal static bool TryPay(Account account, Money price)
        {
            if (!account.Player.Money.IsEnough(price))
            {
                return false;
            }

            account.Player.Money -= price;
            return true;
        }

        private static void Heal(SoldierDTO soldier)
        {
            soldier.Status = SoldierStatus.Normal;
            soldier.Wound = null;
        }

        internal static ServerResponse SoldierAnswer(Account account, SoldierDTO soldier)
        {
            return ServerResponse.Ok(new SoldierOperationDTO
            {
                Soldier = soldier,
                Balance = account.Player.Money,
                SkillPoints = account.Player.SkillPoints,
            });
        }
    }
}
