/*
 * Builds the ordered step lists for the story cutscenes and wraps each list in a
 * non-skippable-by-default TutorialPart with a name, priority and start condition. Each public
 * method yields a cutscene part and, for most scenes, a follow-up part whose start condition
 * refers to that cutscene part and whose single step switches the game to another location. A
 * typical cutscene first loads its scene and waits for the matching location, then calls
 * CutsceneManager.Initialize with the soldiers, then plays timed title, dialog and empty steps.
 * Dialog steps resolve speaker names only when they start, so they depend on that earlier
 * Initialize call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

namespace Tutorial
{
    /// <summary>
    /// Holds the screen, coroutine host and camera shared by every step it creates; each Get method
    /// builds fresh step and part objects on every call.
    /// </summary>
    public sealed class CutscenesPartsFactory
    {
        /// <summary>
        /// Several of these names serve twice: as the part name and as the location awaited by
        /// WaitLocation after the scene load, so renaming one changes both.
        /// </summary>
        private const string PART_NAME_CUTSCENE_OPENING = "CutsceneOpening";
        private const string PART_NAME_CUTSCENE_OPENING_SCENE_LOADING = "CutsceneOpening_SceneLoading";
        private const string PART_NAME_DR_EVIL_SHOW_UP_CUTSCENE = "DrEvilShowUp";
        private const string PART_NAME_DR_EVIL_SHOW_UP_CUTSCENE_SCENE_LOADING = "DrEvilShowUp_SceneLoading";
        private const string PART_NAME_CUTSCENE_COMMANDO_RETURN = "CutsceneCommandoReturn";
        private const string PART_NAME_CUTSCENE_COMMANDO_RETURN_SCENE_LOADING = "CutsceneCommandoReturn_SceneLoading";
        private const string PART_NAME_CUTSCENE_SPY_RESQUE = "CutsceneSpyResque";
        private const string PART_NAME_CUTSCENE_SPY_RESQUE_SCENE_LOADING = "CutsceneSpyResque_SceneLoading";
        private const string PART_NAME_CUTSCENE_FINAL = "CutsceneFinal";
        private const string PART_NAME_CUTSCENE_FINAL_SCENE_LOADING = "CutsceneFinal_SceneLoading";
        private const string PART_NAME_CUTSCENE_CHE_REVEAL = "CutsceneCheReveal";
        private const string PART_NAME_CUTSCENE_CHE_REVEAL_SCENE_LOADING = "CutsceneCheReveal_SceneLoading";
        private const string CUTSCENE_HYPNOSYS_PT_1 = "CutsceneHypnosysPt1";
        private const string CUTSCENE_HYPNOSYS_PT_2 = "CutsceneHypnosysPt2";
        private const string CUTSCENE_HYPNOSYS_PT_2_SCENE_LOADING = "CutsceneHypnosysPt2_SceneLoading";

        /// <summary>
        /// Screen on which both TitleMessage and CutsceneMessage steps are shown.
        /// </summary>
        private readonly TutorialScreen storyTitlesScreen;
        /// <summary>
        /// Passed to every wait object and used to start the fade coroutine, so it must stay alive
        /// while the parts run.
        /// </summary>
        private readonly MonoBehaviour contextBehaviour;
        /// <summary>
        /// Only GetCommandCenterLoading uses it, disabling it just before the switch to the
        /// military base.
        /// </summary>
        private Camera camera;

        public CutscenesPartsFactory(MonoBehaviour contextBehaviour, TutorialScreen storyTitlesScreen, Camera camera)
        {
            this.contextBehaviour = contextBehaviour;
            this.storyTitlesScreen = storyTitlesScreen;
            this.camera = camera;
        }

        /// <summary>
        /// Read on each access rather than cached, so steps that run later see the current
        /// singleton instance.
        /// </summary>
        private static CompositeCutscenePartsManager CutsceneManager
        {
            get { return CompositeCutscenePartsManager.Instance; }
        }

        private static SceneLoadingController SceneLoader
        {
            get { return SceneLoadingController.Instance; }
        }

        /// <summary>
        /// Looked up from GameContext on every access; the lambdas below read it when a step
        /// starts, not when the part is built.
        /// </summary>
        private Game Game { get { return GameContext.Game; } }

        /// <summary>
        /// Returns only the cutscene part, with no loading part after it; the opening sequence in
        /// GameOpeningPartsFactory supplies what follows. The steps total the location wait plus 48
        /// + 2.1 = 50.1 seconds.
        /// </summary>
        public IEnumerable<TutorialPart> GetOpeningCutsceneParts()
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            // The scene load fires when the step starts, and WaitLocation then
                            // holds the step until the location with the part's own name is
                            // reached.
                            Function = () => Game.LoadScene(Scene.CutsceneOpening), 
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_OPENING)
                        }, 
                    GetEmptyStep(48), 
                    new FunctionTutorialStep() { WaitUserAction = new WaitTime(contextBehaviour, 2.1f) }, 
                };
            // Priority 100 here is overwritten to 100 again by GameOpeningPartsFactory, so
            // changing it has no effect on that path.
            return new[] { CreateTutorialPart(PART_NAME_CUTSCENE_OPENING, 100, cutsceneSteps, new TrueCondition()) };
        }

        /// <summary>
        /// Same steps as GetOpeningCutsceneParts, plus a second part that returns the player to the
        /// command center.
        /// </summary>
        public IEnumerable<TutorialPart> GetReplayOpeningCutsceneParts()
        {
            var cutsceneSteps = new TutorialStep[]
                {
                   new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneOpening), 
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_OPENING)
                        }, 
                    GetEmptyStep(48), 
                    new FunctionTutorialStep() { WaitUserAction = new WaitTime(contextBehaviour, 2.1f) }, 
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };

            var cutscenePart = CreateTutorialPart(PART_NAME_CUTSCENE_OPENING, 100, cutsceneSteps, new TrueCondition());
            // Gets priority 95, below the cutscene's 100, and a start condition built from the
            // cutscene part, so the two parts are tied together rather than independent.
            var loadingActionPart = CreateTutorialPart(PART_NAME_CUTSCENE_OPENING_SCENE_LOADING, 95, loadingSteps, new TutorialPartCondition(cutscenePart, true));
            return new List<TutorialPart> { cutscenePart, loadingActionPart }; 
        }

        /// <summary>
        /// Unlike the other cutscenes, this one starts only on the "EndBattle" location, never
        /// calls CutsceneManager.Initialize, uses only title steps, fades the camera out and hands
        /// over to registration instead of the command center.
        /// </summary>
        public IEnumerable<TutorialPart> GetDrEvilShowUpCutsceneParts()
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            // The awaited location here is the literal "CutScene2", not one of the
                            // name constants above.
                            Function = () => Game.LoadScene(Scene.Cutscene2), 
                            WaitUserAction = new WaitLocation(contextBehaviour, "CutScene2")
                        },
                    GetEmptyStep(1.5f),
                    GetSimpleTitleStep("StoryScene2_1", 1.7f),
                    GetSimpleTitleStep("StoryScene2_2", 3.1f),
                    GetSimpleTitleStep("StoryScene2_3", 2.1f),
                    GetSimpleTitleStep("StoryScene2_4", 1.7f),
                    GetEmptyStep(23.9f),
                    GetSimpleTitleStep("StoryScene2_5", 1.7f),
                    GetEmptyStep(5.6f),                    
                    GetSimpleTitleStep("StoryScene2_6", 2.9f),                    
                    GetSimpleTitleStep("StoryScene2_7", 1.9f),
                    new FunctionTutorialStep()
                        {
                            Function = () =>
                                {
                                    // FadeOut waits 1.2 s and then runs a 0.8 s camera fade, so
                                    // the screen is fully faded about 2.0 s into this step's
                                    // 4-second wait. The final 0.5 s empty step follows that.
                                    contextBehaviour.StartCoroutine(FadeOut(1.2f)); 
                                }, 
                            Message = new TitleMessage(storyTitlesScreen, "StoryScene2_8"),
                            WaitUserAction = new WaitTime(contextBehaviour, 4)
                        },
                    GetEmptyStep(0.5f),
                };
            // Switches to the registration scene with an unauthorized location once the cutscene
            // part's condition allows it.
            var registrationLoadingActionStep = GetRegistrationLoading();
            var cutscenePart = CreateTutorialPart(PART_NAME_DR_EVIL_SHOW_UP_CUTSCENE, 100, cutsceneSteps, new LocationCondition("EndBattle"));
            // GameOpeningPartsFactory resets both parts returned here to priority 60, so the 100
            // and 95 apply only to other callers.
            var registrationLoadingActionPart = CreateTutorialPart(PART_NAME_DR_EVIL_SHOW_UP_CUTSCENE_SCENE_LOADING, 95, new[] { registrationLoadingActionStep }, new TutorialPartCondition(cutscenePart, true));        
            return new[] { cutscenePart, registrationLoadingActionPart };
        }

        /// <summary>
        /// The soldiers are handed to CutsceneManager in the second step. The dialog steps' speaker
        /// indexes 0 and 1 are looked up from that state, so the Initialize step must stay ahead of
        /// every GetDialogStep.
        /// </summary>
        public IEnumerable<TutorialPart> GetCommandoReturnCutsceneParts(IList<BattleSoldier> soldiers)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneCommandoReturn), 
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_COMMANDO_RETURN)
                        },
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers) },
                    GetEmptyStep(8.5f),
                    GetDialogStep("StoryScene6_1", 1.5f, 0),
                    GetDialogStep("StoryScene6_2", 2f, 1),
                    GetSimpleTitleStep("StoryScene6_3", 3),
                    GetEmptyStep(1f),
                    GetSimpleTitleStep("StoryScene6_4", 3f),                    
                    GetSimpleTitleStep("StoryScene6_5", 3),
                    GetSimpleTitleStep("StoryScene6_6", 2.5f),                    
                    GetSimpleTitleStep("StoryScene6_7", 3.5f),                    
                    GetSimpleTitleStep("StoryScene6_8", 3f),
                    GetEmptyStep(54.5f),
                    GetSimpleTitleStep("StoryScene6_3", 1),
                    GetSimpleTitleStep("StoryScene6_9", 3f),
                    GetEmptyStep(4f),
                    GetSimpleTitleStep("StoryScene6_10", 3f),
                    GetEmptyStep(2f),
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };

            var cutscenePart = CreateTutorialPart(PART_NAME_CUTSCENE_COMMANDO_RETURN, 100, cutsceneSteps, new TrueCondition());
            var loadingActionPart = CreateTutorialPart(PART_NAME_CUTSCENE_COMMANDO_RETURN_SCENE_LOADING, 95, loadingSteps, new TutorialPartCondition(cutscenePart, true));
            return new List<TutorialPart> { cutscenePart, loadingActionPart };
        }
        
        /// <summary>
        /// A short sequence: after the load and Initialize steps there are 6 s of silence, one
        /// dialog line from speaker 0 for 4 s, 20 s empty, a 4-second title and 1 s empty.
        /// </summary>
        public IEnumerable<TutorialPart> GetSpyResqueCutsceneParts(IList<BattleSoldier> soldiers)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneSpyResque), 
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_SPY_RESQUE)
                        }, 
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers) }, 
                    GetEmptyStep(6), 
                    GetDialogStep("StoryScene4_1", 4, 0),
                    GetEmptyStep(20), 
                    GetSimpleTitleStep("StoryScene4_2", 4), 
                    GetEmptyStep(1), 
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };
            
            var cutscenePart = CreateTutorialPart(PART_NAME_CUTSCENE_SPY_RESQUE, 100, cutsceneSteps, new TrueCondition());
            var loadingActionPart = CreateTutorialPart(PART_NAME_CUTSCENE_SPY_RESQUE_SCENE_LOADING, 95, loadingSteps, new TutorialPartCondition(cutscenePart, true));
            return new[] { cutscenePart, loadingActionPart };
        }

        /// <summary>
        /// Chains two cutscenes. Part 1 gets priority 100 and no loading part. Part 2 and its
        /// command-center loading part both get 90.
        /// </summary>
        public IEnumerable<TutorialPart> GetHypnosysCutscenesParts(IList<BattleSoldier> soldiers)
        {
            var parts = new List<TutorialPart>();
            var part = GetHypnosysPt1CutScenePart(soldiers, 100);
            parts.Add(part);
            // The enumerable is copied into a list so its parts can be appended after part 1,
            // keeping part 1 first in the result.
            var nextParts = new List<TutorialPart>(GetHypnosysPt2CutSceneParts(soldiers, 90));
            parts.AddRange(nextParts);
            return parts;
        }

        /// <summary>
        /// Dialog steps here use speaker 0 for most lines and speaker 1 for the last two, both
        /// resolved from the soldiers passed to Initialize.
        /// </summary>
        public IEnumerable<TutorialPart> GetFinalCutsceneParts(IList<BattleSoldier> soldiers)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneFinal),
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_FINAL)
                        },
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers) }, 
                    GetEmptyStep(2), 
                    GetDialogStep("StoryScene3_1", 2, 0), 
                    GetSimpleTitleStep("StoryScene3_2", 3), 
                    GetDialogStep("StoryScene3_6", 2, 0), 
                    GetSimpleTitleStep("StoryScene3_4", 4), 
                    GetDialogStep("StoryScene3_5", 4, 0),  
                    GetSimpleTitleStep("StoryScene3_8", 4), 
                    GetEmptyStep(2),
                    GetDialogStep("StoryScene3_9", 1, 0),
                    GetEmptyStep(21),
                    GetDialogStep("StoryScene3_10", 4, 0),
                    GetDialogStep("StoryScene3_11", 1f, 1),
                    GetDialogStep("StoryScene3_12", 3f, 1),
                    GetEmptyStep(9),
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };

            var cutscenePart = CreateTutorialPart(PART_NAME_CUTSCENE_FINAL, 100, cutsceneSteps, new TrueCondition());
            var loadingActionPart = CreateTutorialPart(PART_NAME_CUTSCENE_FINAL_SCENE_LOADING, 95, loadingSteps, new TutorialPartCondition(cutscenePart, true));
            return new[] { cutscenePart, loadingActionPart };
        }

        /// <summary>
        /// The only cutscene that passes an explicit class list to Initialize: CheGuevara alongside
        /// the soldiers. After that step it plays 23 s with no text.
        /// </summary>
        public IEnumerable<TutorialPart> GetCheRevealCutsceneParts(IList<BattleSoldier> soldiers)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneCheReveal),
                            WaitUserAction = new WaitLocation(contextBehaviour, PART_NAME_CUTSCENE_CHE_REVEAL)
                        },
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers, new List<SoldierClass> { SoldierClass.CheGuevara }) }, 
                    GetEmptyStep(23), 
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };

            var cutscenePart = CreateTutorialPart(PART_NAME_CUTSCENE_CHE_REVEAL, 100, cutsceneSteps, new TrueCondition());
            var loadingActionPart = CreateTutorialPart(PART_NAME_CUTSCENE_CHE_REVEAL_SCENE_LOADING, 95, loadingSteps, new TutorialPartCondition(cutscenePart, true));
            return new[] { cutscenePart, loadingActionPart };
        }
        
        /// <summary>
        /// Wraps steps into a part with the given name, priority and start condition; the false
        /// argument is passed to every part this factory creates. CanSkip is not set here, unlike
        /// the GameOpeningPartsFactory version.
        /// </summary>
        private TutorialPart CreateTutorialPart(string name, int priority, IEnumerable<TutorialStep> steps, TutorialCondition startCondition)
        {
            var part = new TutorialPart(steps, false) { Name = name, Priority = priority, StartCondition = startCondition };
            return part;
        }

        /// <summary>
        /// Plays 17.5 s of scene after the load and Initialize steps. It has no loading part of its
        /// own, because part 2 follows it.
        /// </summary>
        private TutorialPart GetHypnosysPt1CutScenePart(IList<BattleSoldier> soldiers, int priority)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneHypnosysPt1), 
                            WaitUserAction = new WaitLocation(contextBehaviour, CUTSCENE_HYPNOSYS_PT_1)
                        }, 
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers) }, 
                    GetEmptyStep(17.5f), 
                };
            return CreateTutorialPart(CUTSCENE_HYPNOSYS_PT_1, priority, cutsceneSteps, new TrueCondition());
        }

        /// <summary>
        /// Both returned parts share the passed priority, 90 when called from
        /// GetHypnosysCutscenesParts, so the loading part is not ranked below its cutscene as in
        /// the other methods.
        /// </summary>
        private IEnumerable<TutorialPart> GetHypnosysPt2CutSceneParts(IList<BattleSoldier> soldiers, int priority)
        {
            var cutsceneSteps = new TutorialStep[]
                {
                    new FunctionTutorialStep()
                        {
                            Function = () => Game.LoadScene(Scene.CutsceneHypnosysPt2),
                            WaitUserAction = new WaitLocation(contextBehaviour, CUTSCENE_HYPNOSYS_PT_2)
                        }, 
                    new FunctionTutorialStep() { Function = () => CutsceneManager.Initialize(soldiers) },
                    GetDialogStep("StoryScene5_1", 3.5f, 0), 
                    GetDialogStep("StoryScene5_2", 3, 0),
                    GetDialogStep("StoryScene5_3", 2.0f, 0), 
                    GetSimpleTitleStep("StoryScene5_4", 1.5f), 
                    GetDialogStep("StoryScene5_5", 3.5f, 0), 
                    GetDialogStep("StoryScene5_6", 3.5f, 0), 
                    GetDialogStep("StoryScene5_7", 2f, 1),
                    GetDialogStep("StoryScene5_8", 1.5f, 0), 
                    GetEmptyStep(2.5f), 
                    GetDialogStep("StoryScene5_9", 2f, 1), 
                    GetDialogStep("StoryScene5_10", 2f, 1), 
                    GetDialogStep("StoryScene5_11", 2f, 1), 
                    GetSimpleTitleStep("StoryScene5_4", 2f), 
                    GetDialogStep("StoryScene5_12", 2f, 1), 
                    GetEmptyStep(1f), 
                    GetDialogStep("StoryScene5_13", 3f, 1),
                    GetSimpleTitleStep("StoryScene5_4", 2f),
                    GetEmptyStep(3),
                    GetDialogStep("StoryScene5_14", 3.5f, 0), 
                    GetDialogStep("StoryScene5_15", 3f, 1),
                    GetSimpleTitleStep("StoryScene5_16", 1.5f), 
                    GetEmptyStep(4f), 
                    GetDialogStep("StoryScene5_17", 5, 1), 
                    GetSimpleTitleStep("StoryScene5_18", 3), 
                    GetEmptyStep(0.5f), 
                };
            var loadingSteps = new[] { GetCommandCenterLoading() };

            var cutscenePart = CreateTutorialPart(CUTSCENE_HYPNOSYS_PT_2, priority, cutsceneSteps, new TrueCondition());
            // The start condition refers to the part-2 cutscene part only, not to part 1.
            var loadingActionPart = CreateTutorialPart(CUTSCENE_HYPNOSYS_PT_2_SCENE_LOADING, priority, loadingSteps, new TutorialPartCondition(cutscenePart, true));            
            return new[] { cutscenePart, loadingActionPart };
        }

        /// <summary>
        /// The returned step has no wait object, so it completes according to the base TutorialStep
        /// behavior once its function has run.
        /// </summary>
        private TutorialStep GetCommandCenterLoading()
        {
            Action function = () =>
                {
                    // The camera passed to the constructor is disabled before the location change
                    // is requested.
                    camera.enabled = false;
                    // The second constructor argument is passed as null.
                    var location = new MilitaryBaseLocation(Game, null);
                    Game.ChangeLocation(location, Scene.MilitaryBase, true);
                };
            return new FunctionTutorialStep(function);
        }

        /// <summary>
        /// Passes false as the third ChangeLocation argument, where the command-center loading
        /// passes true.
        /// </summary>
        private TutorialStep GetRegistrationLoading()
        {
            return new FunctionTutorialStep()
                {
                    Function = () =>
                        {                            
                            Game.ChangeLocation(new UnauthorizedLocation(Game), Scene.Registration, false);
                        }
                };
        }

        /// <summary>
        /// Shows a localized title by key for a fixed time. The message is created when the step is
        /// built, unlike in GetDialogStep.
        /// </summary>
        private TutorialStep GetSimpleTitleStep(string key, float time)
        {
            return new TutorialStep() { Message = new TitleMessage(storyTitlesScreen, key), WaitUserAction = new WaitTime(contextBehaviour, time) };
        }

        /// <summary>
        /// The message is created inside Function, which runs from Start, so GetSpeakerName is
        /// called only after the earlier Initialize step has run. The lambda captures dialogStep
        /// itself so it can set that step's Message.
        /// </summary>
        private TutorialStep GetDialogStep(string key, float time, int speakerIndex)
        {
            var dialogStep = new FunctionTutorialStep { WaitUserAction = new WaitTime(contextBehaviour, time) };
            dialogStep.Function = () => dialogStep.Message = new CutsceneMessage(storyTitlesScreen, key, CutsceneManager.GetSpeakerName(speakerIndex));
            return dialogStep;
        }

        /// <summary>
        /// Holds the sequence for the given seconds with no message; the cutscene timings are
        /// mostly made up of these gaps.
        /// </summary>
        private TutorialStep GetEmptyStep(float time)
        {
            return new TutorialStep() { WaitUserAction = new WaitTime(contextBehaviour, time) };
        }
        
        /// <summary>
        /// Camera.main is read before the delay, and the null check after the delay covers a camera
        /// destroyed meanwhile; Unity's overloaded null comparison treats a destroyed object as
        /// null.
        /// </summary>
        private IEnumerator FadeOut(float delay)
        {            
            Camera mainCamera = Camera.main;
            yield return new WaitForSeconds(delay);
            if (mainCamera != null)
            {                
                // A GUILayer is added when missing, before the iTween fade is added.
                var gui = mainCamera.GetComponent<GUILayer>();
                if (gui == null)
                {
                    mainCamera.gameObject.AddComponent<GUILayer>();
                }
                var fade = iTween.CameraFadeAdd();
                // The fade object is put on the "Default" layer and then faded to full opacity (1)
                // over 0.8 seconds.
                fade.layer = LayerMask.NameToLayer("Default");
                iTween.CameraFadeTo(1f, 0.8f);
            }           
        }
    }

    /// <summary>
    /// A TutorialStep that runs an optional action when it starts. Most scene loads, Initialize
    /// calls and location changes in these factories are triggered through it.
    /// </summary>
    public sealed class FunctionTutorialStep : TutorialStep
    {
        public Action Function { get; set; }

        public FunctionTutorialStep(Action function)
        {
            Function = function;
        }

        public FunctionTutorialStep()
        {
        }

        /// <summary>
        /// Function runs before base.Start, so anything it sets, such as the message assigned in
        /// GetDialogStep, is already in place when the base start logic runs. A null Function is
        /// skipped, leaving a plain step.
        /// </summary>
        public override void Start()
        {
            if (Function != null)
            {
                Function();
            }

            base.Start();
        }
    }
}
