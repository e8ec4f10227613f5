using System.Collections;
using UnityEngine;

/// <summary>
/// Represents the pop-up window with offer to resume the game paused because of losing the internet connection.
/// </summary>
public sealed class PopupResumeGame : Popup
{
    [SerializeField]
    private global::UIEventButton acceptButton;

    private float currentTimeScale;

    protected override void Awake()
    {
        base.Awake();
        acceptButton.Click += AcceptButton_Click;
    }

    public override void Show()
    {
        // Saves the time scale so Hide can restore it instead of assuming 1.
        currentTimeScale = Time.timeScale;
        StartCoroutine(ShowPopupCoroutine());
    }

    public override void Hide()
    {
        // Without the guard, Hide before the delayed show could restore an outdated time scale.
        if (IsActive)
        {
            // Stops a pending delayed show, so a hide in the same frame does not reopen the pop-up
            // and freeze time.
            StopAllCoroutines();
            Time.timeScale = currentTimeScale;
            base.Hide();
        }
    }

    /// <summary>
    /// Shows pop-up in next frame to make sure that all controls are fully enabled.
    /// </summary>
    private IEnumerator ShowPopupCoroutine()
    {
        yield return null;
        base.Show();
        // Time is frozen only once the pop-up is actually visible.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Called after user presses connection button.
    /// </summary>
    private void AcceptButton_Click()
    {
        Hide();
    }
}
