/*
 * Confirmation popup whose yes button quits the application; hiding is deferred by one frame
 * through a coroutine before the base Popup hide runs.
 */
using System.Collections;
using UnityEngine;

public sealed class PopupApplicationQuit : Popup
{
    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private UIEventButton yesButton;

    private void Start()
    {
        yesButton.Click += YesButton_Click;
    }

    public void Setup(string title, string text)
    {
        SetCaption(title);
        textLabel.text = text;
    }

    public override void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    /// <summary>
    /// The coroutine runs on this MonoBehaviour, so the base hide happens on the next frame rather
    /// than during the current call.
    /// </summary>
    IEnumerator HideCoroutine()
    {
        yield return null;
        base.Hide();
    }

    private void YesButton_Click()
    {
        Application.Quit();
    }
}
