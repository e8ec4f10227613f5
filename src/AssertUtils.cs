using System;
using System.IO;

/// <summary>
/// Checks of arguments and loaded resources that throw when the check fails.
/// </summary>
public static class AssertUtils
{
    /// <summary>
    /// Throws when the argument is null.
    /// </summary>
    /// <param name="argument">The argument.</param>
    /// <param name="name">Name of the argument.</param>
    /// <exception cref="ArgumentNullException">When the argument is null.</exception>
    public static void NotNull(object argument, string name)
    {
        // A destroyed engine object compares equal to null through its own operator.
        var unityObject = argument as UnityEngine.Object;
        if (argument == null || (argument is UnityEngine.Object && unityObject == null))
        {
            throw new ArgumentNullException(name);
        }
    }

    /// <summary>
    /// Throws when the string is null or empty.
    /// </summary>
    /// <param name="argument">The string.</param>
    /// <param name="name">Name of the argument.</param>
    /// <exception cref="ArgumentException">When the string is null or empty.</exception>
    public static void NotEmpty(string argument, string name)
    {
        if (string.IsNullOrEmpty(argument))
        {
            throw new ArgumentException("Value can't be null or empty.", name);
        }
    }

    /// <summary>
    /// Throws when a condition on the argument does not hold.
    /// </summary>
    /// <param name="condition">The condition.</param>
    /// <param name="name">Name of the argument.</param>
    /// <exception cref="ArgumentException">When the condition is false.</exception>
    public static void IsValidArg(bool condition, string name)
    {
        if (!condition)
        {
            throw new ArgumentException("Argument is not valid.", name);
        }
    }

    /// <summary>
    /// Checks that a resource has been loaded: a missing one throws, or is only logged when
    /// <paramref name="throwExceptionIfNotFound"/> is false.
    /// </summary>
    /// <param name="resource">The loaded resource.</param>
    /// <param name="path">Path the resource was loaded from.</param>
    /// <param name="throwExceptionIfNotFound">Whether a missing resource throws.</param>
    /// <exception cref="FileNotFoundException">When the resource is missing and the flag is set.</exception>
    public static void ResourceLoaded(UnityEngine.Object resource, string path, bool throwExceptionIfNotFound)
    {
        if (resource != null)
        {
            return;
        }

        var message = string.Format("Resource is not found at path '{0}'.", path);
        if (throwExceptionIfNotFound)
        {
            throw new FileNotFoundException(message, path);
        }

        Logger.LogWarning(message);
    }
}
