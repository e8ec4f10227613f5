/*
 * Stores feature switches in a ScriptableSingleton asset, labelled for the inspector with
 * FieldName and Tooltip attributes. Only IsTouchForceEnabled returns its serialized field. The
 * tutorial and Android binary-splitting properties always return true, and animated UI transitions
 * and camera parallax always return false, whatever the asset holds.
 */
using UnityEngine;
using Tutorial;

public sealed class FeatureConfiguration : ScriptableSingleton<FeatureConfiguration>
{
    [SerializeField]
    [FieldName("Animated UI transitions")]
    [Tooltip("Value indicating whether the UI transitions should be animated.")]
    private bool isAnimatedUITransitions;

    [Tooltip("Value indicating whether the tutorial is enabled or not.")]
    [SerializeField]
    [FieldName("Tutorial")]
    private bool isTutorialEnabled = true;

    [Tooltip("Value indicating whether the camera parallax is enabled or not.")]
    [SerializeField]
    [FieldName("Camera parallax")]
    private bool isCameraParallaxEnabled = true;

    [Tooltip("Value indicating whether the touch force is enabled or not.")]
    [SerializeField]
    [FieldName("Force touch")]
    private bool isTouchForceEnabled = true;

    [SerializeField]
    [FieldName("Android binary splitting")]
    [Tooltip("Value indicating whether the splitting of android application binary is required for correct work.")]
    private bool isAndroidBinarySplittingRequired = true;

    public bool IsTutorialEnabled
    {
        get
        {
            return true;
        }
    }

    public bool IsAndroidBinarySplittingRequired
    {
        get
        {
            return true;
        }
    }

    public bool IsAnimatedUITransitions
    {
        get
        {
            return false;
        }
    }

    public bool IsCameraParallaxEnabled
    {
        get
        {
            return false;
        }
    }

    public bool IsTouchForceEnabled
    {
        // This is the one switch that follows the asset value; its field defaults to true.
        get
        {
            return isTouchForceEnabled;
        }
    }
}
