/*
 * Flies an icon in two iTween legs: first from the start point to a random point near it, then
 * from there to the destination. Play stores the state and starts the first leg. iTween calls
 * CollectAnimationCompleted by name on this GameObject, which starts the second leg. When that leg
 * ends, AnimationSendingInStorageCompleted hides the target and raises Completed. Started is
 * raised synchronously at the end of Play. CollectFXSettings holds the inspector-tuned speeds,
 * delay, offsets and ease types.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// View for playing collect FX.
/// </summary>
public class CollectFX : MonoBehaviour
{
    private const float SCALE_VALUE = 1.3f;

    [SerializeField]
    private GameObject target;

    private CollectFXSettings fxSettings;

    private Vector3 from;
    private Vector3 to;
    private Vector3 intermediatePoint;
    private float speedFactor = 1f;

    public event EventHandler Started;
    public event EventHandler Completed;

    /// <summary>
    /// Do we already play fx.
    /// </summary>
    public bool IsPlaying { get; private set; }

    protected GameObject Target
    {
        get
        {
            return target;
        }
    }

    public void Play(Vector3 from, Vector3 to, CollectFXSettings settings, float normalizedDuration = 1f)
    {
        IsPlaying = true;
        // Speed scales inversely with the normalized duration. A value of 0.5 gives a factor of 2,
        // so the effect flies twice as fast. A value of 0 gives an infinite float factor.
        speedFactor = 1f / normalizedDuration;
        // The icon starts at half size, grows to 1.3 in the first leg and shrinks back to 0.5 in
        // the second.
        Target.transform.localScale = Vector3.one * 0.5f;
        fxSettings = settings;
        this.from = from;
        this.to = to;
        // This call needs fxSettings and this.from, which are assigned just above.
        // GetIntermediatePointCenter reads both.
        intermediatePoint = GetIntermediatePoint();
        target.transform.position = from;
        float distanceFormStartToCenter = Math.Abs(Vector3.Distance(from, intermediatePoint));
        // Gives the scale tween the same length as the move tween, whose speed is
        // CollectAnimationSpeed / normalizedDuration. Example: distance 2, speed 4, normalized 0.5
        // → 0.25 s for both.
        float collectResourceDuration = normalizedDuration * (distanceFormStartToCenter / fxSettings.CollectAnimationSpeed);
        Hashtable collectMoveAnimationValues = new Hashtable
        {
            { "easetype", settings.CollectEaseType },
            { "position", intermediatePoint },
            { "speed", speedFactor * fxSettings.CollectAnimationSpeed },
            { "oncompletetarget", gameObject },
            { "oncomplete", "CollectAnimationCompleted" },
        };

        Hashtable collectScaleAnimationValues = new Hashtable
        {
            { "easetype", settings.CollectEaseType },
            { "scale", Vector3.one * SCALE_VALUE },
            { "time", collectResourceDuration }
        };

        target.SetActive(true);
        iTween.ScaleTo(target, collectScaleAnimationValues);
        iTween.MoveTo(target, collectMoveAnimationValues);

        OnStart();
    }

    protected virtual Vector3 GetIntermediatePoint()
    {
        Vector2 intermediatePointCenter = GetIntermediatePointCenter();
        return GetRandomPointInCircle(intermediatePointCenter);
    }

    protected virtual Vector2 GetIntermediatePointCenter()
    {
        // The screen position only decides the direction of the offset; the offset itself is added
        // in world units to from.
        Vector2 screenPoint = UICamera.currentCamera.WorldToScreenPoint(from);

        float x = from.x;
        float y = from.y;

        // Each offset points toward the screen center. A start right of the middle moves left by
        // the X offset, and a start below the middle moves up by the Y offset.
        x = screenPoint.x > Screen.width / 2f ? x - fxSettings.IntermediatePointXOffset : x + fxSettings.IntermediatePointXOffset;
        y = screenPoint.y > Screen.height / 2f ? y - fxSettings.IntermediatePointYOffset : y + fxSettings.IntermediatePointYOffset;

        return new Vector2(x, y);
    }

    protected virtual Vector3 GetRandomPointInCircle(Vector2 circleCenter)
    {
        // Each axis is picked independently within ±radius, so the point lies in a square around
        // the center. It keeps the z of from.
        float xPos = UnityEngine.Random.Range(circleCenter.x - fxSettings.IntermediatePointDispersionRadius, circleCenter.x + fxSettings.IntermediatePointDispersionRadius);
        float yPos = UnityEngine.Random.Range(circleCenter.y - fxSettings.IntermediatePointDispersionRadius, circleCenter.y + fxSettings.IntermediatePointDispersionRadius);
        return new Vector3(xPos, yPos, from.z);
    }

    /// <summary>
    /// Called by iTween through the "oncomplete" message name, which is why it can stay private.
    /// </summary>
    private void CollectAnimationCompleted()
    {
        float distanceFormCenterToTargetPosition = Math.Abs(Vector3.Distance(intermediatePoint, to));
        // Length of the second leg, so the shrink ends with the move. Example: distance 3, storage
        // speed 6, speedFactor 2 → 0.25 s. Both tweens wait the same Delay first.
        float fxDurationAfterComplete = distanceFormCenterToTargetPosition / (fxSettings.SendingInStorageAnimationSpeed * speedFactor);

        Hashtable sendingInStorageMoveValues = new Hashtable
        {
            { "easetype", fxSettings.SendingInStorageEaseType },
            { "position", to },
            { "speed", speedFactor * fxSettings.SendingInStorageAnimationSpeed },
            { "delay", fxSettings.Delay },
            { "oncompletetarget", gameObject },
            { "oncomplete", "AnimationSendingInStorageCompleted" },
        };

        Hashtable sendingInStorageScaleValues = new Hashtable
        {
            { "easetype", fxSettings.SendingInStorageEaseType },
            { "scale", Vector3.one * 0.5f },
            { "time", fxDurationAfterComplete },
            { "delay", fxSettings.Delay }
        };

        iTween.ScaleTo(target, sendingInStorageScaleValues);
        iTween.MoveTo(target, sendingInStorageMoveValues);
    }

    private void AnimationSendingInStorageCompleted()
    {
        // IsPlaying is cleared before Completed is raised, so handlers that return this object to
        // a pool see it as finished.
        IsPlaying = false;
        target.SetActive(false);
        OnComplete();
    }

    private void OnStart()
    {
        EventHandler handler = Started;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    private void OnComplete()
    {
        EventHandler handler = Completed;
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }
}

/// <summary>
/// Inspector-set tuning shared by every effect a system plays. By default the first leg eases out
/// and the second eases in.
/// </summary>
[Serializable]
public class CollectFXSettings
{
    [SerializeField]
    private float collectAnimationSpeed;
    [SerializeField]
    private float sendingInStorageAnimationSpeed;
    [SerializeField]
    private float delay;
    [SerializeField]
    private float intermediatePointDispersionRadius;
    [SerializeField]
    private float intermediatePointXOffset;
    [SerializeField]
    private float intermediatePointYOffset;
    [SerializeField]
    private iTween.EaseType collectEaseType = iTween.EaseType.easeOutExpo;
    [SerializeField]
    private iTween.EaseType sendingInStorageEaseType = iTween.EaseType.easeInExpo;

    public float CollectAnimationSpeed
    {
        get
        {
            return collectAnimationSpeed;
        }
    }

    public float SendingInStorageAnimationSpeed
    {
        get
        {
            return sendingInStorageAnimationSpeed;
        }
    }

    public float Delay
    {
        get
        {
            return delay;
        }
    }

    public float IntermediatePointDispersionRadius
    {
        get
        {
            return intermediatePointDispersionRadius;
        }
    }

    public float IntermediatePointXOffset
    {
        get
        {
            return intermediatePointXOffset;
        }
    }

    public float IntermediatePointYOffset
    {
        get
        {
            return intermediatePointYOffset;
        }
    }

    public iTween.EaseType CollectEaseType
    {
        get
        {
            return collectEaseType;
        }
    }

    public iTween.EaseType SendingInStorageEaseType
    {
        get
        {
            return sendingInStorageEaseType;
        }
    }
}
