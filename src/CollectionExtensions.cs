using System;
using System.Collections.Generic;

/// <summary>
/// Helpers on lists and sequences.
/// </summary>
public static class CollectionExtensions
{
    private static readonly Random RandomGenerator = new Random();

    /// <summary>
    /// Gets a random item of the list.
    /// </summary>
    /// <exception cref="InvalidOperationException">When the list is empty.</exception>
    public static T Random<T>(this IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            throw new InvalidOperationException("Can't pick a random item of an empty list.");
        }

        return list[RandomGenerator.Next(list.Count)];
    }

    /// <summary>
    /// Puts the items of the list into a random order, in place (Fisher-Yates).
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (var i = list.Count - 1; i > 0; i--)
        {
            var j = RandomGenerator.Next(i + 1);
            var item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    /// <summary>
    /// Gets the index of the first item that matches, or -1 when none does.
    /// </summary>
    public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
        var index = 0;
        foreach (var item in source)
        {
            if (predicate(item))
            {
                return index;
            }

            index++;
        }

        return -1;
    }
}
