using System.Linq;
using UnityEngine;

/// <summary>
/// Initializes the game components of the Initialization scene before the start scene is loaded.
/// The components are the scene's behaviours that implement IGameInitComponent; initialization is
/// finished once every one of them reports it is initialized.
/// </summary>
public sealed class GameComponentsInitializer : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private MonoBehaviour[] components;
#pragma warning restore

    private IGameInitComponent[] initComponents;

    /// <summary>
    /// Gets a value indicating whether initialization was started and every component has
    /// finished it.
    /// </summary>
    public bool IsInitialized
    {
        get { return initComponents != null && initComponents.All(component => component.IsInitialized); }
    }

    /// <summary>
    /// Starts initializing every component; behaviours that are not game components are skipped.
    /// </summary>
    public void StartInitialization()
    {
        initComponents = (components ?? new MonoBehaviour[0]).OfType<IGameInitComponent>().ToArray();
        foreach (var component in initComponents)
        {
            Logger.Log(string.Format("Initializing game component {0}.", component.GetType().Name));
            component.Initialize();
        }
    }
}
