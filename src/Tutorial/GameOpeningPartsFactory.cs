/*
 * Assembles the first-play sequence: the opening cutscene, a guided first battle teaching air
 * strike and reanimation, the end-of-battle wait, the Dr Evil cutscene with its registration
 * hand-off, and the recruitment dialog. Every gameplay part starts on TrueCondition or a
 * LocationCondition, and each step toggles battle-preparation buttons or modes by tag before
 * waiting for a location, tap, mode choice or button click. Priorities order the parts, from 100
 * for the opening down to 55 for recruitment. The preparation modes manager is looked up by tag on
 * first use and cached.
 */
using System.Collections.Generic;

namespace Tutorial
{
    using UnityEngine;

    /// <summary>
    /// Reuses the CutscenesPartsFactory it is given for the two cutscenes and builds the battle
    /// tutorial parts itself.
    /// </summary>
    public sealed class GameOpeningPartsFactory
    {
        private readonly MonoBehaviour contextBehaviour;
        private readonly CutscenesPartsFactory cutscenesPartsFactory;
        private readonly TutorialScreen storyMessageScreen;
        private readonly TutorialHand hand;

        /// <summary>
        /// Disabled by the recruitment part just before the tutorial manager is re-enabled.
        /// </summary>
        private Camera camera;

        /// <summary>
        /// Cache behind ModesManager; null until the first mode change.
        /// </summary>
        private BattlePreparationModesManager modesManager;

        public GameOpeningPartsFactory(
            MonoBehaviour contextBehaviour, 
            CutscenesPartsFactory cutscenesPartsFactory, 
            TutorialScreen storyMessageScreen,
            TutorialHand hand,
            Camera camera)
        {
            this.contextBehaviour = contextBehaviour;
            this.cutscenesPartsFactory = cutscenesPartsFactory;
            this.storyMessageScreen = storyMessageScreen;
            this.hand = hand;
            this.camera = camera;
        }

        /// <summary>
        /// Finds the manager through its object tag on first access and keeps the component
        /// afterwards. It is read only inside step functions, so the lookup happens once the
        /// preparation scene has loaded, not at construction.
        /// </summary>
        private BattlePreparationModesManager ModesManager
        {
            get
            {
                if (modesManager == null)
                {
                    var managerObject = GameObjectTag.GetObject(GameObjectTagName.BattlePreparationModesManager);
                    modesManager = managerObject.GetComponent<BattlePreparationModesManager>();
                }

                return modesManager;
            }
        }

        /// <summary>
        /// Cutscene priorities are forced here: the opening parts to 100, and both Dr Evil parts
        /// (cutscene and registration loading) to 60. The Dr Evil parts, which start on
        /// "EndBattle", therefore rank below the 65 end-battle wait part that shares that location
        /// condition.
        /// </summary>
        public IEnumerable<TutorialPart> GetGameOpeningParts()
        {
            var openingCutsceneParts = new List<TutorialPart>(cutscenesPartsFactory.GetOpeningCutsceneParts());
            for (var i = 0; i < openingCutsceneParts.Count; i++)
            {
                var part = openingCutsceneParts[i];
                part.Priority = 100;
            }

            var introstoryParts = new List<TutorialPart>(cutscenesPartsFactory.GetDrEvilShowUpCutsceneParts());
            for (var i = 0; i < introstoryParts.Count; i++)
            {
                var part = introstoryParts[i];
                part.Priority = 60;
            }

            // The gameplay parts come first in the list and the cutscene parts are appended after
            // them; the priorities, not the list order, carry the sequence values 100 through 55.
            var additionForallParts = new List<TutorialPart>
                                          {
                                              GetPart_Battle1Preparation(95),
                                              GetPart_Battle1AirStrike(93), 
                                              GetPart_Battle2WaitPreparation(90), 
                                              GetPart_Battle3Reanimation(85), 
                                              GetPart_Battle6WaitEndBattle(65), 
                                              GetPart_Recruit(55), 
                                          };
            additionForallParts.AddRange(openingCutsceneParts);
            additionForallParts.AddRange(introstoryParts);
            return additionForallParts;
        }
            
