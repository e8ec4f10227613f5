using UnityEngine;

/// <summary>
/// Singleton asset: <see cref="Instance"/> loads the asset named after the type from Resources
/// once, or makes a blank instance when there is none.
/// </summary>
/// <typeparam name="T">The concrete asset type.</typeparam>
public abstract class ScriptableSingleton<T> : ScriptableObject
    where T : ScriptableObject
{
    #region Fields

    private static T instance;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the loaded asset.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<T>(typeof(T).Name);
                if (instance == null)
                {
                    Logger.LogWarning(string.Format("Asset {0} is not found in Resources; default settings are used.", typeof(T).Name));
                    instance = CreateInstance<T>();
                }
            }

            return instance;
        }
    }

    #endregion
}
