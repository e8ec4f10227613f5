using System;
using UnityEngine;

/// <summary>
/// Place of a heavy object of the scene that is loaded from the resources only when it is first
/// enabled, so the scene loads without it.
/// </summary>
public sealed class LightWeightGameObject : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Path of the object's prefab in the resources.")]
    private string prefabPath;

    [SerializeField]
    [Tooltip("Parent of the loaded object; this object when empty.")]
    private Transform parent;

    private bool isLoading;
    private Action loadedCallbacks;

    /// <summary>
    /// Gets the loaded object, or null before it is loaded.
    /// </summary>
    public GameObject GameObject { get; private set; }

    private Transform Parent
    {
        get { return this.parent != null ? this.parent : this.transform; }
    }

    /// <summary>
    /// Enables the object, loading it first when it is not loaded yet, and calls back once it is
    /// enabled.
    /// </summary>
    /// <param name="onEnabled">Called when the object is enabled.</param>
    public void StartEnabling(Action onEnabled)
    {
        if (this.GameObject != null)
        {
            this.GameObject.SetActive(true);
            if (onEnabled != null)
            {
                onEnabled();
            }

            return;
        }

        this.loadedCallbacks += onEnabled;
        if (this.isLoading)
        {
            return;
        }

        this.isLoading = true;
        new ResourcesHelper().LoadPrefabAsync(this.prefabPath, this.Prefab_Loaded);
    }

    /// <summary>
    /// Disables the loaded object; an object that was never loaded stays unloaded.
    /// </summary>
    public void Disable()
    {
        if (this.GameObject != null)
        {
            this.GameObject.SetActive(false);
        }
    }

    private void Prefab_Loaded(GameObject prefab)
    {
        this.isLoading = false;
        Action callbacks = this.loadedCallbacks;
        this.loadedCallbacks = null;

        if (prefab == null)
        {
            Logger.LogError(string.Format("LightWeightGameObject {0}: no prefab at {1}.", this.name, this.prefabPath));
            return;
        }

        this.GameObject = (GameObject)Instantiate(prefab);
        this.GameObject.transform.SetParent(this.Parent);
        this.GameObject.transform.localPosition = Vector3.zero;
        this.GameObject.transform.localRotation = Quaternion.identity;
        this.GameObject.SetActive(true);

        if (callbacks != null)
        {
            callbacks();
        }
    }
}
