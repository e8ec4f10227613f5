/*
 * Fills the two labels for one room improvement parameter: the name, and a value text made of the
 * current value and then the increase, each preceded by its own color tag. The two-argument
 * overload passes an empty increase, so only the current value shows.
 */
using UnityEngine;

public class RoomImprovementParameterView : MonoBehaviour
{
    [Tooltip("Label, showing the name of the improvement's parameter.")]
    [SerializeField]
    private UILabel improvementNameLabel;

    [SerializeField]
    [Tooltip("Label, showing the parameter's value after room improvement's upgrade.")]
    private UILabel improvementValueLabel;
    
    public void Initialize(string improvementParameterName, string parameterCurrentValue, string parameterIncreaseValue)
    {
        improvementNameLabel.text = improvementParameterName;
        // With "10" and "+5", the label text becomes "[ffbc00]10[00b40d]+5".
        improvementValueLabel.text = string.Format("[ffbc00]{0}[00b40d]{1}", parameterCurrentValue, parameterIncreaseValue);
    }

    public void Initialize(string improvementParameterName, string parameterCurrentValue)
    {
        Initialize(improvementParameterName, parameterCurrentValue, string.Empty);
    }
}
