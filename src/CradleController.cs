/*
 * Reacts to the application losing and regaining focus. On loss it records the server time. On
 * return it resets slow motion and speed-up, and on Android it shows a resume popup during battle
 * visualization. It then calls GameContext.Game.RefreshState when relogin is enabled, no
 * authorization is running, the loaded scene is not Start and more than 150 seconds have passed.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using UnityEngine;
using Dranera.PocketTroopers;

public class CradleController : PersistentGenericSingleton<CradleController>
{
	private bool isReloginAfterCradle = true;
	/// <summary>
	/// MinValue makes IsSessionEnded true if focus returns without an earlier recorded loss.
	/// </summary>
	private DateTime timeApplicationWentToCradle = DateTime.MinValue;
	
	private AuthorizationController AuthorizationController
	{
		get { return GameContext.Game.AuthorizationController; }
	}
	
	#region Public Methods
	
	public void SetIsReloginAfterCradle(bool isReloginAfterCradle)
	{
		this.isReloginAfterCradle = isReloginAfterCradle;
	}
	
	#endregion
	
	#region MonoBehaviour Methods

	[SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "Unity event.")]
	protected void OnApplicationFocus(bool focus)
	{
		bool isPaused = !focus;
		Logger.Log(string.Format("OnApplicationFocus: is paused {0}; Need to reset game state: {1}", isPaused, isReloginAfterCradle));
		
		if (isPaused)
		{
			timeApplicationWentToCradle = ServerTime.UtcNow;
		}
		else
		{
			ResetTimeScale();
			RunSpecificResumeBehaviour();
			
			bool isAuthorizationInProgress = AuthorizationController.IsAuthorizationInProgress;
			
			bool isGameScene = IsGameScene();
			bool sessionEnded = IsSessionEnded();
			// All four must hold: after 151 seconds away with relogin on, no authorization running
			// and a game scene loaded, state is refreshed; after exactly 150 seconds it is not.
			bool shouldStartNewSession = isReloginAfterCradle && !isAuthorizationInProgress && isGameScene && sessionEnded; 
			if (shouldStartNewSession)
			{
				GameContext.Game.RefreshState();
			}
		}
	}
	
	#endregion
	
	#region Utility Methods
	
	private void RunSpecificResumeBehaviour()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			MenuScreensController menuScreensController = Singleton<MenuScreensController>.Instance;
			bool isBattleVisualizationScreen = menuScreensController != null && menuScreensController.CurrentScreen is BattleVisualizationScreen;
			
			if(isBattleVisualizationScreen)
			{
				CommonPopupManager.Instance.ShowPopupResumeGame();
			}
		}		
	}
	
	bool IsGameScene()
	{
		// Only Scene.Start counts as non-game here; DebugStart and Unknown are treated as game
		// scenes.
		var isStartScene = SceneLoadingController.Instance.LoadedScene == Scene.Start;
		return !isStartScene;
	}
	
	bool IsSessionEnded()
	{
		return (ServerTime.UtcNow - timeApplicationWentToCradle).TotalSeconds > 150;
	}
	
	private void ResetTimeScale()
	{
		TimeScaleController timeScaleController = TimeScaleController.Instance;
		
		// The implicit bool of the Unity object also covers a missing or destroyed controller.
		bool isInSloMotion = timeScaleController && timeScaleController.IsInSlowMotion;
		if (isInSloMotion)
		{
			timeScaleController.StopSlowMotion ();
		}
		
		if (timeScaleController)
		{
			timeScaleController.ResetSpeedUpMultiplier();
		}
	}
	
	#endregion
}
