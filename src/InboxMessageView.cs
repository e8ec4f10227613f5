using UnityEngine;

/// <summary>
/// Base of the rows of the inbox, one row a message: it keeps the message, the row's place in the
/// list (even and odd rows look different) and applies the message's action.
/// </summary>
public abstract class InboxMessageView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Background of the row.")]
    private UISprite background;

    [SerializeField]
    [Tooltip("Color of the background of even rows.")]
    private Color evenRowColor = Color.white;

    [SerializeField]
    [Tooltip("Color of the background of odd rows.")]
    private Color oddRowColor = Color.white;

    private bool isEven;

    /// <summary>
    /// Gets the message of the row.
    /// </summary>
    public InboxMessage Message { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether the row has an even place in the list, which picks
    /// the color of its background.
    /// </summary>
    public bool IsEven
    {
        get
        {
            return this.isEven;
        }

        protected set
        {
            this.isEven = value;
            if (this.background != null)
            {
                this.background.color = value ? this.evenRowColor : this.oddRowColor;
            }
        }
    }

    /// <summary>
    /// Shows the message in the row.
    /// </summary>
    /// <param name="inboxView">The inbox the row belongs to.</param>
    /// <param name="inboxMessage">The message.</param>
    public abstract void Initialize(InboxView inboxView, InboxMessage inboxMessage);

    /// <summary>
    /// Gives the row its number in the list.
    /// </summary>
    /// <param name="index">The number.</param>
    /// <returns>True when the row shows numbers; rows that do not show any return false.</returns>
    public virtual bool TrySetIndex(int index)
    {
        return false;
    }

    /// <summary>
    /// Keeps the message of the row.
    /// </summary>
    /// <param name="inboxMessage">The message.</param>
    protected void Initialize(InboxMessage inboxMessage)
    {
        this.Message = inboxMessage;
    }

    /// <summary>
    /// Applies the message's action and lets the row react.
    /// </summary>
    protected void ApplyAction()
    {
        this.Message.ApplyAction();
        this.HandleActionApplied();
    }

    /// <summary>
    /// Called after the message's action was applied.
    /// </summary>
    protected virtual void HandleActionApplied()
    {
    }
}