        /// <summary>
        /// Starts the offline story battle, then waits for soldier arrangement. After that it
        /// switches off the Attack Settings, Healing and Reanimation modes and wave preparation,
        /// and waits for the preparation screen. Finally it hides the timer and home button while a
        /// trooper line waits for a tap.
        /// </summary>
        private TutorialPart GetPart_Battle1Preparation(int priority)
        {
            var step1 = new FunctionTutorialStep()
            {
                Function = Battle1PreparationFunction, 
                WaitUserAction = new WaitLocation(contextBehaviour, "BattleSoldiersArrangement")
            };

            var step2 = new FunctionTutorialStep()
            {  
                Function = Battle2PreparationFunction, 
                WaitUserAction = new WaitLocation(contextBehaviour, "BattlePreparation")
            };

            var step3 = new FunctionTutorialStep()
            { 
                Function = () => SetEnabledGameObject(GameObjectTagName.BattlePreparationTimer, false)
            };

            var step4 = new FunctionTutorialStep()
            {
                Function = () => SetEnabledGameObject(GameObjectTagName.BattlePreparationHomeButton, false),
                Message = new StoryMessage(storyMessageScreen, "StoryDialog3_2", "PersonNameTrooper", "Tap", StoryActor.Speach),
                WaitUserAction = new WaitTap(contextBehaviour, storyMessageScreen)
            };

            var basicSteps = new[] { step1, step2, step3, step4 };

            var part = CreateTutorialPart("Battle1Preparation", priority, basicSteps, new TrueCondition());
            return part;
        }
        
        /// <summary>
        /// The Go button stays disabled while the hand guides the player to choose air strike and
        /// set its target. It is enabled again only before waiting for the strike to finish and for
        /// the main battle menu.
        /// </summary>
        private TutorialPart GetPart_Battle1AirStrike(int priority)
        {
            var step2 = new FunctionTutorialStep()
                {
                    Function = () => SetEnabledGameObject(GameObjectTagName.BattlePreparationGoButton, false),
                    WaitUserAction =
                        new WaitBattlePreparationModeSelected(contextBehaviour, hand)
                            {
                                ButtonTag = GameObjectTagName.BattleAirStrikeButton,
                                PreparationMode = BattlePreparationMode.AirStrike
                            }
                };
            var step3 = new TutorialStep { WaitUserAction = new WaitBattleAirStrikeTargetSet(contextBehaviour, hand) };
            var step4 = new FunctionTutorialStep()
                {
                    Function = () => SetEnabledGameObject(GameObjectTagName.BattlePreparationGoButton, true)
                };
            var step5 = new TutorialStep { WaitUserAction = new WaitAirStrikeComplete(contextBehaviour, hand) };
            var step6 = new TutorialStep { WaitUserAction = new WaitLocation(contextBehaviour, "MainBattleMenu") };
            var steps = new[] { step2, step3, step4, step5, step6 };
            var part = CreateTutorialPart("PartBattle1AirStrike", priority, steps, new TrueCondition());
            return part;
        }

        /// <summary>
        /// Prepares the second wave: it hides or disables Go, enables Reanimation, turns AirStrike
        /// back off, and then waits for the preparation location.
        /// </summary>
        private TutorialPart GetPart_Battle2WaitPreparation(int priority)
        {
            var step = new FunctionTutorialStep
                {
                    Function = () =>
                        {
                            SetEnabledGameObject(GameObjectTagName.BattlePreparationGoButton, false);
                            SetModeAvailible(BattlePreparationMode.Reanimation, true);
                            SetModeAvailible(BattlePreparationMode.AirStrike, false);
                        },
                    WaitUserAction = new WaitLocation(contextBehaviour, "BattlePreparation"),
                };
            var steps = new[] { step };
            var part = CreateTutorialPart("Battle2WaitPreparation", priority, steps, new TrueCondition());
            return part;
        }
        
        /// <summary>
        /// Guides a reanimation. The first reanimation selection has Go still disabled. Go is
        /// re-enabled only after a soldier is reanimated, and the mode is selected again before the
        /// player is made to press Go and reach the main battle menu.
        /// </summary>
        private TutorialPart GetPart_Battle3Reanimation(int priority)
        {
            var step2 = new FunctionTutorialStep(DeactivateBattleWavePreparation);
            var step3 = GetPart_SimpleTrooperStep("StoryDialog2_1");
            var step4 = new TutorialStep
                {
                    WaitUserAction =
                        new WaitBattlePreparationModeSelected(contextBehaviour, hand)
                            {
                                ButtonTag = GameObjectTagName.BattleReanimationButton,
                                PreparationMode = BattlePreparationMode.Reanimation
                            }
                };
            var step5 = new TutorialStep
                {
                    WaitUserAction = new WaitBattleSoldierReanimation(contextBehaviour, hand)
                };
            var step6 = new FunctionTutorialStep(() => SetEnabledGameObject(GameObjectTagName.BattlePreparationGoButton, true));
            var step7 = new TutorialStep
                {
                    WaitUserAction =
                        new WaitBattlePreparationModeSelected(contextBehaviour, hand)
                            {
                                ButtonTag = GameObjectTagName.BattleReanimationButton,
                                PreparationMode = BattlePreparationMode.Reanimation
                            }
                };
            var step8 = new TutorialStep
                {
                    WaitUserAction =
                        new WaitButtonClick(contextBehaviour, hand) { ButtonTag = GameObjectTagName.BattlePreparationGoButton }
                };
            var step9 = new TutorialStep { WaitUserAction = new WaitLocation(contextBehaviour, "MainBattleMenu") };
            var steps = new[] { step2, step3, step4, step5, step6, step7, step8, step9 };
            var part = CreateTutorialPart("Battle3Reanimation", priority, steps, new TrueCondition());
            return part;
        }
        
