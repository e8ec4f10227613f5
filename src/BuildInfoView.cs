/*
 * Draws debug overlays on a persistent singleton using immediate-mode GUI: a build and server
 * line, a draggable battle-debug window, token and relogin buttons, a push-unregister button and
 * cutscene triggers. Awake reads the debug and app configuration once, scales the battle window
 * rect to the screen and builds the info string in advance. OnGUI then checks the
 * DebugConfiguration flags every frame to decide which panels to draw.
 */
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class BuildInfoView : PersistentGenericSingleton<BuildInfoView>
{
    /// <summary>
    /// Reference resolution the battle window rect was laid out for; SetupUiScale divides the real
    /// screen size by these values.
    /// </summary>
    private const int PATTERN_SCREEN_HEIGHT = 768;
    private const int PATTERN_SCREEN_WIDTH = 1024;

    /// <summary>
    /// Position and size of the battle window in reference pixels. Awake scales it once, and
    /// afterwards GUI.Window overwrites it as the user drags.
    /// </summary>
    [SerializeField]
    private Rect battleConfigWindowStartRect = new Rect(200, 10, 100, 40);

    [SerializeField]
    private bool allowDrag = true;

    [SerializeField]
    private GameObject fpsCounter;

    /// <summary>
    /// Built lazily inside OnGUI because GUI.skin can only be read during OnGUI.
    /// </summary>
    private GUIStyle style;

    private string serverName;
    private string buildVersion;

    private DebugConfiguration debugConfigInstance;
    private float uiWidthMultiplier = 1.0f;
    private float uiHeightMultiplier = 1.0f;
    private string buildInfo;
    private bool smoothTimescale;
    private bool demoMode = false;

    protected override void Awake()
    {
        base.Awake();
        debugConfigInstance = DebugConfiguration.Instance;

        // The FPS counter object is switched off only once, here; the overlay panels are checked
        // again every frame in OnGUI.
        if (!debugConfigInstance.ShowDebugInfo)
        {
            fpsCounter.SetActive(false);
        }

        SetupUiScale();

        serverName = Dranera.Unity.Common.Core.ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections.ActiveConnectionName;
        buildVersion = GetBuildVersion();
        // The server URL is left off here and appended in ShowBuildVersion at draw time, so it
        // follows changes to GameContext.Game.ServerUrl.
        buildInfo = string.Format("Server: {0}. Version: {1}. Base Url: ", serverName, buildVersion);
    }

    private void OnGUI()
    {
        if (style == null)
        {
            SetupStyle();
        }

        // In demo mode only the version line and the authorization buttons are drawn, and the
        // return skips all the flag-driven panels below.
        if (demoMode)
        {
            ShowBuildVersion();
            ShowAuthorizationDebug();
            return;
        }
        if (DebugConfiguration.Instance.ShowDebugInfo)
        {
            ShowBattleDebug();
            ShowAuthorizationDebug();
        }

        if (DebugConfiguration.Instance.ShowBuildVersion)
        {
            ShowBuildVersion();
        }

        if (DebugConfiguration.Instance.ShowPushNotificationsInfo)
        {
            // Strip 150 pixels wide near the top-right corner, 36 pixels below the top edge. Every
            // BeginArea must be paired with EndArea in the same frame, or the GUILayout state is
            // left unbalanced.
            GUILayout.BeginArea(new Rect(Screen.width - 200, 36, 150, 24));

            if (GUILayout.Button("Unreg Push Notif-s"))
            {
                PersistentGenericSingleton<PushNotificationsRegistrator>.Instance.UnregisterForRemoteNotifications();
            }

            GUILayout.EndArea();
        }

        if (DebugConfiguration.Instance.ShowCutScenesButtons)
        {
            ShowCutSceneControlButtons();
        }
    }

    /// <summary>
    /// Scales position and size separately on each axis. Example: on a 2048x1536 screen both
    /// multipliers are 2, so the default rect (200, 10, 100, 40) becomes (400, 20, 200, 80). The
    /// rect is multiplied in place, so a second call would scale it again.
    /// </summary>
    private void SetupUiScale()
    {
        uiWidthMultiplier = Screen.width / (float)PATTERN_SCREEN_WIDTH;
        uiHeightMultiplier = Screen.height / (float)PATTERN_SCREEN_HEIGHT;
        battleConfigWindowStartRect.width = battleConfigWindowStartRect.width * uiWidthMultiplier;
        battleConfigWindowStartRect.x = battleConfigWindowStartRect.x * uiWidthMultiplier;
        battleConfigWindowStartRect.height = battleConfigWindowStartRect.height * uiHeightMultiplier;
        battleConfigWindowStartRect.y = battleConfigWindowStartRect.y * uiHeightMultiplier;
    }

    private void SetupStyle()
    {
        // Copies the default label style so that changing the colour and alignment leaves the
        // shared skin untouched.
        style = new GUIStyle(GUI.skin.label);

        style.normal.textColor = Color.white;
        style.alignment = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Joins the provider's build version with the configured version. For example, build 1.4 and
    /// config version 12 give "1.4[12]".
    /// </summary>
    private string GetBuildVersion()
    {
        return string.Format("{0}[{1}]",
            BuildVersionProvider.GetBuildVersion(),
            Dranera.Unity.Common.Core.ConfigurationManager<AppConfiguration>.Configuration.Version);
    }

    private void ShowBuildVersion()
    {
        // Placed 18 pixels above the bottom edge and spanning the full screen width.
        GUI.Label(new Rect(20, Screen.height - 18, Screen.width, 100), buildInfo + GameContext.Game.ServerUrl);
    }

    private void ShowBattleDebug()
    {
        // When dragging is allowed, the toggle sits inside a movable window; otherwise it is drawn
        // directly at the scaled rect.
        if (allowDrag)
        {
            // Window id 10 must not clash with any other GUI.Window id. Assigning the returned
            // rect back is what keeps the dragged position from one frame to the next.
            battleConfigWindowStartRect = GUI.Window(10, battleConfigWindowStartRect, BattleConfigurationWindow, "Battle");
        }
        else
        {
            debugConfigInstance.BattleDebugMode = GUI.Toggle(battleConfigWindowStartRect, debugConfigInstance.BattleDebugMode, "Debug mode");
        }
    }

    private void ShowAuthorizationDebug()
    {
        // Both buttons sit on the bottom 18-pixel strip. "Delete token" touches the right edge,
        // and "Relogin" ends 220 pixels from it, leaving a 20-pixel gap between them.
        GUILayout.BeginArea(new Rect(Screen.width - 200, Screen.height - 18, 200, 18));
        if (GUILayout.Button("Delete token"))
        {
            AuthorizationContext.ResetToken();
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(Screen.width - 420, Screen.height - 18, 200, 18));
        if (GUILayout.Button("Relogin"))
        {
            GameContext.Game.RefreshState();
        }
        GUILayout.EndArea();
    }

    private void ShowCutSceneControlButtons()
    {
        // A 180x300 column at the top-left holds five cutscene buttons separated by 5-pixel
        // spaces.
        GUILayout.BeginArea(new Rect(0, 25, 180, 300));

        if (GUILayout.Button("  Cutscene Final  "))
        {
            // Every button follows the same pattern. Inside a battle it passes a new list copied
            // from the player squad's soldiers, so the story manager gets its own list; anywhere
            // else it passes null.
            var currentBattleLocation = GameContext.Game.CurrentLocation as BattleLocation;

            if (currentBattleLocation != null)
            {
                var squad = new List<BattleSoldier>(currentBattleLocation.Battle.PlayerSquad.Soldiers);
                Tutorial.StoryManager.Instance.ShowFinalCutScene(squad);
            }
            else
            {
                Tutorial.StoryManager.Instance.ShowFinalCutScene(null);
            }
        }

        GUILayout.Space(5);

        if (GUILayout.Button("  Cutscene Spy Rescue  "))
        {
            var currentBattleLocation = GameContext.Game.CurrentLocation as BattleLocation;

            if (currentBattleLocation != null)
            {
                var squad = new List<BattleSoldier>(currentBattleLocation.Battle.PlayerSquad.Soldiers);
                Tutorial.StoryManager.Instance.ShowSpyRescueCutscene(squad);
            }
            else
            {
                Tutorial.StoryManager.Instance.ShowSpyRescueCutscene(null);
            }
        }

        GUILayout.Space(5);

        if (GUILayout.Button("  Cutscene Hypnosis  "))
        {
            var currentBattleLocation = GameContext.Game.CurrentLocation as BattleLocation;

            if (currentBattleLocation != null)
            {
                var squad = new List<BattleSoldier>(currentBattleLocation.Battle.PlayerSquad.Soldiers);
                Tutorial.StoryManager.Instance.ShowHypnosysCutScene(squad);
            }
            else
            {
                Tutorial.StoryManager.Instance.ShowHypnosysCutScene(null);
            }
        }

        GUILayout.Space(5);

        if (GUILayout.Button("  Cutscene Commando Return "))
        {
            var currentBattleLocation = GameContext.Game.CurrentLocation as BattleLocation;

            if (currentBattleLocation != null)
            {
                var squad = new List<BattleSoldier>(currentBattleLocation.Battle.PlayerSquad.Soldiers);
                Tutorial.StoryManager.Instance.ShowCommandoReturnCutscene(squad);
            }
            else
            {
                Tutorial.StoryManager.Instance.ShowCommandoReturnCutscene(null);
            }
        }

        GUILayout.Space(5);

        if (GUILayout.Button("  Cutscene Che Reveal  "))
        {
            var currentBattleLocation = GameContext.Game.CurrentLocation as BattleLocation;

            if (currentBattleLocation != null)
            {
                var squad = new List<BattleSoldier>(currentBattleLocation.Battle.PlayerSquad.Soldiers);
                Tutorial.StoryManager.Instance.ShowCheRevealCutscene(squad);
            }
            else
            {
                Tutorial.StoryManager.Instance.ShowCheRevealCutscene(null);
            }
        }

        GUILayout.EndArea();
    }

    private void ShowTimeScaleButtons()
    {
        GUILayout.BeginArea(new Rect(0, Screen.height / 2f - 100, 120, 220));

        GUILayout.Label("Time Scale: " + Time.timeScale.ToString("F2"));

        if (GUILayout.Button(" SMOOTH "))
        {
            smoothTimescale = !smoothTimescale;
        }

        if (smoothTimescale == false)
        {
            if (GUILayout.Button("  0.1x  "))
            {
                Time.timeScale = 0.1f;
            }

            if (GUILayout.Button("  0.5x  "))
            {
                Time.timeScale = .5f;
            }

            if (GUILayout.Button("  1x  "))
            {
                Time.timeScale = 1;
            }

            if (GUILayout.Button("  2x  "))
            {
                Time.timeScale = 2;
            }

            if (GUILayout.Button("  3x  "))
            {
                Time.timeScale = 3;
            }

            if (GUILayout.Button("  5x  "))
            {
                Time.timeScale = 5;
            }

            if (GUILayout.Button("  10x  "))
            {
                Time.timeScale = 10;
            }
        }
        else
        {
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();

            GUILayout.Space(30);
            Time.timeScale = GUILayout.VerticalSlider(Time.timeScale, 0, 5, GUILayout.Height(150), GUILayout.Width(100));

            GUILayout.EndHorizontal();

        }

        GUILayout.EndArea();
    }

    private void BattleConfigurationWindow(int windowId)
    {
        // Coordinates here are relative to the window. The toggle starts 10 pixels in and 20
        // pixels down, and covers the window width and 30 percent of its height.
        var rect = new Rect(10, 20, battleConfigWindowStartRect.width, battleConfigWindowStartRect.height * 0.3f);
        debugConfigInstance.BattleDebugMode = GUI.Toggle(rect, debugConfigInstance.BattleDebugMode, "Debug mode");

        // A drag rect larger than the window is clipped to it, so the whole window surface acts as
        // the drag handle.
        GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
    }

}
