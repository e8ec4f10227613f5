using System;
using System.Collections;
using System.Linq;

using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton that loads scenes by passing through the Empty scene behind the loading
/// screen, then raises SceneLoaded.
/// </summary>
public class SceneLoadingController : PersistentGenericSingleton<SceneLoadingController>, ISceneLoadingController
{
	public event Action SceneLoaded;

	private Scene sceneToLoad;

	private IResourceHelper resourcesHelper = new ResourcesHelper();
	private IResourceHelper assetBundleResourceHelper = new AssetBundleResourceHelper();
	
	public bool IsStartScene
	{
		get { return LoadedScene == Scene.Start || LoadedScene == Scene.DebugStart || LoadedScene == Scene.Unknown; }
	}
	
	public Scene LoadedScene 
	{
		get 
		{ 
			string currentSceneName = SceneManager.GetActiveScene().name;
			
			// Only names present in the Scene enum can be parsed; any other active scene maps to
			// Unknown with a warning.
			bool isCurrentSceneNameDefinedInEnumeration = Enum.GetNames (typeof(Scene)).Contains (currentSceneName);
			
			if (isCurrentSceneNameDefinedInEnumeration)
				return (Scene)Enum.Parse (typeof(Scene), currentSceneName);
				 
			Logger.LogWarning(string.Format("Scene {0} is not defined in the enumeration. Setting Unknown scene value", currentSceneName));
			return Scene.Unknown; 
		}
	}
	
	#region SceneLoadingController Methods
	
	public void LoadScene(Scene scene)
	{
		sceneToLoad = scene;
		Logger.Log (string.Format ("Loading level {0}", scene));

		// Both resource caches are cleared and unused assets unloaded before the switch, so the
		// next scene starts without the previous scene's cached assets.
		resourcesHelper.ClearResourcesCache ();
		assetBundleResourceHelper.ClearResourcesCache ();
		UnityEngine.Resources.UnloadUnusedAssets ();

		iTween.ResetAllTweens ();

        ShowLoadingUI (true);

        // Update music BEFORE scene load because assets of the music of the next scene might not be loaded, also current scene might be unloaded by the moment of new scene loaded
        AudioController.Instance.UpdateMusicBeforeSceneLoad (LoadedScene, sceneToLoad);

        StartCoroutine(LoadSceneAfterDelayCoroutine(sceneToLoad));		
	}
	
	public void ShowLoadingScreen()
	{
		ShowLoadingUI(true);
	}
		
	public void HideLoadingScreen()
	{
		ShowLoadingUI(false);
	}

    #endregion
    #region MonoBehaviour Methods

    protected void OnLevelWasLoaded(int levelIndex)
    {
        Logger.Log(string.Format("Level with index {0} was loaded", levelIndex));

        UnityEngine.Resources.UnloadUnusedAssets ();

		// The intermediate Empty scene also triggers this callback; skipping it keeps the loading
		// screen up and music unchanged until the real target arrives.
		if (SceneManager.GetActiveScene().name != Scene.Empty.ToString())
		{
			ShowLoadingUI(false);
			
			AnalyticLogger.LogSceneLoaded();
			
			// Update music AFTER scene load because new scene objects (terrain, for example) are not instantiated before OnLevelWasLoaded() called, but they might be used by AudioController
			AudioController.Instance.UpdateMusicAfterSceneLoaded (LoadedScene);
		}
    }
	
	protected void Start()
	{
		ShowLoadingUI(false);
	}

	#endregion
	#region Utility methods
	
	private void OnSceneLoaded()
	{
		if (SceneLoaded != null)
			SceneLoaded ();
	}
	
	/// <summary>
	/// Loads Empty first and the target second, so the outgoing scene is unloaded before the target
	/// loads.
	/// </summary>
	private IEnumerator LoadSceneAfterDelayCoroutine(Scene scene)
	{
		// wait a few frames to let remaining objects initialize (e.g. instances of singletons are set) 
		yield return null;
		yield return null;
		yield return null;
		
        SceneManager.LoadScene(Scene.Empty.ToString ());
        LoadingScreen.Instance.Show();
        
		// wait another frame to let "Empty" scene completely unload, and loading screen to appear
		yield return null;
		yield return null;

        // SceneLoaded is raised right after this call returns, which may be before the new scene's
        // objects exist; OnLevelWasLoaded is where the loaded scene is handled.
        SceneManager.LoadScene(sceneToLoad.ToString ());

		OnSceneLoaded();
	}
	
	private void ShowLoadingUI (bool show)
	{
		if (show)
			LoadingScreen.Instance.Show ();
		else
			LoadingScreen.Instance.Hide ();
	}
	
	#endregion
}
