using UnityEngine;

/// <summary>
/// Opens and closes the inbox: on opening the messages are loaded from the server and shown.
/// </summary>
public sealed class InboxPresenter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("The list of the messages.")]
    private InboxView view;

    /// <summary>
    /// Shows the inbox and loads its messages.
    /// </summary>
    public void Show()
    {
        this.view.gameObject.SetActive(true);
        this.view.FullRefresh();
    }

    /// <summary>
    /// Hides the inbox.
    /// </summary>
    public void Hide()
    {
        this.view.Clear();
        this.view.gameObject.SetActive(false);
    }
}
