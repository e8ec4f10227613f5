using UnityEngine;

/// <summary>
/// Turns the scene's fog on or off for the camera it sits on only: the fog is set before the camera
/// renders and given back after it.
/// </summary>
public sealed class CameraFogActivator : MonoBehaviour
{
    /// <summary>
    /// Value indicating whether this camera renders with fog.
    /// </summary>
    public bool isFogOn = true;

    private bool previousFog;

    private void OnPreRender()
    {
        this.previousFog = RenderSettings.fog;
        RenderSettings.fog = this.isFogOn;
    }

    private void OnPostRender()
    {
        RenderSettings.fog = this.previousFog;
    }
}
