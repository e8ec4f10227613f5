using Dranera.PocketTroopers.Common;

/// <summary>
/// An item that the player keeps only until its timer runs out; the scheduler completes it then.
/// </summary>
/// <typeparam name="T">The item type.</typeparam>
public sealed class TemporaryItem<T> : Runnable
{
    public TemporaryItem(T item, QuickTimer timer)
        : base(timer)
    {
        this.Item = item;
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    public T Item { get; private set; }
}
