using UnityEngine;

/// <summary>
/// Persistent singleton that creates itself on first use. Once the application quits no new object
/// is created, so <see cref="Instance"/> is null for late callers (e.g. other objects' OnDestroy).
/// </summary>
/// <typeparam name="T">The concrete singleton type.</typeparam>
public abstract class LazyPersistentSingleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    #region Fields

    private static T instance;

    private static bool isApplicationQuitting;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the one object of the type, creating it on first use.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                if (isApplicationQuitting)
                {
                    return null;
                }

                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var singletonObject = new GameObject(typeof(T).Name);
                    instance = singletonObject.AddComponent<T>();
                    DontDestroyOnLoad(singletonObject);
                }
            }

            return instance;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Marks the application as quitting, so no new instance is created afterwards.
    /// </summary>
    protected virtual void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }

    /// <summary>
    /// Forgets the instance when it is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    #endregion
}
