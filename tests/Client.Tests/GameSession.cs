using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using GameServer;
using Start;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The program's start for a test: the server stand-in on a free port, the client's settings pointed at it,
/// the device registered through the client, then a new start whose login reaches the military base.
/// Tests change the server's account between the registration and the login through <c>seed</c>.
/// </summary>
public sealed class GameSession : IDisposable
{
    public const float StartTimeoutSeconds = 60f;

    public const string ArmyName = "Stand-in Army";

    /// <summary>
    /// The test device is in a country where VK is offered. A device's country is fixed, and the game's social network
    /// managers are process-wide: they take it from the first game of the test process.
    /// </summary>
    static GameSession()
    {
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("ru-RU");
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
    }

    public GameSession(Action<Account> seed = null)
    {
        Server = new GameServerHost();
        Server.Start();
        var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
        connections.Connections["GameServerStandIn"] = Server.BaseUrl;
        connections.ActiveConnectionName = "GameServerStandIn";
        EngineLoop.Reset();

        // A new device: no sign-in SDK holds a session yet (an earlier test's would outlive its game in the SDKs' statics).
        VKBindingAndroid.Logout();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        Facebook.Unity.FB.LogOut();

        // The registration screen's path: the game is built, talks to the server, and registers
        // the device with an army name.
        StartScene(withStartScreen: false);
        var game = GameContext.Game;
        var communicationInitialized = false;
        game.CommunicationInitialized += () => communicationInitialized = true;
        game.InitializeCommunicationWithServer();
        Require(RunUntil(() => communicationInitialized, StartTimeoutSeconds), "The communication with the server was not initialized.");

        var registered = false;
        game.AuthorizationController.RegistrationSucceeded += e => registered = true;
        game.AuthorizationController.RegisterWithDevice(ArmyName);
        Require(RunUntil(() => registered, StartTimeoutSeconds), "The device was not registered.");
        Account = Server.State.Accounts.Single();
        seed?.Invoke(Account);
        Restart();
    }

    public GameServerHost Server { get; }

    /// <summary>The account as the server keeps it.</summary>
    public Account Account { get; }

    public Game Game => GameContext.Game;

    public Player Player => Game.Player;