        /// <summary>
        /// Starts at "EndBattle" and waits for a tap on the story screen, with the wait restricted
        /// to the "Battle" and "EndBattle" locations.
        /// </summary>
        private TutorialPart GetPart_Battle6WaitEndBattle(int priority)
        {
            var step = new TutorialStep
                {
                    WaitUserAction = new WaitTap(contextBehaviour, storyMessageScreen) { RequiredLocations = new[] { "Battle", "EndBattle" } }
                };
            var part = CreateTutorialPart("GetPartBattle6WaitEndBattle", priority, new[] { step }, new LocationCondition("EndBattle"));
            return part;
        }
        
        /// <summary>
        /// Runs on reaching "RecruitmentField": three girl dialog lines each wait for a tap. Then
        /// the camera is disabled and the global TutorialManager is switched on, with a 0.1 s wait
        /// after the switch.
        /// </summary>
        private TutorialPart GetPart_Recruit(int priority)
        {
            var steps = new[]
                {
                    this.GetPart_SimpleGirlStep("StoryDialog4_1"),
                    this.GetPart_SimpleGirlStep("StoryDialog4_2"), 
                    this.GetPart_SimpleGirlStep("StoryDialog4_3"), 
                    new FunctionTutorialStep { Function = () => camera.enabled = false },
                    new FunctionTutorialStep { Function = () => PersistentGenericSingleton<TutorialManager>.Instance.IsEnabled = true, WaitUserAction = new WaitTime(this.contextBehaviour, 0.1f) }
                };

            var part = CreateTutorialPart("Recruit", priority, steps, new LocationCondition("RecruitmentField"));
            return part;
        }

        /// <summary>
        /// Same as the cutscene factory's helper, except that it also sets CanSkip to false for
        /// every gameplay part.
        /// </summary>
        private TutorialPart CreateTutorialPart(string name, int priority, IEnumerable<TutorialStep> steps, TutorialCondition startCondition)
        {
            var part = new TutorialPart(steps, false) { Name = name, Priority = priority, StartCondition = startCondition, CanSkip = false };
            return part;
        }
        
        private TutorialStep GetPart_SimpleGirlStep(string dialogLocKey)
        {
            return new TutorialStep()
            {
                Message = new StoryMessage(storyMessageScreen, dialogLocKey, "PersonNameGirl", "Tap", StoryActor.Girl),
                WaitUserAction = new WaitTap(contextBehaviour, storyMessageScreen)
            };
        }

        private TutorialStep GetPart_SimpleTrooperStep(string text)
        {
            return new TutorialStep()
            {
                Message = new StoryMessage(storyMessageScreen, text, "PersonNameTrooper", "Tap", StoryActor.Speach),
                WaitUserAction = new WaitTap(contextBehaviour, storyMessageScreen)
            };
        }
        
        /// <summary>
        /// Buttons with a UIEventButton are toggled through isEnabled and stay in the scene. Any
        /// other tagged object is activated or deactivated as a whole.
        /// </summary>
        private void SetEnabledGameObject(GameObjectTagName tag, bool isEnabled)
        {
            var gameObject = GameObjectTag.GetObject(tag);
            var eventButton = gameObject.GetComponent<UIEventButton>();
            if (eventButton != null)
            {
                eventButton.isEnabled = isEnabled;
            }
            else
            {
                gameObject.SetActive(isEnabled);
            }
        }

        private void SetModeAvailible(BattlePreparationMode mode, bool enable)
        {
            this.ModesManager.SetModeAvailable(mode, enable);
        }
        
        private void Battle1PreparationFunction()
        {
            var arena = new OfflineArena(new StoryBattleDataProvider());
            arena.InitiateBattle();
        }

        /// <summary>
        /// Despite its name, it runs as step 2 of Battle1Preparation, leaving only the modes
        /// enabled elsewhere available in the first battle.
        /// </summary>
        private void Battle2PreparationFunction()
        {
            this.SetModeAvailible(BattlePreparationMode.AttackSettings, false);
            this.SetModeAvailible(BattlePreparationMode.Healing, false);
            this.SetModeAvailible(BattlePreparationMode.Reanimation, false);
            this.DeactivateBattleWavePreparation();
        }

        private void DeactivateBattleWavePreparation()
        {
            this.ModesManager.DeactivateBattleWavePreparation();
        }
    }
}
