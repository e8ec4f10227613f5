/*
 * Produces a shift from the device's rotation rate: each call adds the unbiased gyroscope rate,
 * weighted by shiftSpeed, to an accumulated tilt, clamps it to -1..1 per axis and scales it by the
 * given bounds. Activate turns the gyroscope on and resets the tilt; Deactivate turns it off. An
 * optional OnGUI panel shows raw gyroscope data and tunes shiftSpeed.
 */
using System;
using UnityEngine;

public sealed class GyroscopeShiftProvider : GameObjectShiftProvider
{
    private const int MIN_NORMALIZED_TILT = -1;
    private const int MAX_NORMALIZED_TILT = 1;

    #region Inspector variables

    /// <summary> Value defining the speed of shift incrementing. </summary>
    [Tooltip("Value defining the speed of shift incrementing.")]
    [SerializeField]
    private float shiftSpeed = 0.1f;

    [SerializeField]
    [Tooltip("Value indicating whether the debug is enabled.")]
    private bool isDebugEnabled = true;

    #endregion

    /// <summary> Indicates, if current device has OS with gyroscope in general. </summary>
    public override bool IsSupported
    {
        get
        {
            bool isDevicePhone = Application.platform == RuntimePlatform.IPhonePlayer;
            // The editor always counts as supported; otherwise only an iPhone player with a
            // gyroscope does.
            return Application.isEditor || (isDevicePhone && SystemInfo.supportsGyroscope);
        }
    }

    /// <summary>
    /// Accumulated tilt, kept between calls; Activate resets it to zero only when a gyroscope is
    /// present.
    /// </summary>
    private Vector2 currentNormalizedTilt = Vector2.zero;

    public override void Activate()
    {
        if (SystemInfo.supportsGyroscope)
        {
            Input.gyro.enabled = true;
            currentNormalizedTilt = Vector2.zero;
        }
    }

    public override void Deactivate()
    {
        if (SystemInfo.supportsGyroscope)
        {
            Input.gyro.enabled = false;
        }
    }

    public override Vector2 GetShiftAmount(Vector2 shiftBounds)
    {
        if (IsSupported)
        {
            return GetGyroscopeTilt(shiftBounds);
        }

        return Vector2.zero;
    }

    /// <summary> Convert device gyroscope rotation into back and forward translation of the game object. </summary>
    private Vector2 GetGyroscopeTilt(Vector3 shiftBounds)
    {
        Vector3 rawGyroData = Input.gyro.rotationRateUnbiased;

        // Rotation about y moves x (negated) and rotation about x moves y. There is no deltaTime
        // factor, so each call adds a full rate * shiftSpeed step: with shiftSpeed 0.1 and a y
        // rate of -2, x grows by 0.2.
        currentNormalizedTilt += new Vector2(-rawGyroData.y * shiftSpeed, rawGyroData.x * shiftSpeed);

        float normalizedTiltX = Mathf.Clamp(currentNormalizedTilt.x, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        float normalizedTiltY = Mathf.Clamp(currentNormalizedTilt.y, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);

        // Storing the clamped value means a reverse rotation starts pulling the tilt back at once
        // instead of first unwinding any excess; with bounds (0.1, 0.08) the shift never exceeds
        // (0.1, 0.08).
        currentNormalizedTilt = new Vector2(normalizedTiltX, normalizedTiltY);

        return new Vector2(
            shiftBounds.x * currentNormalizedTilt.x,
            shiftBounds.y * currentNormalizedTilt.y);
    }

    private Vector2 GetEditorMouseShift(Vector2 shiftBounds)
    {
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");

        currentNormalizedTilt += new Vector2(mouseX * shiftSpeed, mouseY * shiftSpeed);

        float normalizedTiltX = Mathf.Clamp(currentNormalizedTilt.x, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);
        float normalizedTiltY = Mathf.Clamp(currentNormalizedTilt.y, MIN_NORMALIZED_TILT, MAX_NORMALIZED_TILT);

        currentNormalizedTilt = new Vector2(normalizedTiltX, normalizedTiltY);

        return new Vector2(
            shiftBounds.x * currentNormalizedTilt.x,
            shiftBounds.y * currentNormalizedTilt.y);
    }

    private void OnGUI()
    {
        if (isDebugEnabled)
        {
            GUI.BeginGroup(new Rect(Screen.width - 600, (Screen.height / 2f) - 160, 600, 240));
            GUI.Label(new Rect(0, 0, 600, 80), string.Format("Raw gyro: {0}", Input.gyro.attitude.eulerAngles));
            GUI.Label(new Rect(0, 160, 600, 80), string.Format("Rate: {0}", Input.gyro.rotationRateUnbiased));
            // Lets shiftSpeed be tuned live between 0.01 and 5.
            shiftSpeed = DrawSlider(new Rect(0, 240, 600, 80), "factor:", shiftSpeed, 0.01f, 5);
            GUI.EndGroup();
        }
    }

    private float DrawSlider(Rect groupRect, string name, float value, float min, float max)
    {
        GUI.BeginGroup(groupRect);
        GUI.Label(new Rect(0, 0, 70, groupRect.height), name);
        value = GUI.HorizontalSlider(new Rect(70, 0, 450, groupRect.height), value, min, max);
        GUI.Label(new Rect(520, 0, 80, groupRect.height), value.ToString());
        GUI.EndGroup();
        return value;
    }
}
