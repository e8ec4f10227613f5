using Dranera.PocketTroopers.Common;
using System;

/// <summary>Represents additional data for use with events that are related to <see cref="CollectTemporarySkillResult"/> object.</summary>
public class CollectSkillEventArgs : EventArgs
{
    /// <summary>Initializes a new <see cref="CollectSkillEventArgs"/> instance.</summary>
    /// <param name="item">Temporary item.</param>
    /// <param name="result">Result of temporary item collect operation.</param>
    public CollectSkillEventArgs(TemporaryItem<Skill> item, CollectTemporarySkillResult result)
    {
        // Both values are stored as given. Null is not checked.
        Item = item;
        Result = result;
    }

    /// <summary>Gets the result of  collect event.</summary>
    public CollectTemporarySkillResult Result { get; private set; }

    /// <summary>Gets the temporary item.</summary>
    public TemporaryItem<Skill> Item { get; private set; }
}
