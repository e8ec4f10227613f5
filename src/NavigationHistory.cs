using System.Collections.Generic;

/// <summary>
/// Keeps history of startAnchor-endAnchor pairs
/// </summary>
public class NavigationHistory
{
    /// <summary>
    /// One recorded move, from the Start anchor to the End anchor.
    /// </summary>
    private sealed class NavigationalTransition
    {
        public NavigationalTransition(CameraAnchor start, CameraAnchor end)
        {
            Start = start;
            End = end;
        }

        public CameraAnchor Start { get; private set; }
        public CameraAnchor End { get; private set; }
    }

    /// <summary>
    /// Ordered oldest first; the last entry is the most recent move.
    /// </summary>
    private readonly List<NavigationalTransition> navigationalTransitions = new List<NavigationalTransition>(10);

    /// <summary>
    /// Current anchor
    /// </summary>
    public CameraAnchor CurrentAnchor
    {
        get
        {
            if (navigationalTransitions.Count > 0)
            {
                var transition = navigationalTransitions[navigationalTransitions.Count - 1];
                return transition.End;
            }
            return null;
        }
    }

    /// <summary>
    /// Anchor the camera was at before current one
    /// </summary>
    public CameraAnchor PreviousAnchor
    {
        get
        {
            if (navigationalTransitions.Count > 0)
            {
                var transition = navigationalTransitions[navigationalTransitions.Count - 1];
                return transition.Start;
            }
            return null;
        }
    }

    /// <summary>
    /// Retrieves the nearest anchor from the history on the passed in list of anchors
    /// </summary>
    /// <param name="anchors">List of anchors of interest</param>
    /// <returns>nearest (less obsolete) anchor from the passed in list from the history or null if none</returns>
    public CameraAnchor GetLastUsedAnchor(IList<CameraAnchor> anchors)
    {
        //we start from the end, because we work with the nearest anchors and iterate the history until find a match
        for (var index = navigationalTransitions.Count - 1; index >= 0; index--)
        {
            var transition = navigationalTransitions[index];
            foreach (var anchor in anchors)
            {
                // Matches by reference, so only the same anchor instances count.
                if (ReferenceEquals(anchor, transition.End))
                {
                    return anchor;
                }
            }
            foreach (var anchor in anchors)
            {
                if (ReferenceEquals(anchor, transition.Start))
                {
                    return anchor;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Remembers transition from start to end.
    /// </summary>
    /// <param name="start">Start anchor</param>
    /// <param name="end">End anchor</param>
    public void RememberTransition(CameraAnchor start, CameraAnchor end)
    {
        var invertedTransition = GetTransition(end, start);
        if (invertedTransition != null)
        {
            //If we make the inverted transition, we consider the transition aborted and clear the history of this transition
            navigationalTransitions.Remove(invertedTransition);
        }

        var existingTransition = GetTransition(start, end);
        if (existingTransition != null)//if we moved along this path recently, we move the entry to the back
        {
            navigationalTransitions.Remove(existingTransition);
            navigationalTransitions.Add(existingTransition);
        }
        else
        {
            var transition = new NavigationalTransition(start, end);
            navigationalTransitions.Add(transition);
        }
    }

    private NavigationalTransition GetTransition(CameraAnchor start, CameraAnchor end)
    {
        foreach (var transition in navigationalTransitions)
        {
            var isStart = ReferenceEquals(start, transition.Start);
            var isEnd = ReferenceEquals(end, transition.End);

            if (isStart && isEnd)
            {
                return transition;
            }
        }
        return null;
    }
}
