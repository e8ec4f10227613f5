/*
 * Manages the PvP arena side of battles: it asks the arena component for opponents, lets the
 * player pick or reroll one, and starts a battle against the selected opponent, reporting each
 * outcome through its own events. Every server request follows one path: a fresh operation from
 * arenaComponent, handlers attached, then Send; those handlers update receivedOpponents or
 * SelectedOpponent and raise the matching event. The countdown exists only after UpdateData has
 * run, and when it completes with no opponents held a new opponent request is sent.
 */
namespace Dranera.PocketTroopers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dranera.PocketTroopers.Common;
    using Dranera.PocketTroopers.Unity.Scheduler;

    public sealed class Arena : BattleLauncher, IArena, IBattleInitiator, IHasRunnables
    {
        #region Constants

        /// <summary>
        /// Converted with TimeSpan.FromSeconds in UpdateData, so it gives a span of minus five
        /// seconds that is passed to each new CountdownTimer next to the server timer data.
        /// </summary>
        private const int NEW_PVP_OPPONENT_REQUEST_DELAY = -5;

        #endregion

        #region Fields

        private readonly IArenaComponent arenaComponent;

        /// <summary>
        /// May hold null entries, which ActiveOpponents filters out; the capacity of 5 is only an
        /// initial size. GetBattleOpponents empties it and the success handler replaces the whole
        /// list.
        /// </summary>
        private List<OpponentData> receivedOpponents;

        /// <summary>
        /// Null until UpdateData first runs; each later UpdateData call replaces it with a new
        /// timer.
        /// </summary>
        private CountdownTimer upcomingMissionTimer;

        #endregion

        #region Constructors and Destructors

        public Arena(Game game, IArenaComponent arenaComponent)
            : base(game, arenaComponent)
        {
            this.arenaComponent = arenaComponent;
            receivedOpponents = new List<OpponentData>(5);
        }

        #endregion

        #region Public Events

        public event Action<OpponentData> RaidOpponentRerolled;

        public event Action<BattlePreparingStateEventArgs> InitiateBattleSucceeded;

        public event Action OpponentNotFoundError;

        public event Action OpponentHasShieldError;

        public event Action OpponentsReceivedSuccessfully;

        public event Action InitiateBattleError;

        #endregion

        #region Public Properties

        public IList<OpponentData> ActiveOpponents
        {
            get
            {
                // Builds a new array of the non-null entries on every read, so callers get a
                // snapshot and changing it does not touch receivedOpponents.
                return receivedOpponents.Where(item => item != null).ToArray();
            }
        }

        /// <summary>
        /// Taken from the server's raid progress in UpdateData and not kept in step with the number
        /// of entries in receivedOpponents.
        /// </summary>
        public int OpponentsCount { get; private set; }

        public OpponentData SelectedOpponent { get; private set; }

        public ITimer UpcomingMissionCountdown
        {
            get
            {
                return upcomingMissionTimer;
            }
        }

        #endregion

        #region Public Methods and Operators

        public void RerollRaidOpponent(string opponentId)
        {
            var rerollOperation = arenaComponent.RerollRaidOpponent(opponentId);
            // The lambda captures opponentId because the success payload describes only the new
            // opponent, and the old id is needed to find the entry to replace. Handlers are
            // attached before Send so an outcome reported during Send is not missed.
            rerollOperation.Succeeded += raidOpponentData => RerollRaidOpponentOperation_Succeeded(opponentId, raidOpponentData);
            rerollOperation.OpponentNotFoundError += RerollRaidOpponentOperation_OpponentNotFoundError;

            rerollOperation.Send();
        }

        public void SelectOpponent(string opponentId)
        {
            OpponentData opponent;
            // Looks only among non-null received opponents; an unknown id, including any id while
            // the list is empty, throws and leaves the previous selection in place.
            if (!TryGetOpponent(opponentId, out opponent))
            {
                throw new InvalidOperationException($"Cannot find the opponent with id {opponentId} in the list of received opponents!");
            }

            SelectedOpponent = opponent;
        }

        public void GetBattleOpponents()
        {
            // Cleared before the request, so until a successful reply, and for good after an
            // OpponentNotFoundError, ActiveOpponents is empty and SelectOpponent fails for every
            // id.
            receivedOpponents.Clear();
            var getRaidOpponentsOperation = arenaComponent.GetBattleOpponents();
            getRaidOpponentsOperation.Succeeded += IBattleComponent_OpponentsReceivedSuccessfully;
            getRaidOpponentsOperation.OpponentNotFoundError += IBattleComponent_OpponentNotFoundError;
            getRaidOpponentsOperation.Send();
        }

        public void GoToBattleLocation(BattleData battleData, BattlePlaybackType battlePlaybackType)
        {
            var battleLocationName = battleData.BattleLocationName;
            var battleLocation = new BattleLocation(Game, battleData, battlePlaybackType);
            // With Force false, Game.ChangeLocation skips the change when the current location is
            // already a BattleLocation, because it compares location types.
            const bool Force = false;
            Game.ChangeLocation(battleLocation, battleLocationName.ToScene(), Force);
            Logger.Log(string.Format("Load battle in {0} without preparation phase.", battleLocationName), "BATTLE", 2);
        }

        public void InitiateBattle()
        {
            // Precondition: SelectOpponent must have succeeded first.
            if (SelectedOpponent == null)
            {
                throw new InvalidOperationException("Opponent is not selected. Can't start battle.");
            }

            var initiateRaidOperation = arenaComponent.InitiateBattle(SelectedOpponent.RaidOpponentData.Id, SelectedOpponent.BattleLocation);
            initiateRaidOperation.Succeeded += IBattleComponent_InitiateBattleSucceed;
            initiateRaidOperation.InitiateBattleError += IBattleComponent_InitiateBattleError;
            initiateRaidOperation.OpponentHasShieldError += IBattleComponent_OpponentHasShieldError;
            initiateRaidOperation.Send();
        }

        public void UpdateData(RaidProgressData raidProgressData)
        {
            OpponentsCount = raidProgressData.OpponentsCount;
            // A new timer is built on every call from the server timer data and stored in the
            // field that GetRunnables returns.
            upcomingMissionTimer = new CountdownTimer(raidProgressData.Timer, TimeSpan.FromSeconds(NEW_PVP_OPPONENT_REQUEST_DELAY));
            upcomingMissionTimer.ProcessCompleted += Timer_ProcessCompleted;

            var timerInformation = $"'IsStarted: {raidProgressData.Timer.IsStarted}, IsCompleted: {raidProgressData.Timer.IsCompleted}, RemainingTime {raidProgressData.Timer.RemainingTime}'";
            Logger.Log($"Timer was updated. Timer {timerInformation}, Opponents count {raidProgressData.OpponentsCount}", "CONTROLLERS", 2);
        }

        public IEnumerable<IRunnable> GetRunnables()
        {
            // Game registers this instance with its Scheduler; before UpdateData has run this
            // yields an empty sequence, afterwards only the latest timer.
            return upcomingMissionTimer != null ? new[] { upcomingMissionTimer } : new IRunnable[0];
        }

        #endregion
        
        protected override void ContinueMissionSucceededEventHandler(PlayerProfileData profileData, BattleData battleData)
        {
            GoToBattleLocation(battleData, BattlePlaybackType.FirstTime);
        }

        protected override void LogContinueBattleSucceeded(BattleResult result)
        {
            AnalyticLogger.LogBattle(BattleType.PVP, result);
        }

        protected override void LogLeaveBattle()
        {
            AnalyticLogger.LogBattle(BattleType.PVP, BattleResult.Left);
        }

        #region IHasBackend Implementation

        private void IBattleComponent_InitiateBattleSucceed(BattlePreparingStateEventArgs e)
        {
            // Subscribers hear of the success before ContinueBattle runs, which is given an empty
            // rename map.
            OnInitiateBattleSucceeded(e);
            var renamedSoldiersIdentities =
                new Dictionary<Common.Simulation.SoldierIdentity, Common.Simulation.SoldierIdentity>();

            ContinueBattle(renamedSoldiersIdentities);
        }

        private void IBattleComponent_OpponentHasShieldError()
        {
            OnOpponentHasShieldError();
        }

        private void IBattleComponent_InitiateBattleError()
        {
            OnInitiateBattleError();
        }

        private void IBattleComponent_OpponentNotFoundError()
        {
            OnOpponentNotFoundError();
        }

        private void IBattleComponent_OpponentsReceivedSuccessfully(OpponentsReceivedEventArgs e)
        {
            // The received sequence is copied into a new list, replacing the instance cleared in
            // GetBattleOpponents.
            receivedOpponents = new List<OpponentData>(e.OpponentsInfo);
            OnOpponentReceivedSuccessfully();
        }

        #endregion

        #region Operation handlers

        private void RerollRaidOpponentOperation_Succeeded(string opponentId, RaidOpponentData raidOpponentData)
        {
            var opponentReplaceWith = new OpponentData(raidOpponentData);
            // Example: with received opponents [A, B, C] and B rerolled into D, D takes B's
            // BattleLocation, the list becomes [A, D, C], B's selection moves to D if B was
            // selected, and then RaidOpponentRerolled is raised with D.
            ReplaceOpponent(opponentId, opponentReplaceWith);
            OnRaidOpponentRerolled(opponentReplaceWith);
        }

        private void RerollRaidOpponentOperation_OpponentNotFoundError()
        {
            OnOpponentNotFoundError();
        }

        private void Timer_ProcessCompleted(Runnable runnable)
        {
            // A new opponent list is requested only when none are held, so a completed countdown
            // does not discard opponents the player still has.
            if (ActiveOpponents.Count == 0)
            {
                GetBattleOpponents();
            }
        }

        #endregion

        #region Services

        private void ReplaceOpponent(string replacedOpponentId, OpponentData opponentReplaceWith)
        {
            // Matches by RaidOpponentData.Id with ordinal string equality and skips nulls; if the
            // id is absent nothing is replaced, but the selection check below still runs.
            var oldOpponentIndex = receivedOpponents.FindIndex(item => item != null && item.RaidOpponentData.Id == replacedOpponentId);
            if (oldOpponentIndex >= 0)
            {
                // The rerolled opponent keeps the battle location of the one it replaces, because
                // InitiateBattle sends SelectedOpponent.BattleLocation to the server.
                opponentReplaceWith.BattleLocation = receivedOpponents[oldOpponentIndex].BattleLocation;
                receivedOpponents[oldOpponentIndex] = opponentReplaceWith;
            }

            if (SelectedOpponent != null && SelectedOpponent.RaidOpponentData.Id == replacedOpponentId)
            {
                SelectedOpponent = opponentReplaceWith;
            }
        }

        private bool TryGetOpponent(string id, out OpponentData selectedOpponent)
        {
            selectedOpponent = null;
            // Returns the first match in list order, so duplicate ids resolve to the earliest
            // entry.
            foreach (var opponent in ActiveOpponents)
            {
                if (opponent.RaidOpponentData.Id != id)
                {
                    continue;
                }

                selectedOpponent = opponent;
                return true;
            }

            return false;
        }

        #endregion

        #region Event invokators

        private void OnInitiateBattleError()
        {
            var handler = InitiateBattleError;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnOpponentHasShieldError()
        {
            var handler = OpponentHasShieldError;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnOpponentNotFoundError()
        {
            var handler = OpponentNotFoundError;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnInitiateBattleSucceeded(BattlePreparingStateEventArgs e)
        {
            if (InitiateBattleSucceeded != null)
            {
                InitiateBattleSucceeded(e);
            }
        }

        private void OnOpponentReceivedSuccessfully()
        {
            if (OpponentsReceivedSuccessfully != null)
            {
                OpponentsReceivedSuccessfully();
            }
        }

        private void OnRaidOpponentRerolled(OpponentData data)
        {
            var handler = RaidOpponentRerolled;
            if (handler != null)
            {
                handler(data);
            }
        }

        #endregion
    }
}
