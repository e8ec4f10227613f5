using UnityEngine;

/// <summary>
/// Singleton that lives through scene loads. <see cref="Instance"/> finds the object, or creates it
/// on a new game object, and the object is kept alive with DontDestroyOnLoad.
/// </summary>
/// <typeparam name="T">The concrete singleton type.</typeparam>
public abstract class PersistentGenericSingleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    #region Fields

    private static T instance;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the one object of the type, creating it when none exists.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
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
    /// Registers this object as the instance and keeps it through scene loads; a second object of
    /// the type (e.g. from a reloaded scene) destroys itself.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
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
