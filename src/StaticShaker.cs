using UnityEngine;

/// <summary>
/// Shakes an object that stands still around its local position, calming down towards the end of
/// the shake.
/// </summary>
public sealed class StaticShaker : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Transform that shakes; this object's own when empty.")]
    private Transform target;

    [SerializeField]
    [Tooltip("Largest distance of the shake.")]
    private float amplitude = 0.2f;

    private Vector3 restPosition;
    private float duration;
    private float elapsed;

    /// <summary>
    /// Gets a value indicating whether the object shakes.
    /// </summary>
    public bool IsShaking { get; private set; }

    private Transform Target
    {
        get { return this.target != null ? this.target : this.transform; }
    }

    /// <summary>
    /// Shakes the object for the duration; a shake that is on goes on from its rest position.
    /// </summary>
    /// <param name="shakeDuration">Seconds of the shake.</param>
    public void StartShake(float shakeDuration)
    {
        if (!this.IsShaking)
        {
            this.restPosition = this.Target.localPosition;
        }

        this.duration = shakeDuration;
        this.elapsed = 0f;
        this.IsShaking = shakeDuration > 0f;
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
            this.IsShaking = false;
            this.Target.localPosition = this.restPosition;
            return;
        }

        float distance = this.amplitude * (1f - this.elapsed / this.duration);
        Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * distance;
        this.Target.localPosition = this.restPosition + offset;
    }
}
