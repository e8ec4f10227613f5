/*
 * Shows a soldier's training count inside the same [ffbc00] color tag that
 * UISoldierParameterControl uses for base values, and opens the training description popup from
 * the about button.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public class UITrainingCount : MonoBehaviour
{
    [SerializeField, Tooltip("Label that displays training count.")]
    private UILabel trainingCountLabel;

    [SerializeField, Tooltip("Button that invokes popup with information about this field.")]
    private UITransparentEventButton aboutButton;

    #region UnityMessages

    private void Start()
    {
        // Subscribed in Start, so about clicks are handled only once Start has run.
        aboutButton.Click += AboutButton_Click;
    }

    #endregion // UnityMessages

    #region Public

    public void Setup(int trainingCount)
    {
        // The count is written straight after the color tag with no separator.
        trainingCountLabel.text = string.Format("{0}{1}", "[ffbc00]", trainingCount);
    }

    #endregion // Public

    #region Event’s behavior

    private void AboutButton_Click()
    {
        PopupManager.ShowSoldierTrainingDescription();
    }

    #endregion // Event’s behavior
}
