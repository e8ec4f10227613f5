/*
 * Tweens a camera's field of view with iTween.ValueTo, passing each value through a TweenCameraFOV
 * component added to the camera at launch. Setup rewrites the caller's hashtable in place: it
 * names the tween uniquely, takes out the target camera, and replaces the update and complete
 * callbacks with the component's handlers. Any caller completion callback is packed into a table
 * that HandleFOVComplete forwards. Interrupt stops the named tween and removes the component.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Class that changes smoothly camera field of view.
/// </summary>
public sealed class SmothFOVCameraEffect : CameraEffect
{
    #region constants

    private const string EFFECT_TWEEN_NAME_PATTERN = "CAMERA_SMOOTHING_FOV";

    #endregion

    #region Fields

    private Hashtable parameters;
    private string name;
    private Camera target;
    private TweenCameraFOV tweenComponent;
    private Hashtable onCompleteParams;

    #endregion

    public SmothFOVCameraEffect(Hashtable args)
    {
        SetupParameters(args);
    }

    #region ICameraEffect methods

    public override void Launch()
    {
        // The target stays null when setup returned early, and then Launch does nothing.
        if (target)
        {
            tweenComponent = target.gameObject.AddComponent<TweenCameraFOV>();
            iTween.ValueTo(target.gameObject, parameters);
        }
    }

    public override void Interrupt()
    {
        iTween.StopByName(name);
        if (tweenComponent)
        {
            tweenComponent.CleanUp();
            tweenComponent = null;
        }
    }

    #endregion

    #region Methods

    private void SetupParameters(Hashtable args)
    {
        parameters = args;

        // set uniq name for tween
        name = GenerateUniqName(EFFECT_TWEEN_NAME_PATTERN);
        if (parameters.Contains("name"))
        {
            parameters.Remove("name");
        }
        parameters.Add("name", name);

        // setup camera
        var haveTargetAndFOVData = parameters.Contains("target") && parameters.Contains("from") && parameters.Contains("to");
        // Target, from and to are all required. If any is missing, a warning is logged and the
        // rest of setup is skipped, leaving the callbacks untouched.
        if (haveTargetAndFOVData)
        {
            target = (Camera)parameters["target"];
            parameters.Remove("target");
        }
        else
        {
            Logger.LogWarning("Target camera for FOV tween not set.", "CAMERA");
            return;
        }

        // add target for calling 'HandleFOVComplete'
        onCompleteParams = new Hashtable();
        var haveOnCompleteTarget = parameters.Contains("oncomplete") && parameters.Contains("oncompletetarget");
        // A callback is forwarded only when both the method name and the target are present; a
        // lone oncomplete key is overwritten below.
        if (haveOnCompleteTarget)
        {
            onCompleteParams.Add("oncomplete", parameters["oncomplete"]);
            onCompleteParams.Add("oncompletetarget", parameters["oncompletetarget"]);

            parameters.Remove("oncomplete");
            parameters.Remove("oncompletetarget");

            if (parameters.Contains("oncompleteparams"))
            {
                onCompleteParams.Add("oncompleteparams", parameters["oncompleteparams"]);
                parameters.Remove("oncompleteparams");
            }
        }

        // Completion always goes to HandleFOVComplete on the camera object, which receives the
        // packed caller callback, or an empty table when none was given.
        parameters["oncomplete"] = "HandleFOVComplete";
        parameters["oncompletetarget"] = target.gameObject;
        parameters["oncompleteparams"] = onCompleteParams;

        // add target for calling 'HandleFOVUpdate'
        if (parameters.Contains("onupdate"))
        {
            parameters.Remove("onupdate");
        }

        if (parameters.Contains("onupdatetarget"))
        {
            parameters.Remove("onupdatetarget");
        }

        // Any caller onupdate is discarded; the tweened value reaches the field of view only
        // through HandleFOVUpdate.
        parameters.Add("onupdate", "HandleFOVUpdate");
        parameters.Add("onupdatetarget", target.gameObject);
    }
    
    #endregion
}
