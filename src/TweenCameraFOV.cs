using System.Collections;
using UnityEngine;

/// <summary>
/// MonoBehaviour class that is assumed to be attached to camera object.
/// It's task is to tween FOV when camera is attached to some different game object that is not a camera.
/// </summary>
public sealed class TweenCameraFOV : MonoBehaviour
{
    /// <summary>
    /// Cached on first use; if the object has no camera, a warning is logged and the component
    /// destroys itself.
    /// </summary>
    private Camera targetCamera;

    private Camera TargetCamera
    {
        get
        {
            if (!targetCamera)
            {
                targetCamera = gameObject.GetComponent<Camera>();

                if (!targetCamera)
                {
                    Logger.LogWarning("Target camera for FOV tween not set.", "CAMERA");
                    Destroy(this);
                }
            }

            return targetCamera;
        }
    }

    #region MoveTweenTo update & complete methods

    public void CleanUp()
    {
        // just delete itself when it isn't needed
        Destroy(this);
    }

    /// <summary>
    /// Called by iTween through a message on every tween step with the current value.
    /// </summary>
    private void HandleFOVUpdate(float currentFov)
    {
        TargetCamera.fieldOfView = currentFov;
    }

    /// <summary>
    /// Calls methods on target after complition FOV change.
    /// </summary>
    /// <param name="tweenHash">Tween parameters hash.</param>
    private void HandleFOVComplete(Hashtable tweenHash)
    {
        var haveOnCompleteTarget = tweenHash.Contains("oncompletetarget") && tweenHash.Contains("oncomplete");

        if (haveOnCompleteTarget)
        {
            var target = (GameObject)tweenHash["oncompletetarget"];
            var method = tweenHash["oncomplete"] as string;

            if (tweenHash.Contains("oncompleteparams"))
            {
                // The parameter is forwarded as a plain object, so a value of any type
                // is passed through.
                var methodParams = tweenHash["oncompleteparams"];
                target.SendMessage(method, methodParams, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }

        CleanUp();
    }

    #endregion
}
