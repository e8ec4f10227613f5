/*
 * Decides whether the player is at a named tutorial location by testing live game state: the
 * loaded scene, the front menu screen, open popups, the base camera anchor and tagged scene
 * objects. Each TutorialLocation subclass implements one Check test, and MultiTutorialLocation
 * ANDs several of them. A static constructor builds one name-to-condition table once. The static
 * Check(string) looks a name up in that table and fails every known location while the progress
 * HUD blocks input. The only state kept between calls is the cached component in the tagged-object
 * conditions.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Passes only while the game is in a battle location and the battle visualizer reports that
    /// soldiers are still being arranged.
    /// </summary>
    public class BattleSoldiersArrangementTutorialLocation : TutorialLocation
    {
        public override bool Check()
        {
            bool isBattleLocation = IsBattleGameLocation();
            var battleVisualizer = Singleton<BattleVisualizer>.Instance;
            // Unity's bool conversion of the visualizer is false for a missing or destroyed
            // object, so the property is read only on a live instance.
            bool isSoldierArrangementInProgress = battleVisualizer &&
                                                  battleVisualizer.IsSoldiersArrangementInProgress;

            return isBattleLocation && isSoldierArrangementInProgress;
        }

        private bool IsBattleGameLocation()
        {
            // The is test also accepts any type derived from BattleLocation.
            var gameLocation = GameContext.Game.CurrentLocation;
            return gameLocation is BattleLocation;
        }
    }

    /// <summary>
    /// Passes whenever the current game location is a BattleLocation or a type derived from it.
    /// </summary>
    public class BattleTutorialLocation : TutorialLocation
    {
        public override bool Check()
        {
            Location gameLocation = GameContext.Game.CurrentLocation;
            return gameLocation is BattleLocation;
        }
    }

    /// <summary>
    /// Passes when the tagged opponent-selection object is active and its presenter has finished
    /// rescanning.
    /// </summary>
    public sealed class MapTutorialLocation : TutorialLocation
    {
        /// <summary>
        /// Presenter from the last lookup, reused so GetComponent is not called on every check
        /// while the tag keeps resolving to the same object.
        /// </summary>
        private OpponentSelectionPresenter lastComponent;

        public override bool Check()
        {
            var gameObject = GameObjectTag.GetObject(GameObjectTagName.OpponentSelectionPresenter);
            // activeSelf reads only this object's own flag, so an inactive parent does not make it
            // false.
            if (gameObject != null && gameObject.activeSelf)
            {
                var component = GetComponent(gameObject);
                if (component != null && component.IsRescanCompleted)
                {
                    return true;
                }
            }

            return false;
        }

        private OpponentSelectionPresenter GetComponent(GameObject gameObject)
        {
            // Refetch when nothing is cached, when the cached component's object was destroyed
            // (Unity's overloaded equality treats it as null), or when the tag now resolves to a
            // different object.
            if (lastComponent == null || lastComponent.gameObject == null || lastComponent.gameObject != gameObject)
            {
                lastComponent = gameObject.GetComponent<OpponentSelectionPresenter>();
            }

            return lastComponent;
        }
    }

    /// <summary>
    /// Passes when the base camera has settled on the given anchor; a matching anchor that is still
    /// in transition counts as not reached yet.
    /// </summary>
    public class MilitaryBaseCameraAnchorTutorialLocation : TutorialLocation
    {
        private readonly MilitaryBaseCameraAnchorId anchorId;

        public MilitaryBaseCameraAnchorTutorialLocation(MilitaryBaseCameraAnchorId anchorId)
        {
            this.anchorId = anchorId;
        }

        public override bool Check()
        {
            var anchorManager = Singleton<MilitaryBaseCameraManager>.Instance;
            // A missing camera manager or no current anchor both mean the camera is not at this
            // anchor.
            if (anchorManager != null)
            {
                var anchor = anchorManager.CurrentAnchor;
                if (anchor != null)
                {
                    return anchor.Id == anchorId && !anchorManager.IsCameraInTransition;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Logical AND of the given conditions; with no conditions it always passes.
    /// </summary>
    public class MultiTutorialLocation : TutorialLocation
    {
        private readonly TutorialLocation[] locations;

        public MultiTutorialLocation(params TutorialLocation[] locations)
        {
            this.locations = locations;
        }

        public override bool Check()
        {
            // Conditions run in constructor order and later ones are skipped once one fails, so a
            // failing scene check skips the screen and component lookups after it.
            foreach (var location in locations)
            {
                if (!location.Check())
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Passes when a popup of the given type is active; with isAllowOtherPopups false it also
    /// requires that no popup of any other exact type is active.
    /// </summary>
    public class PopupTutorialLocation : TutorialLocation
    {
        private readonly Type popupType;
        private readonly bool isAllowOtherPopups;

        public PopupTutorialLocation(Type popupType, bool isAllowOtherPopups = true)
        {
            this.popupType = popupType;
            this.isAllowOtherPopups = isAllowOtherPopups;
        }

        public override bool Check()
        {
            // Without a popup manager instance no popup can be checked, so the condition fails.
            if (Singleton<PopupManager>.Instance == null)
            {
                return false;
            }

            return PopupManager.IsPopupActive(popupType) && CheckForOtherPopups();
        }

        private bool CheckForOtherPopups()
        {
            if (isAllowOtherPopups)
            {
                return true;
            }

            // Walks every available popup and filters on each popup's own IsActive flag.
            var popups = PopupManager.AvailablePopups;
            foreach (var popup in popups)
            {
                // GetType compares exact runtime types, so an active subclass of popupType counts
                // as another popup here.
                if (popup.GetType() != popupType && popup.IsActive)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Passes when the game is at the military base and the camera's current anchor belongs to the
    /// given room.
    /// </summary>
    public class RoomTutorialLocation : TutorialLocation
    {
        private readonly Dranera.PocketTroopers.Common.RoomName roomaName;

        public RoomTutorialLocation(Dranera.PocketTroopers.Common.RoomName roomId)
        {
            roomaName = roomId;
        }

        public override bool Check()
        {
            if (IsMilitaryBaseLocation())
            {
                MilitaryBaseCameraAnchorId anchorId = GetCurrentAnchorId();
                // ToRoomName is reached only for anchors that IsRoomAnchor accepts.
                return anchorId.IsRoomAnchor() && anchorId.ToRoomName() == roomaName;
            }

            return false;
        }

        private MilitaryBaseCameraAnchorId GetCurrentAnchorId()
        {
            var currentCameraAnchor = Singleton<MilitaryBaseCameraManager>.Instance.CurrentAnchor;
            return currentCameraAnchor.Id;
        }

        private bool IsMilitaryBaseLocation()
        {
            var game = GameContext.Game;
            // as yields null for any other location type and for a null location, so both give
            // false.
            var militaryBase = game.CurrentLocation as MilitaryBaseLocation;
            return militaryBase != null;
        }
    }

    /// <summary>
    /// Passes when the scene loading controller reports exactly this scene as loaded.
    /// </summary>
    public class SceneTutorialLocation : TutorialLocation
    {
        private readonly Scene scene;

        public SceneTutorialLocation(Scene scene)
        {
            this.scene = scene;
        }

        public override bool Check()
        {
            return PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene == scene;
        }
    }

    /// <summary>
    /// Passes when the front menu screen's class name equals screenType and, unless allowPopups is
    /// set, no popup is open.
    /// </summary>
    public class ScreenTutorialLocation : TutorialLocation
    {
        private readonly string screenType;
        private readonly bool allowPopups;

        /// <summary>
        /// screenType is an unqualified class name, as produced by typeof(X).Name, without a
        /// namespace.
        /// </summary>
        public ScreenTutorialLocation(string screenType, bool allowPopups = false)
        {
            this.screenType = screenType;
            this.allowPopups = allowPopups;
        }

        public override bool Check()
        {
            // Any active popup fails the check before the screen is examined, so a screen covered
            // by a popup does not count.
            if (!allowPopups && Singleton<PopupManager>.Instance != null && PopupManager.IsActiveAtLeastOne)
            {
                return false;
            }

            var menuController = Singleton<MenuScreensController>.Instance;
            if (menuController != null)
            {
                var currentScreen = menuController.CurrentScreen;
                if (currentScreen != null)
                {
                    var screenType = currentScreen.GetType();
                    // Ordinal, case-sensitive comparison of the unqualified name: a class named
                    // RoomScreen in any namespace matches "RoomScreen".
                    return screenType.Name.Equals(this.screenType);
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Passes when the tagged base-upgrades shop section object is active and its ShopSection
    /// component reports itself active.
    /// </summary>
    public sealed class ShopUpgradesTutorialLocation : TutorialLocation
    {
        private ShopSection lastComponent;

        public override bool Check()
        {
            GameObject gameObject = GameObjectTag.GetObject(GameObjectTagName.ShopBaseUpgradesSection);
            if (gameObject != null && gameObject.activeSelf)
            {
                ShopSection shopSection = GetShopSectionComponent(gameObject);
                if (shopSection != null && shopSection.IsActive)
                {
                    return true;
                }
            }

            return false;
        }

        private ShopSection GetShopSectionComponent(GameObject gameObject)
        {
            // Same refresh rule as the map condition: refetch when the cache is empty, its object
            // was destroyed, or the tag now gives another object.
            if (lastComponent == null || lastComponent.gameObject == null || lastComponent.gameObject != gameObject)
            {
                lastComponent = gameObject.GetComponent<ShopSection>();
            }

            return lastComponent;
        }
    }

    /// <summary>
    /// Passes when the tagged skills tabs view object is active and the view is in its Inventory
    /// state.
    /// </summary>
    public class SoldierInventoryTutorialLocation : TutorialLocation
    {
        private SkillsTabsView lastComponent;

        public override bool Check()
        {
            GameObject gameObject = GameObjectTag.GetObject(GameObjectTagName.SkillsTabsView);
            if (gameObject != null && gameObject.activeSelf)
            {
                SkillsTabsView skillsTabsView = GetComponent(gameObject);
                if (skillsTabsView != null && skillsTabsView.CurrentState == SkillsTabsView.State.Inventory)
                {
                    return true;
                }
            }

            return false;
        }

        private SkillsTabsView GetComponent(GameObject gameObject)
        {
            // The cached view is replaced when missing, destroyed, or when the tag now points at
            // another object.
            if (lastComponent == null || lastComponent.gameObject == null || lastComponent.gameObject != gameObject)
            {
                lastComponent = gameObject.GetComponent<SkillsTabsView>();
            }

            return lastComponent;
        }
    }

    /// <summary>
    /// Base for all location conditions and holder of the table of named locations that
    /// Check(string) evaluates.
    /// </summary>
    public abstract class TutorialLocation
    {
        /// <summary>
        /// Keys accepted by Check(string); each of them is registered in the static constructor.
        /// </summary>
        public const string REGISTRATION = "Registration";
        public const string RECRUITMENT_FIELD = "RecruitmentField";
        public const string MAP = "Map";
        public const string BATTLE = "Battle";
        public const string MILITARY_BASE = "MilitaryBase";
        public const string BATTLE_PREPARATION = "BattlePreparation";
        public const string SOLDIER_INFO = "SoldierInfo";
        public const string BRIEFING = "Briefing";
        public const string SKILL_INFO = "SkillInfo";
        public const string HQ_ROOM = "HQRoom";
        public const string GYM = "Gym";
        public const string HOSPITAL_ROOM = "HospitalRoom";
        public const string HQ_OVERVIEW = "HQOverview";
        public const string TRAINING_POPUP = "TrainingPopup";
        public const string CUT_SCENE_OPENING = "CutsceneOpening";
        public const string CUT_SCENE_FINAL = "CutsceneFinal";
        public const string CUT_SCENE_SPY_RESQUE = "CutsceneSpyResque";
        public const string CUT_SCENE_COMMANDO_RETURN = "CutsceneCommandoReturn";
        public const string CUT_SCENE_2 = "CutScene2";
        public const string CUT_SCENE_HYPNOSYS_PT1 = "CutsceneHypnosysPt1";
        public const string CUT_SCENE_HYPNOSYS_PT2 = "CutsceneHypnosysPt2";
        public const string CUT_SCENE_CHE_REVEAL = "CutsceneCheReveal";
        public const string END_BATTLE = "EndBattle";
        public const string MAIN_BATTLE_MENU = "MainBattleMenu";
        public const string MULTIWAVE_BATTLE = "MultiwaveBattle";
        public const string SHOP_UPGRADES_NO_POPUPS = "ShopUpgradesNoPopups";
        public const string SHOP_UPGRADES = "ShopUpgrades";
        public const string BATTLE_SOLDIERS_ARRANGEMENT = "BattleSoldiersArrangement";

        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<string, TutorialLocation> LocationsDictionary;

        static TutorialLocation()
        {
            LocationsDictionary = new Dictionary<string, TutorialLocation>();

            // Shared conditions reused by several entries; reuse does not mix their results,
            // because these types keep only readonly fields and no per-call state.
            var militaryBaseLocation = new SceneTutorialLocation(Scene.MilitaryBase);
            var militaryBaseLocationWithHqRoom = new RoomTutorialLocation(Dranera.PocketTroopers.Common.RoomName.Headquarters);
            var militaryBaseLocationWithCommandCenter = new MilitaryBaseCameraAnchorTutorialLocation(MilitaryBaseCameraAnchorId.CommandCenter);
            var militaryBaseLocationWithMedicalCenter = new RoomTutorialLocation(Dranera.PocketTroopers.Common.RoomName.MedicalCenter);
            var militaryBaseLocationWithGym = new RoomTutorialLocation(Dranera.PocketTroopers.Common.RoomName.Gym);
            var roomScreen = new ScreenTutorialLocation(typeof(RoomScreen).Name);
            var battleLocation = new BattleTutorialLocation();
            var multiwaveBattleLocation = new SceneTutorialLocation(Scene.MultiwaveDesert);
            var hqOverview = new MilitaryBaseCameraAnchorTutorialLocation(MilitaryBaseCameraAnchorId.HeadquartersOverview);
            var battleSoldiersArrangement = new BattleSoldiersArrangementTutorialLocation();
            var shopPopupNotAllowOthers = new PopupTutorialLocation(typeof(PopupShop), false);
            var shopPopupAllowOthers = new PopupTutorialLocation(typeof(PopupShop), true);

            // Direct indexer assignments overwrite silently on a repeated key, whereas
            // RegisterLocation uses Add, which throws; a throw here surfaces as a
            // TypeInitializationException on first use of TutorialLocation.
            LocationsDictionary[REGISTRATION] = new SceneTutorialLocation(Scene.Start);
            LocationsDictionary[BATTLE_PREPARATION] = new ScreenTutorialLocation(typeof(BattleSetupScreen).Name);
            // Multi-part entries put the base scene check first, so the screen and component
            // checks run only at the military base.
            LocationsDictionary[RECRUITMENT_FIELD] = new MultiTutorialLocation(
                militaryBaseLocation,
                new ScreenTutorialLocation(typeof(RecruitmentFieldScreen).Name));
            LocationsDictionary[MAP] = new MultiTutorialLocation(
                militaryBaseLocation,
                new ScreenTutorialLocation(typeof(OpponentSelectionScreen).Name),
                new MapTutorialLocation());
            LocationsDictionary[SOLDIER_INFO] = new MultiTutorialLocation(
                militaryBaseLocation,
                new ScreenTutorialLocation(typeof(SoldierParametersScreen).Name),
                new SoldierInventoryTutorialLocation());
            LocationsDictionary[BRIEFING] = new MultiTutorialLocation(
                militaryBaseLocation,
                new ScreenTutorialLocation(typeof(MissionBriefingScreen).Name));

            RegisterLocation(MILITARY_BASE, militaryBaseLocation);
            RegisterLocation(BATTLE, battleLocation);
            RegisterLocation(
                SKILL_INFO,
                militaryBaseLocation,
                new PopupTutorialLocation(typeof(PopupSkillInfo)),
                new ScreenTutorialLocation(typeof(SoldierParametersScreen).Name, true));
            RegisterLocation(
                HQ_ROOM,
                militaryBaseLocation,
                roomScreen,
                militaryBaseLocationWithHqRoom,
                militaryBaseLocationWithCommandCenter);
            RegisterLocation(
                HOSPITAL_ROOM,
                militaryBaseLocation,
                roomScreen,
                militaryBaseLocationWithMedicalCenter);
            RegisterLocation(GYM, militaryBaseLocation, militaryBaseLocationWithGym);
            RegisterLocation(HQ_OVERVIEW, militaryBaseLocation, hqOverview);
            RegisterLocation(
                TRAINING_POPUP,
                militaryBaseLocation,
                new PopupTutorialLocation(typeof(PopupTraining)));
            RegisterLocation(MULTIWAVE_BATTLE, battleLocation, multiwaveBattleLocation);
            RegisterLocation(BATTLE_SOLDIERS_ARRANGEMENT, battleSoldiersArrangement);
            // Each shop entry gets its own ShopUpgradesTutorialLocation and so its own component
            // cache; the two entries differ only in whether other popups may be open beside the
            // shop.
            RegisterLocation(SHOP_UPGRADES_NO_POPUPS, militaryBaseLocation, shopPopupNotAllowOthers, new ShopUpgradesTutorialLocation());
            RegisterLocation(SHOP_UPGRADES, militaryBaseLocation, shopPopupAllowOthers, new ShopUpgradesTutorialLocation());

            LocationsDictionary[CUT_SCENE_OPENING] = new SceneTutorialLocation(Scene.CutsceneOpening);
            LocationsDictionary[CUT_SCENE_2] = new SceneTutorialLocation(Scene.Cutscene2);
            LocationsDictionary[CUT_SCENE_FINAL] = new SceneTutorialLocation(Scene.CutsceneFinal);
            LocationsDictionary[CUT_SCENE_HYPNOSYS_PT1] = new SceneTutorialLocation(Scene.CutsceneHypnosysPt1);
            LocationsDictionary[CUT_SCENE_HYPNOSYS_PT2] = new SceneTutorialLocation(Scene.CutsceneHypnosysPt2);
            LocationsDictionary[CUT_SCENE_SPY_RESQUE] = new SceneTutorialLocation(Scene.CutsceneSpyResque);
            LocationsDictionary[CUT_SCENE_COMMANDO_RETURN] = new SceneTutorialLocation(Scene.CutsceneCommandoReturn);
            LocationsDictionary[CUT_SCENE_CHE_REVEAL] = new SceneTutorialLocation(Scene.CutsceneCheReveal);

            // The battle-end and main battle menu screens are matched with allowPopups true, so
            // open popups do not fail them.
            LocationsDictionary[END_BATTLE] = new ScreenTutorialLocation(typeof(BattleEndRewardScreen).Name, true);
            LocationsDictionary[MAIN_BATTLE_MENU] = new ScreenTutorialLocation(typeof(BattleVisualizationScreen).Name, true);
        }

        /// <summary>
        /// True only when the progress HUD exists and reports input blocked; a missing HUD counts
        /// as not blocked.
        /// </summary>
        private static bool IsCurrentLocationBlocked
        {
            get
            {
                return PersistentGenericSingleton<ProgressHUD>.Instance != null &&
                       PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked;
            }
        }

        public abstract bool Check();

        /// <summary>
        /// A blocked HUD makes every known location fail. An unknown name logs a warning and
        /// returns true, so the caller treats it as reached. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static bool Check(string locationName)
        {
            bool keyExists = LocationsDictionary.ContainsKey(locationName);
            if (keyExists)
            {
                return !IsCurrentLocationBlocked && LocationsDictionary[locationName].Check();
            }
            else
            {
                Logger.LogWarning(string.Format("There is no tutorial location {0} in locations' dictionary.", locationName), "UNGROUPED");
                return true;
            }
        }

        /// <summary>
        /// Even a single condition is wrapped in a one-element MultiTutorialLocation; Add throws on
        /// a duplicate key.
        /// </summary>
        private static void RegisterLocation(string key, params TutorialLocation[] locationConditions)
        {
            var multiLocation = new MultiTutorialLocation(locationConditions);
            LocationsDictionary.Add(key, multiLocation);
        }
    }
}
