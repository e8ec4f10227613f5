using UnityEngine;

/// <summary>
/// Sets the distances of the scene's fog from one normalized value: 0 puts the fog at its nearest
/// distances, 1 at its farthest. The change is smoothed over a few frames.
/// </summary>
public sealed class CameraFogDistanceSmoothSetup : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Fog start distance at the normalized value 0.")]
    private float nearStartDistance = 10f;

    [SerializeField]
    [Tooltip("Fog end distance at the normalized value 0.")]
    private float nearEndDistance = 40f;

    [SerializeField]
    [Tooltip("Fog start distance at the normalized value 1.")]
    private float farStartDistance = 60f;

    [SerializeField]
    [Tooltip("Fog end distance at the normalized value 1.")]
    private float farEndDistance = 150f;

    [SerializeField]
    [Range(0.01f, 1f)]
    [Tooltip("Share of the way to the wanted distances covered each frame.")]
    private float smoothnessFactor = 0.2f;

    private float targetValue;
    private float currentValue;

    /// <summary>
    /// Gets or sets the wanted fog distance, from 0 (nearest) to 1 (farthest).
    /// </summary>
    public float FogDistanceNormalizedValue
    {
        get { return this.targetValue; }
        set { this.targetValue = Mathf.Clamp01(value); }
    }

    private void Start()
    {
        this.currentValue = this.targetValue;
        this.Apply();
    }

    private void Update()
    {
        if (Mathf.Approximately(this.currentValue, this.targetValue))
        {
            return;
        }

        this.currentValue = Mathf.Lerp(this.currentValue, this.targetValue, this.smoothnessFactor);
        if (Mathf.Abs(this.currentValue - this.targetValue) < 0.001f)
        {
            this.currentValue = this.targetValue;
        }

        this.Apply();
    }

    private void Apply()
    {
        RenderSettings.fogStartDistance = Mathf.Lerp(this.nearStartDistance, this.farStartDistance, this.currentValue);
        RenderSettings.fogEndDistance = Mathf.Lerp(this.nearEndDistance, this.farEndDistance, this.currentValue);
    }
}
