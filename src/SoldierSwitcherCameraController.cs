/*
 * Moves a camera between soldier slots, optionally behind a fade, and reports completion through
 * one-shot delegates. TweenCameraTransform starts position, rotation and FOV changes; the position
 * step alone decides completion, either at once when already in place or through iTween's callback
 * TweenTransformComplete. With applyFade the move takes zero time and a fade-in follows. The fade
 * delegate runs only when a FadeCamera(false) finishes. Each delegate is replaced by its setter
 * and cleared after it runs.
 */
using System;
using System.Collections;

using UnityEngine;

public sealed class SoldierSwitcherCameraController : Singleton<SoldierSwitcherCameraController>
{
    private const string CAM_MOVE_TWEEN_NAME = "CAM_MOVE_TO";
    
    private const string CAM_ROTATE_TWEEN_NAME = "CAM_ROTATE_TO";
    
    private const float CAM_TWEEN_TRANSFORM_TIME = 0.4f;
    
    private const float CAM_DEFAULT_FADE_TIME = 0.2f;

    private const float FOCUSED_CAMERA_FOV = 45;

    [Tooltip("Transform which is under control.")]
    [SerializeField]
    private Transform movingTransform;
    
    [Tooltip("Camera switching between soldier slots.")]
    [SerializeField]
    private Camera cam;
    
    private Texture2D fadeTexture;
    
    private Action fadeCameraCompleteDelegate;

    private Action tweenTransformCompleteDelegate;

    /// <summary>
    /// Loaded once from resources on first use and cached for every later fade.
    /// </summary>
    private Texture2D FadeTexture
    {
        get
        {
            if (fadeTexture == null)
            {
                IResourceHelper textureHelper = new ResourcesHelper();
                fadeTexture = (Texture2D)textureHelper.LoadTexture("UI/FadeTexture.png");
            }
            
            return fadeTexture;
        }
    }

    public void SetFadeOutCompleteDelegate(Action onFadeComplete)
    {
        fadeCameraCompleteDelegate = onFadeComplete;
    }

    public void SetTweenTransformCompleteDelegate(Action onFadeComplete)
    {
        tweenTransformCompleteDelegate = onFadeComplete;
    }

    public void TweenCameraTransform(Transform to, bool applyFade, iTween.EaseType easeType = iTween.EaseType.easeInOutSine)
    {
        // With applyFade the move and rotation get a duration of 0, so the jump happens at once
        // and a fade-in follows; otherwise they take 0.4 s. The FOV change always takes 0.4 s.
        var delta = applyFade ? 0f : CAM_TWEEN_TRANSFORM_TIME;

        TweenPosition(to, applyFade, easeType, delta);
        TweenRotation(to, easeType, delta);
        TweenCameraFov();
    }

    public void FadeCamera(bool fadeIn, float duration = CAM_DEFAULT_FADE_TIME)
    {
        var fadeHash = GetFadeHashtable(duration, fadeIn);
        CameraFade(fadeHash);
    }

    private void TweenPosition(Transform to, bool applyFade, iTween.EaseType easeType, float duration)
    {
        var distance = Vector3.Distance(movingTransform.position, to.position);

        // Already at the target: snap, fade in and report completion at once, whatever applyFade
        // is, because no tween will call TweenTransformComplete.
        if (Mathf.Approximately(distance, 0f))
        {
            movingTransform.position = to.position;
            FadeCamera(true, CAM_DEFAULT_FADE_TIME);
            OnTweenTransformComplete();
        }
        else
        {
            var tweenHash = CreateTweenPositionHashtable(
                to.position, duration, easeType, applyFade);

            iTween.MoveTo(movingTransform.gameObject, tweenHash);            
        }
    }

    private void TweenRotation(Transform to, iTween.EaseType easeType, float duration)
    {
        var rotationAngle = Quaternion.Angle(movingTransform.rotation, to.rotation);

        // The rotation has no completion callback, so an instant snap here needs no further
        // handling.
        if (Mathf.Approximately(rotationAngle, 0f))
        {
            movingTransform.rotation = to.rotation;
        }
        else
        {
            var tweenRotationHash = CreateTweenRotationHashtable(to.rotation, duration, easeType);
            iTween.RotateTo(movingTransform.gameObject, tweenRotationHash);
        }
    }