    /// <summary>
    /// Runs frames until the condition holds or the time passes, on the real clock (the game's timers and
    /// the server's read it); true when it held.
    /// </summary>
    public bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!EngineLoop.RunUntil(condition, Math.Min(timeoutSeconds, 0.5f)))
        {
            if (watch.Elapsed.TotalSeconds > timeoutSeconds)
            {
                return condition();
            }

            System.Threading.Thread.Sleep(20);
        }

        return true;
    }

    /// <summary>
    /// A new start on the same device: its objects are gone, its player prefs and its sign-in SDKs' sessions stay; the
    /// login reaches the military base.
    /// </summary>
    public void Restart()
    {
        CloseApplication();
        StartScene(withStartScreen: true);
        Require(RunUntil(() => Game.CurrentLocation is MilitaryBaseLocation && SceneManager.GetActiveScene().name == Scene.MilitaryBase.ToString(), StartTimeoutSeconds),
            "The game is at " + Game.CurrentLocation + " in scene " + SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Adds a soldier to the account (before the login) with empty skill slots, healthy and idle unless
    /// <paramref name="woundedFor"/> says how long his healing still takes (a wound of code 1: the client names only code 0, no wound).
    /// </summary>
    public static SoldierDTO AddSoldier(Account account, bool isFighter = false, int slots = 3, TimeSpan? woundedFor = null)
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
            Status = woundedFor.HasValue ? SoldierStatus.Healing : SoldierStatus.Normal,
            Wound = new WoundDTO { Name = woundedFor.HasValue ? (WoundName)1 : WoundName.None, Timer = new QuickTimer() },
            Training = new TrainingDTO { Timer = new QuickTimer(), ParametersDistribution = new Dictionary<BaseParameter, int>() },
            FreeTrainingsCount = 1,
            SkillSlots = new List<SkillSlotDTO>(),
        };
        for (var i = 0; i < slots; i++)
        {
            soldier.SkillSlots.Add(new SkillSlotDTO { Index = i });
        }

        if (woundedFor.HasValue)
        {
            soldier.Wound.Timer.Start(woundedFor.Value);
        }

        soldiers.Add(soldier);
        return soldier;
    }

    /// <summary>
    /// The base scene's popup manager with one child popup of each type given (those the job's code asks it for),
    /// made as the scene's data makes them, each popup's view its own object. The scene's own popups are not in
    /// the source, and blank ones of other types would react to the game's events with no data to show.
    /// </summary>
    public PopupManager OpenPopupManager(params Type[] popupTypes)
    {
        return OpenPopupManager(1, popupTypes);
    }

    /// <summary>The popup manager as above, the popups' serialized references filled <paramref name="depth"/> levels down.</summary>
    public PopupManager OpenPopupManager(int depth, params Type[] popupTypes)
    {
        var managerObject = new GameObject("PopupManager");
        managerObject.SetActive(false);
        foreach (var type in popupTypes)
        {
            var create = typeof(SceneObjects).GetMethod(nameof(SceneObjects.Create)).MakeGenericMethod(type);
            var popup = (Popup)create.Invoke(null, new object[] { depth });
            popup.transform.SetParent(managerObject.transform);
            GiveView(popup);
        }

        var manager = managerObject.AddComponent<PopupManager>();
        SetField(manager, "fadePanel", new GameObject("fadePanel").AddComponent<UIPanel>());
        SetField(manager, "fadePanelButton", new GameObject("fadePanelButton").AddComponent<UITransparentEventButton>());
        managerObject.SetActive(true);
        EngineLoop.RunFrame();
        return manager;
    }

    /// <summary>The base scene's popup manager with the one popup the job shows; returns that popup.</summary>
    public T OpenPopupManager<T>()
        where T : Popup
    {
        return OpenPopupManager(typeof(T)).GetComponentInChildren<T>(true);
    }

    /// <summary>The persistent popups (notification, rate me, quit), with their views and their windows' widgets.</summary>
    public CommonPopupManager CommonPopups()
    {
        var popups = UnityEngine.Object.FindObjectOfType<CommonPopupManager>() ?? SceneObjects.Create<CommonPopupManager>(2);
        foreach (var popup in popups.GetComponentsInChildren<Popup>(true))
        {
            GiveView(popup);
        }

        EngineLoop.RunFrame();
        return popups;
    }

    private static void GiveView(Popup popup)
    {
        var view = typeof(Popup).GetField("view", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        if (view.GetValue(popup) == null)
        {
            view.SetValue(popup, popup.gameObject);
        }
    }

    /// <summary>
    /// Makes a scene's object as SceneObjects does, and gives it, before it wakes, its prefab's objects (see
    /// <see cref="GiveBlankObjects"/>) and the scene data that <paramref name="sceneData"/> sets; an asset (a prefab)
    /// stays inactive.
    /// </summary>
    public static T Make<T>(int depth, Action<T> sceneData = null, bool active = true)
        where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        var behaviour = gameObject.AddComponent<T>();
        SceneObjects.FillSerializedReferences(behaviour, depth);
        GiveBlankObjects(gameObject);
        sceneData?.Invoke(behaviour);
        gameObject.SetActive(active);
        return behaviour;
    }

    /// <summary>
    /// Gives a tree's serialized object references that SceneObjects leaves blank (its prefab's objects, which the
    /// source lacks) a blank object each, a menu screen's root hidden until the screen shows, and its sprites an
    /// empty atlas.
    /// </summary>
    public static void GiveBlankObjects(GameObject root)
    {
        const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
        foreach (var part in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            for (var type = part.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields).Where(f => f.FieldType == typeof(GameObject) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(part) == null))
                {
                    var blank = new GameObject(field.Name);
                    blank.transform.SetParent(part.transform, false);
                    blank.SetActive(!(part is MenuScreen));
                    field.SetValue(part, blank);
                }
            }
        }

        var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        foreach (var sprite in root.GetComponentsInChildren<UISprite>(true))
        {
            sprite.atlas = sprite.atlas ?? atlas;
        }
    }

    /// <summary>A scene object's private field, declared by its type or a base type.</summary>
    public static T Field<T>(object target, string name)
    {
        return (T)FieldInfo(target, name).GetValue(target);
    }

    public static void SetField(object target, string name, object value)
    {
        FieldInfo(target, name).SetValue(target, value);
    }

    /// <summary>A tap on an NGUI button: the click it sends to its object.</summary>
    public static void Click(Component button)
    {
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    private static System.Reflection.FieldInfo FieldInfo(object target, string name)
    {
        const System.Reflection.BindingFlags Fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        var type = target.GetType();
        while (type.GetField(name, Fields) == null)
        {
            type = type.BaseType;
        }

        return type.GetField(name, Fields);
    }

    /// <summary>
    /// Loads the start scene and creates its objects as the engine does (as example/ does), in a new process: the
    /// social network managers, which are static, are made anew.
    /// </summary>
    private static void StartScene(bool withStartScreen)
    {
        foreach (var manager in new[] { "vkManager", "facebookManager", "gameCenterManager", "googlePlayManager" })
        {
            typeof(SocialNetworkManager).GetField(manager, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        SceneManager.LoadScene(Scene.Start.ToString());
        EngineLoop.RunFrame();
        SceneObjects.Create<LoadingScreen>();
        SceneObjects.Create<StoryManager>();
        SceneObjects.Create<RunBehaviour>();
        if (withStartScreen)
        {
            SceneObjects.Create<StartScreenController>();
        }
    }

    private static void CloseApplication()
    {
        foreach (var gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        EngineLoop.RunFrame();
    }

    private static void Require(bool condition, string message)
    {
        if (!condition)
        {
            throw new TimeoutException(message);
        }
    }

    public void Dispose()
    {
        Server.Dispose();
        EngineLoop.Reset();
    }
}
