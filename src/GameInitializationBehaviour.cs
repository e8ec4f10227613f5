/*
 * Runs the boot splash. It shows the logo for SHOW_TIME seconds, fades the logo out, fades the
 * splash widget in, starts game component initialization, and loads the start scene once the
 * initializer reports it is done. Each stage is chained through NGUI tween onFinished callbacks. A
 * separate coroutine animates trailing dots on the loading label for as long as this object lives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class GameInitializationBehaviour : MonoBehaviour
{   
    private const float DOTS_INTERVAL = 0.5f;
    private const float FADE_INTERVAL = 0.5f;
    private const float SHOW_TIME = 1.2f;

#pragma warning disable 0649
    [SerializeField]
    private GameComponentsInitializer gameInitializer;
    
    [SerializeField]
    private UILabel loadingLabel;
    
    [SerializeField]
    private UIWidget splashWidget;
    
    [SerializeField]
    private UIWidget logoWidget;
#pragma warning restore

#region MonoBehaviour callbacks

    private void Start()
    {
        // Bug reporting is set up only outside the editor, with warning and error levels passed
        // in.
        if (!Application.isEditor) {
            BugReporter.Initialize(LogLevel.WARNING, LogLevel.ERROR);
        }
        StartCoroutine(this.StartSplashSequence());
    }
#endregion

    private static void LoadStartScene()
    {
        // The debug preview flag selects the debug start scene instead of the normal one; the
        // scene is loaded by the enum member's name.
        var sceneName = DebugConfiguration.Instance.IsEnableBattleScenesDebugPreview ?
            Scene.DebugStart.ToString() : Scene.Start.ToString();
        SceneManager.LoadScene(sceneName);
    }

    private IEnumerator StartSplashSequence()
    {
        this.splashWidget.alpha = 0;
        this.logoWidget.alpha = 1;

        yield return new WaitForSeconds(SHOW_TIME);
        NGUITools.SetActiveChildren(this.gameObject, true);
        // EventDelegate.Set replaces any earlier onFinished delegates on the tween rather than
        // adding another.
        TweenAlpha logoFadeOutTween = TweenAlpha.Begin(this.logoWidget.gameObject, FADE_INTERVAL, 0f);
        EventDelegate.Set(logoFadeOutTween.onFinished, this.OnLogoFadeOutFinished);

        NGUITools.SetActiveChildren(this.gameObject, true);
        StartCoroutine(this.LoadingDotsCoroutine());
    }

    private void OnLogoFadeOutFinished()
    {
        var splashFadeInTween = TweenAlpha.Begin(this.splashWidget.gameObject, FADE_INTERVAL, 1f);
        EventDelegate.Set(splashFadeInTween.onFinished, this.OnSplashFadeInFinished);
    }

    private void OnSplashFadeInFinished()
    {
        // Initialization starts only once the splash is fully visible, so its work happens behind
        // the splash.
        this.gameInitializer.StartInitialization();
        StartCoroutine(this.LoadStartSceneCoroutine());
    }

    private IEnumerator LoadStartSceneCoroutine()
    {
        // Two end-of-frame waits let frames render before the initialized flag is polled once per
        // frame.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (!this.gameInitializer.IsInitialized) {
            yield return null;
        }

        LoadStartScene();
    }

    private IEnumerator LoadingDotsCoroutine()
    {
        while (true) {
            // Cycles the suffix by adding one dot every DOTS_INTERVAL until the text ends in
            // three, then removing every "...". For example: "Loading", "Loading.", "Loading..",
            // "Loading...", then "Loading" again.
            if (!this.loadingLabel.text.EndsWith("...")) {
                this.loadingLabel.text += ".";
            } else {
                this.loadingLabel.text = this.loadingLabel.text.Replace("...", string.Empty);
            }

            yield return new WaitForSeconds(DOTS_INTERVAL);
        }
    }
}
