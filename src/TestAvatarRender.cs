/*
 * On-screen test panel with two buttons: RENDER calls RenderAvatars, and RELOAD SCENE reloads the
 * active scene by its build index.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

using UnityEngine;
using UnityEngine.SceneManagement;

public class TestAvatarRender : MonoBehaviour
{
    private const int trooperCount = 18;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private UITexture texture0;

    [SerializeField]
    private UITexture texture1;

    [SerializeField]
    private UITexture texture2;

    [SerializeField]
    private UITexture atlas;

    [SerializeField]
    private AvatarImageCreator avatarImageCreator;

    private void Start()
    {
    }

    private void OnGUI()
    {
        if (GUILayout.Button("RENDER", new GUILayoutOption[0]))
        {
            RenderAvatars();
        }

        if (GUILayout.Button("RELOAD SCENE", new GUILayoutOption[0]))
        {
            // Reloading by build index restarts whichever scene is currently active, which resets
            // its objects to their loaded state.
            SceneManager.LoadScene(SceneManager.GetActiveScene ().buildIndex);
        }
    }

    private void RenderAvatars()
    {
    }
}
