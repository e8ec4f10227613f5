/*
 * Wraps an iTween camera fade as a camera effect. The constructor takes the caller's hashtable,
 * removes the texture and target camera from it, and gives the tween a unique name; the table is
 * changed in place. Launch adds the fade overlay and starts the fade, and Interrupt stops that
 * tween by its name.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Class that changes smoothly alpha value on screen's area.
/// </summary>
public class FadeCameraEffect : CameraEffect
{
    #region Fields

    private const string EFFECT_TWEEN_NAME_PATTERN = "CAMERA_FADE";

    private Hashtable parameters;
    private string name;
    private Texture2D texture;
    private Camera target;
    /// <summary>
    /// Used as the depth of the fade layer unless a target camera is given, whose depth then
    /// replaces it.
    /// </summary>
    private int depth = iTween.Defaults.cameraFadeDepth;

    #endregion

    public FadeCameraEffect(Hashtable hash)
    {
        SetupParameters(hash);
    }

    #region ICameraEffect methods

    public override void Launch()
    {
        iTween.CameraFadeAdd(texture, depth);
        iTween.CameraFadeTo(parameters);
    }

    public override void Interrupt()
    {
        iTween.StopByName(name);
    }

    #endregion

    #region Methods

    private void SetupParameters(Hashtable hash)
    {
        parameters = hash;

        // set uniq name for tween
        name = GenerateUniqName(EFFECT_TWEEN_NAME_PATTERN);
        // Any caller-supplied name is dropped so Interrupt stops exactly this tween by its
        // generated name.
        if (parameters.Contains("name"))
        {
            parameters.Remove("name");
        }
        parameters.Add("name", name);

        // setup texture
        if (parameters.Contains("texture"))
        {
            texture = (Texture2D)parameters["texture"];
            parameters.Remove("texture");
        }

        // setup camera
        if (parameters.Contains("target"))
        {
            target = (Camera)parameters["target"];
            parameters.Remove("target");
            // Camera depth is a float, so the cast truncates: a depth of 1.7 gives a layer depth
            // of 1.
            depth = (int)target.depth;
        }
    }
    
    #endregion
}
