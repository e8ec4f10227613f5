// Stand-in for NGUI's EventDelegate (a callback kept in NGUI event lists such as onClick, onChange and onFinished).
using System.Collections.Generic;

/// <summary>
/// A callback kept in an NGUI event list; Execute runs every callback of a list, dropping the one-shot ones.
/// </summary>
public class EventDelegate
{
    /// <summary>
    /// The callback signature of NGUI events.
    /// </summary>
    public delegate void Callback();

    private Callback callback;

    /// <summary>
    /// Whether the delegate is removed from its list after it has been executed once.
    /// </summary>
    public bool oneShot;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        this.Set(call);
    }

    /// <summary>
    /// Whether the delegate has a callback to run.
    /// </summary>
    public bool isValid
    {
        get { return this.callback != null; }
    }

    /// <summary>
    /// Sets the callback this delegate runs.
    /// </summary>
    public void Set(Callback call)
    {
        this.callback = call;
    }

    /// <summary>
    /// Runs the callback; answers whether there was one.
    /// </summary>
    public bool Execute()
    {
        if (this.callback == null)
        {
            return false;
        }

        this.callback();
        return true;
    }

    /// <summary>
    /// Runs every delegate of the list in order; one-shot delegates are removed after they ran.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                list.RemoveAt(i);
                continue;
            }

            del.Execute();
            if (i >= list.Count || list[i] != del)
            {
                // The callback changed the list; go on from the delegate's new place.
                int index = list.IndexOf(del);
                if (index < 0)
                {
                    continue;
                }

                i = index;
            }

            if (del.oneShot)
            {
                list.RemoveAt(i);
                continue;
            }

            i++;
        }
    }

    /// <summary>
    /// Clears the list and adds the callback as its only delegate.
    /// </summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }

        list.Clear();
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Adds the callback to the list unless it is already there.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>
    /// Adds the callback to the list unless it is already there; a one-shot callback is removed after its first run.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }

        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.callback != null && existing.callback.Equals(callback))
            {
                return existing;
            }
        }

        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Removes the callback from the list; answers whether it was there.
    /// </summary>
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }

        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del != null && del.callback != null && del.callback.Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }

        return false;
    }
}
