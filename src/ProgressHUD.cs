using System.Collections;
using UnityEngine;

/// <summary>
/// Blocks the input while the game waits for the server, and shows a spinner if the wait lasts
/// longer than a short delay, so quick answers do not flash it.
/// </summary>
public sealed class ProgressHUD : PersistentGenericSingleton<ProgressHUD>
{
    [SerializeField]
    [Tooltip("Full-screen collider that swallows the taps while the HUD is shown.")]
    private GameObject inputBlocker;

    [SerializeField]
    [Tooltip("The spinner shown after the delay.")]
    private GameObject view;

    [SerializeField]
    [Tooltip("Seconds between Show and the appearing of the spinner.")]
    private float defaultViewAppearingDelay = 0.5f;

    private Coroutine viewAppearing;

    /// <summary>
    /// Gets the seconds between <see cref="Show()"/> and the appearing of the spinner.
    /// </summary>
    public float DefaultViewAppearingDelay
    {
        get { return this.defaultViewAppearingDelay; }
    }

    /// <summary>
    /// Gets a value indicating whether the HUD blocks the input now.
    /// </summary>
    public bool IsInputBlocked { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        this.SetViewsActive(false, false);
    }

    /// <summary>
    /// Blocks the input and shows the spinner after the default delay.
    /// </summary>
    public void Show()
    {
        this.Show(this.defaultViewAppearingDelay);
    }

    /// <summary>
    /// Blocks the input and shows the spinner after the given delay. Showing again while shown
    /// restarts the delay.
    /// </summary>
    /// <param name="viewAppearingDelay">Seconds before the spinner appears.</param>
    public void Show(float viewAppearingDelay)
    {
        this.IsInputBlocked = true;
        this.StopViewAppearing();
        this.SetViewsActive(true, this.view != null && this.view.activeSelf);
        this.viewAppearing = StartCoroutine(this.ShowViewDelayed(viewAppearingDelay));
    }

    /// <summary>
    /// Unblocks the input and hides the spinner.
    /// </summary>
    public void Hide()
    {
        this.IsInputBlocked = false;
        this.StopViewAppearing();
        this.SetViewsActive(false, false);
    }

    private IEnumerator ShowViewDelayed(float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        this.viewAppearing = null;
        this.SetViewsActive(true, true);
    }

    private void StopViewAppearing()
    {
        if (this.viewAppearing != null)
        {
            StopCoroutine(this.viewAppearing);
            this.viewAppearing = null;
        }
    }

    private void SetViewsActive(bool isBlockerActive, bool isViewActive)
    {
        if (this.inputBlocker != null)
        {
            this.inputBlocker.SetActive(isBlockerActive);
        }

        if (this.view != null)
        {
            this.view.SetActive(isViewActive);
        }
    }
}
