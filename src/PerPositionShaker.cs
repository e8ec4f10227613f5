using UnityEngine;

/// <summary>
/// Shakes an object that may be moving: every frame the shake offset of the previous frame is
/// taken away and a new one is added, around the reference point when the owner gives one, so the
/// shake adds to the movement instead of fighting it.
/// </summary>
public sealed class PerPositionShaker : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that shakes; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Largest distance of the shake at strength one.")]
    private float amplitude = 0.2f;

    private float duration;
    private float strength;
    private float elapsed;
    private Vector3 lastOffset;
    private Vector3 referencePoint;
    private bool hasReferencePoint;

    /// <summary>
    /// Gets a value indicating whether the object shakes.
    /// </summary>
    public bool IsShaking { get; private set; }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Shakes the object for the duration at strength one.
    /// </summary>
    /// <param name="shakeDuration">Seconds of the shake.</param>
    public void StartShake(float shakeDuration)
    {
        this.StartShake(shakeDuration, 1f);
    }

    /// <summary>
    /// Shakes the object for the duration; the shake calms down towards its end.
    /// </summary>
    /// <param name="shakeDuration">Seconds of the shake.</param>
    /// <param name="shakeStrength">The scale of the shake's distance.</param>
    public void StartShake(float shakeDuration, float shakeStrength)
    {
        this.duration = shakeDuration;
        this.strength = shakeStrength;
        this.elapsed = 0f;
        this.IsShaking = shakeDuration > 0f;
    }

    /// <summary>
    /// Stops the shake and takes the last offset away.
    /// </summary>
    public void StopShake()
    {
        if (!this.IsShaking)
        {
            return;
        }

        this.IsShaking = false;
        this.Target.position = this.hasReferencePoint ? this.referencePoint : this.Target.position - this.lastOffset;
        this.lastOffset = Vector3.zero;
        this.hasReferencePoint = false;
    }

    /// <summary>
    /// Gives the point the object shakes around for the next frame.
    /// </summary>
    /// <param name="point">The position of the object without the shake.</param>
    public void SetShakeReferencePoint(Vector3 point)
    {
        this.referencePoint = point;
        this.hasReferencePoint = true;
    }

    private void LateUpdate()
    {
        if (!this.IsShaking)
        {
            return;
        }

        this.elapsed += Time.deltaTime;
        if (this.elapsed >= this.duration)
        {
            this.StopShake();
            return;
        }

        Vector3 basePosition = this.hasReferencePoint ? this.referencePoint : this.Target.position - this.lastOffset;
        float distance = this.amplitude * this.strength * (1f - this.elapsed / this.duration);
        Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * distance;

        this.Target.position = basePosition + offset;
        this.lastOffset = offset;
        this.hasReferencePoint = false;
    }
}
