/*
 * Switches a set of widgets between an enabled and a disabled look, setting each widget's color
 * and, for labels, the text effect. A new IsActive value is applied at once.
 */
using UnityEngine;

public class UIWidgetsAppearanceSwitcher : MonoBehaviour
{
    /// <summary>
    /// Starts true, but UpdateState runs only in the setter, so the widgets keep their editor look
    /// until IsActive is first assigned.
    /// </summary>
    private bool isActive = true;

    [SerializeField]
    private UIWidget[] innerWidgets;
    [SerializeField]
    private Color enabledWidgetColor = Color.white;
    [SerializeField]
    private Color diabledWidgetColor = Color.grey;
    [SerializeField]
    private UILabel.Effect enabledLabelEffect = UILabel.Effect.Outline;
    [SerializeField]
    private UILabel.Effect disabledLabelEffect = UILabel.Effect.None;

    public virtual bool IsActive
    {
        get
        {
            return this.isActive;
        }
        set
        {
            this.isActive = value;
            UpdateState();
        }
    }

    private void UpdateState()
    {
        foreach (var innerWidget in innerWidgets)
        {
            innerWidget.color = isActive ? enabledWidgetColor : diabledWidgetColor;

            // Only UILabel widgets have their effect switched; all other widgets change color
            // only.
            var label = innerWidget as UILabel;
            if (label != null)
            {
                label.effectStyle = isActive ? enabledLabelEffect : disabledLabelEffect;
            }
        }
    }
}
