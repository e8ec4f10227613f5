using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Moving the military base's camera (JOBS.md 6.1, 7.1, 11.1), from the program's start. The base scene's objects
/// are not in the source: the camera manager with its anchors, the menu screens, the rooms switcher and the rooms'
/// doors are made here as the scene holds them, each with its references set before it wakes.
/// </summary>
[Collection("Game")]
public class BaseNavigationTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>The middle of the screen, where the command center's door is seen from the headquarters overview.</summary>
    private static readonly Vector2 ScreenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);

    [Fact]
    public void TheRecruitButtonTakesTheCameraToTheRecruitmentFieldAndShowsItsScreen()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var scene = new BaseScene(session);

            scene.Press("recruitButton");

            Assert.True(session.RunUntil(() => scene.Screens.CurrentScreen is RecruitmentFieldScreen));
            Assert.True(scene.Screens.CurrentScreen.IsActive);
            scene.AssertAt(MilitaryBaseCameraAnchorId.RecruitmentField);
        }
    }

    [Fact]
    public void AButtonPressedWhileTheCameraMovesIsIgnored()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var scene = new BaseScene(session);

            scene.Press("recruitButton");
            scene.Press("attackButton");

            Assert.True(session.RunUntil(() => scene.Screens.CurrentScreen != null));
            Assert.IsType<RecruitmentFieldScreen>(scene.Screens.CurrentScreen);
            scene.AssertAt(MilitaryBaseCameraAnchorId.RecruitmentField);
        }
    }

    [Fact]
    public void ASwipeTakesTheCameraToTheNextRoomAndAPinchOutToTheOverview()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var scene = new BaseScene(session);

            EngineLoop.Swipe(ScreenCenter, ScreenCenter + new Vector2(0f, -200f));

            Assert.True(session.RunUntil(() => !scene.Camera.IsCameraInTransition));
            scene.AssertAt(MilitaryBaseCameraAnchorId.Gym);

            FingerGestures.StandInPinch(ScreenCenter - new Vector2(100f, 0f), ScreenCenter + new Vector2(100f, 0f), -50f);

            Assert.True(session.RunUntil(() => !scene.Camera.IsCameraInTransition));
            scene.AssertAt(MilitaryBaseCameraAnchorId.HeadquartersOverview);
            Assert.Null(scene.Screens.CurrentScreen);
        }
    }

    [Fact]
    public void HomeShowsTheHeadquartersOverviewAndTappingARoomGoesBackIn()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var scene = new BaseScene(session);

            scene.Press("homeButton");

            Assert.True(session.RunUntil(() => !scene.Camera.IsCameraInTransition));
            scene.AssertAt(MilitaryBaseCameraAnchorId.HeadquartersOverview);
            Assert.Null(scene.Screens.CurrentScreen);

            EngineLoop.Tap(ScreenCenter);

            Assert.True(session.RunUntil(() => scene.Screens.CurrentScreen is RoomScreen));
            scene.AssertAt(MilitaryBaseCameraAnchorId.CommandCenter);
        }
    }

    [Fact]
    public void TheAttackButtonShowsTheBattleMapWhichAsksTheServerForOpponents()
    {
        // The next opponents are an hour away, so the client does not ask for them of its own accord.
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account);
            account.Player.RaidProgress.Timer.Start(System.TimeSpan.FromHours(1));
        }))
        {
            var opponent = NewAccount.Create(new RegisterRequestDTO { DeviceId = "opponent", ArmyName = "Red Army" }, session.Server.State.Configuration.Config);
            GameSession.AddSoldier(opponent, isFighter: true);
            session.Server.State.AddAccount(opponent);
            var scene = new BaseScene(session);
            Assert.Empty(session.Player.Arena.ActiveOpponents);

            scene.Press("attackButton");

            Assert.True(session.RunUntil(() => scene.Screens.CurrentScreen is OpponentSelectionScreen));
            scene.AssertAt(MilitaryBaseCameraAnchorId.Map);
            Assert.True(session.RunUntil(() => session.Player.Arena.ActiveOpponents.Any()));
            Assert.Equal("Red Army", session.Player.Arena.ActiveOpponents.Single().RaidOpponentData.Name);
        }
    }

    /// <summary>
    /// Makes a scene object as the scene's data holds it: the references given are set, the other serialized ones
    /// get blank objects (as SceneObjects gives them, its objects too), and only then it wakes (at once, or with its inactive parent).
    /// </summary>
    private static T Make<T>(GameObject gameObject, int depth, params (string Name, object Value)[] references)
        where T : MonoBehaviour
    {
        var wasActive = gameObject.activeSelf;
        gameObject.SetActive(false);
        var behaviour = gameObject.AddComponent<T>();
        foreach (var reference in references)
        {
            var type = typeof(T);
            while (type.GetField(reference.Name, Fields | BindingFlags.Public) == null)
            {
                type = type.BaseType;
            }

            type.GetField(reference.Name, Fields | BindingFlags.Public).SetValue(behaviour, reference.Value);
        }

        SceneObjects.FillSerializedReferences(behaviour, depth);
        GiveBlankObjects(gameObject);
        gameObject.SetActive(wasActive);
        return behaviour;
    }

    private static T Make<T>(int depth, params (string Name, object Value)[] references)
        where T : MonoBehaviour
    {
        return Make<T>((Transform)null, depth, references);
    }

    private static T Make<T>(Transform parent, int depth, params (string Name, object Value)[] references)
        where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.transform.SetParent(parent, false);
        return Make<T>(gameObject, depth, references);
    }

    /// <summary>
    /// The base scene's navigation: the camera manager with an anchor at each place (the rooms one above the other),
    /// the menu screens of the room, the recruitment field and the battle map, the rooms switcher whose graph
    /// leads from the command center down to the gym, the pinch that leads out of the gym to the overview, and the
    /// command center's door seen from the overview, and the command center's soldier slots (the soldiers' tests give
    /// the screens they show too).
    /// </summary>
    internal sealed class BaseScene
    {
        private readonly CameraAnchor[] anchors;

        public BaseScene(GameSession session, params MenuScreen[] screens)
        {
            session.CommonPopups();
            Make<MilitaryBaseSoundController>(0);
            var topPanel = new GameObject("TopPanel");
            topPanel.AddComponent<UIPanel>();
            // As the panel's prefab has them, the resource labels hold a number.
            Make<TopPanelPresenter>(topPanel, 3);
            foreach (var indicator in topPanel.GetComponentsInChildren<ResourceIndicator>(true))
            {
                Field<UILabel>(indicator, "resourceAmountLabel").text = "0";
            }

            Screens = Make<MenuScreensController>(0);
            foreach (var screen in screens)
            {
                screen.transform.SetParent(Screens.transform, false);
            }

            // On the room's screen gestures move the camera (the scene sets it; the other screens keep the default).
            var room = Screen<RoomScreen, MilitaryBaseRoomPresenter>("roomPresenter", ("isGestureNavigationEnabled", true));
            RoomView = Field<MilitaryBaseRoomView>(Field<MilitaryBaseRoomPresenter>(room, "roomPresenter"), "view");
            Screen<RecruitmentFieldScreen, RecruitmentFieldPresenter>("presenter");
            Screen<OpponentSelectionScreen, OpponentSelectionPresenter>("opponentSelectionViewPresenter");
            Make<SoldierRecruitmentController>(1);
            Make<MapScanner>(0);
            Make<VipCampaignMap>(1, ("map", new GameObject("VipCampaignMap")));
            // The VIP campaign map's pivots, which it finds by their tags.
            foreach (var pivot in new[] { GameObjectTagName.VipCampaignBriefingMapPivot, GameObjectTagName.VipCampaignSoldierPreviewMapPivot })
            {
                Make<GameObjectTag>(Make<GameObjectAnchor>(0).gameObject, 0, ("tagName", pivot));
            }

            var camera = new GameObject("BaseCamera") { tag = "MainCamera" }.AddComponent<Camera>();
            CameraTransform = camera.transform;
            var navigation = Make<CameraAnchorsNavigationController>(0, ("movingTransform", CameraTransform), ("cam", camera));
            anchors = System.Enum.GetValues(typeof(MilitaryBaseCameraAnchorId)).Cast<MilitaryBaseCameraAnchorId>()
                .Select(id => Anchor(id, id == MilitaryBaseCameraAnchorId.CommandCenter ? room : null)).ToArray();
            Camera = Make<MilitaryBaseCameraManager>(1, ("cameraNavigationController", navigation), ("anchors", anchors), ("cameraControllers", new CameraController[0]));

            Make<RoomsSwitcher>(0, ("navigationalGraph", Graph(0f, (MilitaryBaseCameraAnchorId.CommandCenter, MilitaryBaseCameraAnchorId.Gym))));
            Make<PinchNavigationController>(0, ("navigationGraph", Graph(-1f, (MilitaryBaseCameraAnchorId.Gym, MilitaryBaseCameraAnchorId.HeadquartersOverview))));
            var door = new GameObject("CommandCenterDoor");
            door.AddComponent<Collider>();
            door.transform.position = Pivot(MilitaryBaseCameraAnchorId.HeadquartersOverview) + new Vector3(0f, 0f, 10f);
            var doorAnchor = Make<AnchorInteractiveObject>(0, ("anchor", this[MilitaryBaseCameraAnchorId.CommandCenter]), ("interactiveObject", Make<TapInteractiveObject>(door, 0, ("interactionCamera", camera))));
            Make<AnchorsInteractionNavigation>(0, ("interactiveAnchors", new[] { doorAnchor }), ("navigationGraph", Graph(0f, (MilitaryBaseCameraAnchorId.HeadquartersOverview, MilitaryBaseCameraAnchorId.CommandCenter))));

            SoldierSlots();
            Make<SoldierSlotsNavigationController>(0);

            // The base opens at the command center with the room's screen; the camera's validation turns gestures on.
            EngineLoop.RunFrames(2);
            Assert.True(Screens.CurrentScreen is RoomScreen);
            AssertAt(MilitaryBaseCameraAnchorId.CommandCenter);
        }

        public MilitaryBaseCameraManager Camera { get; }

        public Transform CameraTransform { get; }

        public MenuScreensController Screens { get; }

        public MilitaryBaseRoomView RoomView { get; }

        private CameraAnchor this[MilitaryBaseCameraAnchorId id] => anchors.Single(anchor => anchor.Id == id);

        /// <summary>Presses the room view's button of that name (a plain one, or one with a marker).</summary>
        public void Press(string button)
        {
            var pressed = Field<MonoBehaviour>(RoomView, button);
            Click(pressed as UIEventButton ?? Field<UIEventButton>(pressed, "button"));
        }

        /// <summary>The camera rests at the anchor, at its pivot.</summary>
        public void AssertAt(MilitaryBaseCameraAnchorId id)
        {
            Assert.False(Camera.IsCameraInTransition);
            Assert.Equal(id, Camera.CurrentAnchor.Id);
            Assert.Equal(Pivot(id), CameraTransform.position);
        }

        /// <summary>The places one above the other, ten apart; the overview behind the command center.</summary>
        private static Vector3 Pivot(MilitaryBaseCameraAnchorId id)
        {
            return id == MilitaryBaseCameraAnchorId.HeadquartersOverview ? new Vector3(0f, 0f, -30f) : new Vector3(0f, -10f * (int)id, 0f);
        }

        /// <summary>
        /// The command center's soldier slots, two side by side in front of its pivot, each with the camera's pivot
        /// before it; the soldiers stand in them when the controller starts.
        /// </summary>
        private static void SoldierSlots()
        {
            var slots = Enumerable.Range(0, 2).Select(place =>
            {
                var slot = Make<SoldierSlot>(0);
                slot.transform.position = Pivot(MilitaryBaseCameraAnchorId.CommandCenter) + new Vector3(2f * place, 0f, 10f);
                slot.CameraPivot.position = slot.transform.position + new Vector3(0f, 1f, -3f);
                return slot;
            }).ToArray();
            var roomSlotsType = typeof(PlayerSoldierSlotsController).GetNestedType("RoomSlots", BindingFlags.NonPublic);
            var room = System.Activator.CreateInstance(roomSlotsType);
            roomSlotsType.GetField("slots").SetValue(room, slots);
            var rooms = System.Array.CreateInstance(roomSlotsType, 1);
            rooms.SetValue(room, 0);
            Make<PlayerSoldierSlotsController>(0, ("rooms", rooms));
        }

        /// <summary>A hidden screen of the menu screens controller, with its presenter (and the presenter's view) under its root.</summary>
        private TScreen Screen<TScreen, TPresenter>(string presenterField, params (string Name, object Value)[] references)
            where TScreen : MenuScreen
            where TPresenter : MonoBehaviour
        {
            var screen = new GameObject(typeof(TScreen).Name);
            screen.transform.SetParent(Screens.transform, false);
            var root = new GameObject("root");
            root.transform.SetParent(screen.transform, false);
            root.SetActive(false);
            var presenter = Make<TPresenter>(root.transform, 3);
            return Make<TScreen>(screen, 0, references.Append(("root", root)).Append((presenterField, presenter)).ToArray());
        }

        private CameraAnchor Anchor(MilitaryBaseCameraAnchorId id, MenuScreen defaultScreen)
        {
            var pivot = new GameObject(id + "Pivot").transform;
            pivot.position = Pivot(id);
            var info = Make<CameraNavigationInfo>(0, ("initialPivot", pivot));
            return Make<CameraAnchor>(0, ("id", id), ("cameraNavigationInfo", info), ("defaultScreen", defaultScreen));
        }

        /// <summary>A graph of the anchors whose edges have the weight (its sign the way a pinch goes).</summary>
        private AnchorsConnectionGraph Graph(float weight, params (MilitaryBaseCameraAnchorId Start, MilitaryBaseCameraAnchorId End)[] edges)
        {
            var graph = new GameObject("Graph");
            var made = edges.Select(edge => Make<AnchorsConnectionEdge>(graph.transform, 0, ("edgeStart", this[edge.Start]), ("edgeEnd", this[edge.End]), ("weight", weight))).ToArray();
            return Make<AnchorsConnectionGraph>(graph, 0, ("edges", made));
        }
    }
}
