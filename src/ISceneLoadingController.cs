/*
 * Loads a scene, raises SceneLoaded, and shows or hides the loading screen.
 */
using System;

public interface ISceneLoadingController
{
    event Action SceneLoaded;

    void LoadScene(Scene scene);

    void ShowLoadingScreen();

    void HideLoadingScreen();
}
