/*
 * Chooses a uniform scale from the screen's aspect ratio. It interpolates between the three
 * inspector scales set for 4:3, 3:2 and 16:9, and clamps to the first or last scale outside that
 * span. UpdateScale applies the result to all three axes once, then ignores later calls unless
 * force is true.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This component changes object scale according to current aspect ratio of the screen.
/// Especially useful when we need to show some non-responsive object like progress HUD.
/// </summary>
public class UIScaleController : MonoBehaviour
{
    private const float RATIO_4_3 = 1.3333334f;
    private const float RATIO_3_2 = 1.5f;
    private const float RATIO_16_10 = 1.6f;
    private const float RATIO_5_3 = 1.6666666f;
    private const float RATIO_16_9 = 1.7777778f;

    [SerializeField]
    protected float scale4_3 = 1f;

    [SerializeField]
    protected float scale3_2 = 1f;

    [SerializeField]
    protected float scale16_9 = 1f;

    private float scale = 1f;
    
    #region Properties

    public float Scale
    {
        get
        {
            return this.scale;
        }

        private set
        {
            this.scale = value;
        }
    }

    public bool IsScaleUpdated
    {
        get; private set;
    }

    #endregion

#region MonoBehaviour callbacks

    protected void Start()
    {
        this.UpdateScale(false);
    }

#endregion

    public void UpdateScale(bool force = false)
    {
        if (this.IsScaleUpdated && !force) {
            return;
        }

        Logger.Log("Use UI scale controller on GameObject: " + this.gameObject.name, "UI_SCALER", LogLevel.DEBUG);
        this.IsScaleUpdated = true;

        this.Scale = this.CalculateScale();
        this.transform.localScale = new Vector3(this.Scale, this.Scale, this.Scale);
    }

    private float CalculateScale()
    {
        // The two arrays are parallel and must keep the same length and order, with ratios
        // ascending.
        float[] aspectRatios = this.GetSupportedAspectRatios();
        float[] aspectRatioScales = this.GetAspectRatioScales();

        float currentAspectRatio = (float)Screen.width / (float)Screen.height;
        Logger.Log(string.Format("Screen.width = {0}, Screen.height = {1}, AspectRation = {2}", Screen.width, Screen.height, currentAspectRatio), "UI_SCALER", LogLevel.DEBUG);

        // Ratios narrower than 4:3 clamp to scale4_3.
        if (currentAspectRatio < aspectRatios[0]) {
            Logger.LogWarning(string.Format("Aspect ration {0} is smaller than the smallest supported one {1}", currentAspectRatio, aspectRatios[0]), "UI_SCALER");
            return aspectRatioScales[0];
        }

        // Each adjacent pair of ratios forms a range. For example, a ratio of 1.4 lies between 4:3
        // and 3:2, giving alpha (1.4 − 1.3333) / 0.1667 = 0.4 and a result of scale4_3 + 0.4 ×
        // (scale3_2 − scale4_3).
        for (int i = 0; i < aspectRatios.Length - 1; i++) {
            float leftRatio = aspectRatios[i];
            float rightRatio = aspectRatios[i + 1];

            if (this.IsValueBetweenRange(currentAspectRatio, leftRatio, rightRatio)) {
                float lerpedScale = this.LerpValueOnRange(currentAspectRatio, leftRatio, rightRatio, aspectRatioScales[i], aspectRatioScales[i + 1]);
                Logger.Log(string.Format("Aspect ration {0} is in the range between {1} and {2}. Lerp to {3}", currentAspectRatio, leftRatio, rightRatio, lerpedScale), "UI_SCALER", LogLevel.DEBUG);
                return lerpedScale;
            }
        }

        Logger.Log(string.Format("Scale to max supported aspect ration {0}", aspectRatios[aspectRatioScales.Length - 1]), "UI_SCALER", LogLevel.DEBUG);
        // Any ratio wider than 16:9 uses scale16_9.
        return aspectRatioScales[aspectRatioScales.Length - 1];
    }

    private float LerpValueOnRange(float value, float left, float right, float leftScale, float rightScale)
    {
        float range = right - left;
        float alpha = (value - left) / range;
        float lerpedScale = Mathf.Lerp(leftScale, rightScale, alpha);

        return lerpedScale;
    }

    private bool IsValueBetweenRange(float value, float left, float right)
    {
        // Comparing truncated thousandths lets a ratio like 1920/1080 match the 16:9 boundary
        // despite float error, because both values become 1777.
        return ((int)(value * 1000) >= (int)(left * 1000) && (int)(value * 1000) <= (int)(right * 1000));
    }

    private float[] GetSupportedAspectRatios()
    {
        var ratios = new List<float>()
        {
            RATIO_4_3, RATIO_3_2, RATIO_16_9
        };

        return ratios.ToArray();
    }

    private float[] GetAspectRatioScales()
    {
        var scales = new List<float>()
        {
            this.scale4_3, this.scale3_2, this.scale16_9
        };

        return scales.ToArray();
    }
}
