/*
 * Moves this object's local position around its starting point by a shift taken from the first
 * supported provider, easing toward the target every frame. Shifting happens only after
 * SetEnabled(true), which also activates that provider; while disabled the target is the starting
 * point itself, so the object drifts back. An optional OnGUI panel lets smoothness and the
 * per-axis bounds be tuned live.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary> Helper, that applies the specified shift over the original game object. Shift strength is depended on the device gyroscope rotation. </summary>
public sealed class GameObjectBoundedShifter : MonoBehaviour
{
    #region Inspector variables

    /// <summary> Vector defining the maximal shifting offset for each axis. </summary>
    [SerializeField]
    [Tooltip("Vector defining the maximal shifting offset for each axis.")]
    private Vector2 maxShiftAmount = new Vector2(0.1f, 0.08f);

    /// <summary> Factor of the acceleration output delta apply, defining the smoothness of shifting. </summary>
    [SerializeField]
    [Range(1, 10)]
    [Tooltip("Factor of the acceleration output delta apply, defining the smoothness of shifting.")]
    private float smoothnessFactor = 6f;

    /// <summary> Array of shift providers, sorted by priority. First supported will be used. </summary>
    [SerializeField]
    [Tooltip("Array of shift providers, sorted by priority. First supported will be used.")]
    private GameObjectShiftProvider[] shiftProviders; 

    [SerializeField]
    [Tooltip("Value indicating whether the debug is enabled.")]
    private bool isDebugEnabled = true;

    #endregion

    /// <summary>
    /// Stays null when no provider reports support; Update and SetEnabled then skip it.
    /// </summary>
    private GameObjectShiftProvider shiftProvider;
    private Vector3 referencePoint;
    private bool isEnabled;

    private void Awake()
    {
        // Signs are dropped so each bound is a magnitude.
        maxShiftAmount = new Vector2(Mathf.Abs(maxShiftAmount.x), Mathf.Abs(maxShiftAmount.y));

        referencePoint = transform.localPosition;
       
        // Array order is priority: the first supported provider wins.
        foreach (var provider in shiftProviders)
        {
            if (provider.IsSupported)
            {
                shiftProvider = provider;
                break;
            }
        }
    }

    private void Update()
    {
        Vector3 shift = Vector3.zero;
         
        if (isEnabled)
        {
            if (shiftProvider)
            {
                shift = shiftProvider.GetShiftAmount(maxShiftAmount);
            }
        }

        // The Lerp factor is deltaTime * smoothnessFactor: at 60 FPS with 6 it is 0.1, covering a
        // tenth of the remaining distance per frame. The Vector2 shift becomes a Vector3 with z 0.
        transform.localPosition = Vector3.Lerp(transform.localPosition, referencePoint + shift, Time.deltaTime * smoothnessFactor);
    }

    private void OnGUI()
    {
        if (isEnabled && isDebugEnabled)
        {
            GUI.BeginGroup(new Rect(0, (Screen.height / 2) - 100, 600, 240));
            smoothnessFactor = DrawSlider(new Rect(0, 0, 600, 80), "Smoothness:", smoothnessFactor, 1, 10);
            
            var x = DrawSlider(new Rect(0, 80, 600, 80), "X:", maxShiftAmount.x, 0.05f, 0.2f);
            var y = DrawSlider(new Rect(0, 160, 600, 80), "Y:", maxShiftAmount.y, 0.05f, 0.2f);           
            GUI.EndGroup();

            // The slider values replace maxShiftAmount on every GUI pass while the panel shows.
            maxShiftAmount = new Vector3(x, y);
        }
    }

    /// <summary>
    /// The flag is stored even without a provider, but only a present provider is activated or
    /// deactivated.
    /// </summary>
    public void SetEnabled(bool isEnabled)
    {
        this.isEnabled = isEnabled;

        if (shiftProvider)
        {
            if (isEnabled)
            {
                shiftProvider.Activate();
            }
            else
            {
                shiftProvider.Deactivate();
            }
        }
    }

    private float DrawSlider(Rect groupRect, string name, float value, float min, float max)
    {
        GUI.BeginGroup(groupRect);
        GUI.Label(new Rect(0, 0, 70, groupRect.height), name);
        value = GUI.HorizontalSlider(new Rect(70, 0, 450, groupRect.height), value, min, max);
        GUI.Label(new Rect(520, 0, 80, groupRect.height), value.ToString(CultureInfo.InvariantCulture));
        GUI.EndGroup();
        return value;
    }
}
