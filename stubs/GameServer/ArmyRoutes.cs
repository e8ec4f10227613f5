// Stand-in for the game server: the army's and soldiers' paths (squad status and order, healing, training, dismissal).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// PUT /api/soldiers/{soldierId}/fighterstatus/{isFighter}, .../healing/complete, .../healing/synchronize,
    /// .../training/free, .../training/start, .../training/complete, .../training/synchronize, .../training/reset,
    /// POST /api/army/delete/{soldierId} and POST /api/army/soldiers/indices/synchronize, each on the account whose token the request carries.
    /// Finishing a timer early costs the gold the configuration's basic prices ask for the time left.
    /// </summary>
    public static class ArmyRoutes
    {
        /// <summary>The points each soldier's trainings have added since his last reset, which a reset takes back.</summary>
        private static readonly ConditionalWeakTable<SoldierDTO, Dictionary<BaseParameter, int>> TrainedPoints = new ConditionalWeakTable<SoldierDTO, Dictionary<BaseParameter, int>>();

        /// <summary>The squad's size the client allows.</summary>
        public const int MaxFighters = 6;

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/fighterstatus/{isFighter}", r => OnSoldier(host, r, ChangeFighterStatus));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/healing/complete", r => OnSoldier(host, r, CompleteHealing));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/healing/synchronize", r => OnSoldier(host, r, SynchronizeHealing));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/free", r => OnSoldier(host, r, UseFreeTraining));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/start", r => OnSoldier(host, r, StartTraining));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/complete", r => OnSoldier(host, r, CompleteTraining));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/synchronize", r => OnSoldier(host, r, SynchronizeTraining));
            host.Routes.Add("PUT", "/api/soldiers/{soldierId}/training/reset", r => OnSoldier(host, r, ResetTraining));
            host.Routes.Add("POST", "/api/army/delete/{soldierId}", r => OnSoldier(host, r, DeleteSoldier));
            host.Routes.Add("POST", "/api/army/soldiers/indices/synchronize", r => OnAccount(host, r, SynchronizeIndices));
        }

        private delegate ServerResponse SoldierHandler(ServerState state, Account account, SoldierDTO soldier, ServerRequest request);

        /// <summary>Finds the request's account by its token, then runs the handler.</summary>
        internal static ServerResponse OnAccount(GameServerHost host, ServerRequest request, Func<ServerState, Account, ServerRequest, ServerResponse> handler)
        {
            return host.State.Authorized(request, account => handler(host.State, account, request));
        }

        /// <summary>Finds the request's account by its token and the soldier by the path's id, then runs the handler.</summary>
        internal static ServerResponse OnSoldier(GameServerHost host, ServerRequest request, Func<ServerState, Account, SoldierDTO, ServerRequest, ServerResponse> handler)
        {
            return OnAccount(host, request, (state, account, _) =>
            {
                int.TryParse(request.RouteValues["soldierId"], out var soldierId);
                var soldier = account.Player.Army.Soldiers.FirstOrDefault(s => s.Id == soldierId);
                return soldier != null ? handler(state, account, soldier, request) : ServerErrors.Internal("No soldier " + soldierId + ".");
            });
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

        /// <summary>A free training's points go into the parameters at once; it takes no time and no money.</summary>
        private static ServerResponse UseFreeTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            var training = GetNextTraining(state, soldier);
            var distribution = ReadDistribution(request);
            if (soldier.FreeTrainingsCount <= 0 || training == null || distribution == null || PointsUsed(distribution) > training.TrainingPoints)
            {
                return ServerErrors.Internal("No free training, or more points than the training gives.");
            }

            soldier.FreeTrainingsCount--;
            soldier.Training.ParametersDistribution = distribution;
            FinishTraining(soldier);
            return SoldierAnswer(account, soldier);
        }

        /// <summary>A paid training costs the configuration's cash and runs for its duration; its points count when it ends.</summary>
        private static ServerResponse StartTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            var training = GetNextTraining(state, soldier);
            var distribution = ReadDistribution(request);
            if (soldier.Status != SoldierStatus.Normal || training == null || distribution == null || PointsUsed(distribution) > training.TrainingPoints)
            {
                return ServerErrors.Internal("The soldier is busy, at his last training, or given more points than the training gives.");
            }

            if (!TryPay(account, new Money(0, training.PriceVirtual)))
            {
                return ServerErrors.Internal("Not enough cash for the training.");
            }

            soldier.Status = SoldierStatus.Training;
            soldier.Training.ParametersDistribution = distribution;
            soldier.Training.Timer = new QuickTimer();
            soldier.Training.Timer.Start(training.Duration);
            return SoldierAnswer(account, soldier);
        }

        /// <summary>Raising a parameter by n costs 1 + 2 + ... + n training points, as the client's distribution counts them.</summary>
        private static int PointsUsed(IDictionary<BaseParameter, int> distribution)
        {
            return distribution.Values.Sum(increase => increase * (increase + 1) / 2);
        }

        private static TrainingNumberConfig GetNextTraining(ServerState state, SoldierDTO soldier)
        {
            return state.Configuration.Config.TrainingNumbersConfig.FirstOrDefault(t => t.Number == soldier.Training.Number + 1);
        }

        private static Dictionary<BaseParameter, int> ReadDistribution(ServerRequest request)
        {
            var distribution = request.ReadBody<Dictionary<BaseParameter, int>>();
            return distribution != null && distribution.Values.All(points => points >= 0) ? distribution : null;
        }

        /// <summary>
        /// Takes every training's points back out of the parameters and starts the trainings again. The army's
        /// free resets are used first, then the soldier's; otherwise it costs the configuration's gold for the
        /// soldier's training number.
        /// </summary>
        private static ServerResponse ResetTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            var army = account.Player.Army;
            if (soldier.Status == SoldierStatus.Training || soldier.Training.Number == 0)
            {
                return ServerErrors.Internal("The soldier is training or has no training to reset.");
            }

            if (army.FreeTrainingResetsCount > 0)
            {
                army.FreeTrainingResetsCount--;
            }
            else if (soldier.FreeTrainingResetsCount > 0)
            {
                soldier.FreeTrainingResetsCount--;
            }
            else
            {
                var training = state.Configuration.Config.TrainingNumbersConfig.FirstOrDefault(t => t.Number == soldier.Training.Number);
                if (training == null || !TryPay(account, new Money(training.ResetPriceReal, 0)))
                {
                    return ServerErrors.Internal("Not enough gold to reset the trainings.");
                }
            }

            if (TrainedPoints.TryGetValue(soldier, out var trained))
            {
                AddPoints(soldier, trained, -1);
                TrainedPoints.Remove(soldier);
            }

            soldier.Training = new TrainingDTO { Timer = new QuickTimer(), Number = 0, ParametersDistribution = new Dictionary<BaseParameter, int>() };
            return ServerResponse.Ok(new ResetTrainingsResponseDTO
            {
                Soldier = soldier,
                Balance = account.Player.Money,
                SkillPoints = account.Player.SkillPoints,
                ArmyFreeTrainingResetsCount = army.FreeTrainingResetsCount,
            });
        }

        private static ServerResponse DeleteSoldier(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            account.Player.Army.Soldiers.Remove(soldier);
            return ServerResponse.Ok(new ArmyOperationDTO { Army = account.Player.Army, Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
        }

        /// <summary>The body lists the squad's soldier ids in their new order; each takes his place's index.</summary>
        private static ServerResponse SynchronizeIndices(ServerState state, Account account, ServerRequest request)
        {
            var ids = ServerJson.Deserialize<int[]>(request.Body) ?? new int[0];
            var soldiers = account.Player.Army.Soldiers;
            if (ids.Distinct().Count() != ids.Length || ids.Any(id => !soldiers.Any(s => s.Id == id && s.IsFighter)))
            {
                return ServerErrors.Internal("The order names a soldier twice or one who is not in the squad.");
            }

            for (var i = 0; i < ids.Length; i++)
            {
                soldiers.First(s => s.Id == ids[i]).FightingSquadIndex = i;
            }

            return ServerResponse.Ok<object>(null);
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

            FinishTraining(soldier);
            return SoldierAnswer(account, soldier);
        }

        private static ServerResponse SynchronizeTraining(ServerState state, Account account, SoldierDTO soldier, ServerRequest request)
        {
            if (soldier.Status == SoldierStatus.Training && soldier.Training?.Timer != null && soldier.Training.Timer.IsCompleted)
            {
                FinishTraining(soldier);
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
            soldier.Wound = new WoundDTO { Name = WoundName.None, Timer = new QuickTimer() };
        }

        /// <summary>The training's points go into the soldier's parameters; the next training has the next number.</summary>
        private static void FinishTraining(SoldierDTO soldier)
        {
            var distribution = soldier.Training.ParametersDistribution ?? new Dictionary<BaseParameter, int>();
            AddPoints(soldier, distribution, 1);
            if (!TrainedPoints.TryGetValue(soldier, out var trained))
            {
                TrainedPoints.Add(soldier, trained = new Dictionary<BaseParameter, int>());
            }

            foreach (var points in distribution)
            {
                trained[points.Key] = (trained.TryGetValue(points.Key, out var sum) ? sum : 0) + points.Value;
            }

            soldier.Status = SoldierStatus.Normal;
            soldier.Training = new TrainingDTO { Timer = new QuickTimer(), Number = soldier.Training.Number + 1, ParametersDistribution = new Dictionary<BaseParameter, int>() };
        }

        private static void AddPoints(SoldierDTO soldier, IDictionary<BaseParameter, int> distribution, int sign)
        {
            foreach (var points in distribution)
            {
                switch (points.Key)
                {
                    case BaseParameter.Health: soldier.HealthPoints += sign * points.Value; break;
                    case BaseParameter.Attack: soldier.Attack += sign * points.Value; break;
                    case BaseParameter.Defence: soldier.Defense += sign * points.Value; break;
                    case BaseParameter.Accuracy: soldier.Accuracy += sign * points.Value; break;
                }
            }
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