    private void TweenCameraFov()
    {
        // Skipped when the FOV already equals FOCUSED_CAMERA_FOV within float tolerance.
        if (!Mathf.Approximately(cam.fieldOfView, FOCUSED_CAMERA_FOV))
        {
            var fovHash = new Hashtable
            {
                { "target", cam },
                { "from", cam.fieldOfView },
                { "to", FOCUSED_CAMERA_FOV },
                { "time", CAM_TWEEN_TRANSFORM_TIME },
                { "easetype", iTween.EaseType.easeInOutSine }
            };

            var fovEffect = new SmothFOVCameraEffect(fovHash);
            fovEffect.Launch();
        }
    }

    private void CameraFade(Hashtable fadeParams)
    {
        FadeCameraEffect fadeEffect = new FadeCameraEffect(fadeParams);
        fadeEffect.Launch();
    }

    private Hashtable GetFadeHashtable(float duration, bool fadeIn)
    {
        // fadeIn true sends amount 0 and false sends amount 1; the flag also comes back to
        // CameraFadeCompleted through oncompleteparams.
        var fadeFrom = fadeIn ? 0 : 1;

        Hashtable hashtable = new Hashtable
            {
                { "easetype", iTween.EaseType.linear },
                { "target", cam },
                { "time", duration },
                { "texture", FadeTexture },
                { "amount", fadeFrom },
                { "oncomplete", "CameraFadeCompleted" },
                { "oncompletetarget", gameObject },
                { "oncompleteparams", fadeIn }
            };

        return hashtable;
    }

    private Hashtable CreateTweenRotationHashtable(
        Quaternion to, float duration, iTween.EaseType easeType)
    {
        var hashtable = new Hashtable 
        {
            { "name", CAM_ROTATE_TWEEN_NAME },
            { "islocal", false },
            { "easetype", easeType },
            { "rotation", to.eulerAngles },
            { "time", duration }
        };

        return hashtable;
    }

    private Hashtable CreateTweenPositionHashtable(
        Vector3 to, float duration, iTween.EaseType easeType, bool applyFade)
    {
        // iTween invokes TweenTransformComplete on this GameObject by name, passing applyFade as
        // its argument.
        var hashtable = new Hashtable 
        {
            { "name", CAM_MOVE_TWEEN_NAME }, 
            { "islocal", false },
            { "easetype", easeType }, 
            { "position", to }, 
            { "time", duration },
            { "oncomplete", "TweenTransformComplete" }, 
            { "oncompletetarget", gameObject }, 
            { "oncompleteparams", applyFade }
        };

        return hashtable;
    }

    private void TweenTransformComplete(bool applyFade)
    {
        if (applyFade)
        {
            FadeCamera(true, CAM_DEFAULT_FADE_TIME);
        }
        else
        {
            // Without a fade, iTween's camera fade overlay is destroyed.
            iTween.CameraFadeDestroy();
        }

        OnTweenTransformComplete();
    }

    private void CameraFadeCompleted(bool fadeIn)
    {
        // The end of a fade-in is ignored; only a finished fade-out runs the fade delegate.
        if (!fadeIn)
        {
            OnFadeCameraComplete();
        }
    }

    private void OnFadeCameraComplete()
    {
        if (fadeCameraCompleteDelegate != null)
        {
            // Invoked before clearing, so a delegate set from inside the callback is cleared right
            // after and never runs.
            fadeCameraCompleteDelegate();
            fadeCameraCompleteDelegate = null;
        }
    }

    private void OnTweenTransformComplete()
    {
        if (tweenTransformCompleteDelegate != null)
        {
            tweenTransformCompleteDelegate();
            tweenTransformCompleteDelegate = null;
        }
    }
}
