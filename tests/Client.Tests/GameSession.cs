using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using UnityEngine;

/// <summary>
/// The program's start for a test: the server stand-in on a free port, the client's settings pointed at it,
/// a device registered on the server, then the start scene's objects and frames until the game's login
/// has reached the military base. Tests seed the account before the login through <c>seed</c>.
/// </summary>
public sealed class GameSession : IDisposable
{
    public const float StartTimeoutSeconds = 60f;

    public GameSession(Action<Account> seed = null)
    {
        EngineLoop.Reset();
        Server = new GameServerHost();
        Server.Start();
        AppConfigurationManager.Configuration.WebApiConnections.Connections[AppConfigurationManager.Configuration.WebApiConnections.ActiveConnectionName] = Server.BaseUrl;

        var deviceId = DeviceIdentity.GetDeviceId();
        Account = NewAccount.Create(new RegisterRequestDTO { DeviceId = deviceId, ArmyName = "Army" + deviceId.Substring(0, 6) }, Server.State.Configuration.Config);
        seed?.Invoke(Account);
        Server.State.AddAccount(Account);

        new GameObject("RunBehaviour").AddComponent<RunBehaviour>();
        new GameObject("StartScreenController").AddComponent<StartScreenController>();
        if (!RunUntil(() => Game != null && Game.CurrentLocation is MilitaryBaseLocation, StartTimeoutSeconds))
        {
            throw new TimeoutException("The game did not reach the military base; location: " + (Game == null ? "no game" : "" + Game.CurrentLocation));
        }
    }

    public GameServerHost Server { get; }

    /// <summary>The account as the server keeps it.</summary>
    public Account Account { get; }

    public Game Game => GameContext.Game;

    public Player Player => Game.Player;

    /// <summary>Runs frames until the condition holds or the time passes; true when it held.</summary>
    public bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
    {
        return EngineLoop.RunUntil(condition, timeoutSeconds);
    }

    /// <summary>Adds a soldier of the given state to the account (before the login), with empty skill slots.</summary>
    public static SoldierDTO AddSoldier(Account account, bool isFighter = false, int slots = 3)
    {
        var soldiers = account.Player.Army.Soldiers;
        var soldier = new SoldierDTO
        {
            Id = soldiers.Count + 1,
            FullName = new FullName { FirstName = "John", LastName = "Doe" + (soldiers.Count + 1) },
            Class = SoldierClass.Commando,
            Genome = new Genome(),
            Level = 1,
            Accuracy = 10,
            Attack = 10,
            Defense = 10,
            HealthPoints = 100,
            IsFighter = isFighter,
            FightingSquadIndex = isFighter ? soldiers.Count : -1,
            Status = SoldierStatus.Normal,
            FreeTrainingsCount = 1,
            SkillSlots = new List<SkillSlotDTO>(),
        };
        for (var i = 0; i < slots; i++)
        {
            soldier.SkillSlots.Add(new SkillSlotDTO { Index = i });
        }

        soldiers.Add(soldier);
        return soldier;
    }

    public void Dispose()
    {
        Server.Dispose();
        EngineLoop.Reset();
    }
}
