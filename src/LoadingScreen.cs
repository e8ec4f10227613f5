/*
 * A persistent-singleton loading overlay that activates and deactivates its child objects rather
 * than its own GameObject. While it is shown, a coroutine on this object animates trailing dots on
 * the loading label, and a random tip is put in the tip label. Hiding stops that coroutine. The
 * visible flag starts true, so the Hide call in Awake passes its guard and deactivates the
 * children.
 */
using UnityEngine;

public sealed class LoadingScreen : PersistentGenericSingleton<LoadingScreen>
{
    private const float DOTS_INTERVAL = 0.5f;

    [Tooltip("Reference to the label, that will show that loading is in progress."), SerializeField]
    private UILabel loadingLabel;

    [Tooltip("Reference to the label, that will show tip while loading."), SerializeField]
    private UILabel tipLabel;

    private Coroutine loadingDotsCoroutine;
    /// <summary>
    /// Starts true so that Hide in Awake really deactivates the children; a false start would leave
    /// the overlay showing.
    /// </summary>
    private bool visible = true;

    protected override void Awake()
    {
        base.Awake();
        Hide();
    }

    public void Show()
    {
        // The guard stops a second dots coroutine from starting while one is already running.
        if (!visible)
        {
            visible = true;
            SetActive(true);
        }
    }

    public void Hide()
    {
        if (visible)
        {
            visible = false;
            SetActive(false);
        }
    }

    private void SetActive(bool isActive)
    {
        // Only the children are toggled. This object stays active, so it can keep hosting the
        // coroutine.
        NGUITools.SetActiveChildren(gameObject, isActive);
        Logger.Log(string.Format("Loading screen setting active: {0}", isActive), LogCategory.UI, LogPriority.MEDIUM);
        if (isActive)
        {
            loadingDotsCoroutine = StartCoroutine(LoadingDotsCoroutine());
            tipLabel.text = LocUtils.Tips.GetRandomGameTip();
        }
        else if (loadingDotsCoroutine != null)
        {
            StopCoroutine(loadingDotsCoroutine);
            loadingDotsCoroutine = null;
        }
    }

    private System.Collections.IEnumerator LoadingDotsCoroutine()
    {
        loadingLabel.text = Loc.GetTranslation("LoadingScreen", "LOADING");
        while (true)
        {
            // The label cycles through T., T.., T... and back to T, one state each 0.5 s, where T
            // is the translated text. Replace removes every "..." in the text, not just the
            // trailing one.
            if (!loadingLabel.text.EndsWith("..."))
            {
                loadingLabel.text += '.';
            }
            else
            {
                loadingLabel.text = loadingLabel.text.Replace("...", string.Empty);
            }

            yield return new WaitForSeconds(DOTS_INTERVAL);
        }
    }
}
