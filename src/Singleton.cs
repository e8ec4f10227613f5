using UnityEngine;

/// <summary>
/// Singleton of a scene: the one object of the type that the loaded scene holds. It is not created
/// on demand, so <see cref="Instance"/> is null while no such object exists.
/// </summary>
/// <typeparam name="T">The concrete singleton type.</typeparam>
public abstract class Singleton<T> : MonoBehaviour
    where T : MonoBehaviour
{
    #region Fields

    private static T instance;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the object of the scene, or null when the scene has none.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            return instance;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Registers this object as the instance; a second object of the type destroys itself.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Logger.LogWarning(string.Format("Another instance of {0} already exists; destroying {1}.", typeof(T).Name, name));
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Forgets the instance when it is destroyed with its scene.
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
