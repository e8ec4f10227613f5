/*
 * Shows one base parameter of a soldier: the value, plus a signed bonus or penalty with its own
 * color tag, and optionally a pulse of the icon. The pulse is a coroutine started by name that
 * grows the icon to 1.15 times its size and back, twice. The about button opens the description
 * popup for the configured parameter.
 */
using System.Collections;
using Dranera.PocketTroopers.Utils;
using UnityEngine;
using Dranera.PocketTroopers.Common;

public class UISoldierParameterControl : UIWidgetContainer
{
    /// <summary>
    /// Length in seconds of each grow or shrink phase; TIMEOUT_DURATION is the pause after each
    /// phase.
    /// </summary>
    private const float ANIM_DURATION = 0.08f;
    private const float TIMEOUT_DURATION = 0.02f;

    [SerializeField]
    private UILabel valueLabel;

    [SerializeField]
    private UITransparentEventButton aboutButton;
    
    [SerializeField]
    private UISprite parameterIcon;

    [SerializeField]
    private BaseParameter parameterType;

    /// <summary>
    /// Captured once in Start and used both as the resting scale and as the base of the 1.15 pulse.
    /// </summary>
    private Vector3 statIconOriginalScale;

    #region UnityMessages
    
    private void Start()
    {
        statIconOriginalScale = parameterIcon.transform.localScale;
        aboutButton.Click += AboutButton_Click;
    }
    
    #endregion // UnityMessages

    public void UpdateBaseParameter(int parameterValue, int additionalValue, bool animate)
    {
        if (additionalValue != 0)
        {
            // The base value gets one color tag and the extra value a second tag chosen by its
            // sign; the "+#;-#;0" format gives values such as "+3" or "-2", so a value of 12 with
            // 3 extra gives "[ffbc00]12 [00b40d]+3".
            valueLabel.text = string.Format("{0}{1} {2}{3}", "[ffbc00]", parameterValue, additionalValue > 0 ? "[00b40d]" : "[ff0000]", additionalValue.ToString("+#;-#;0"));
        }
        else
        {
            valueLabel.text = string.Format("{0}{1}", "[ffbc00]", parameterValue);
        }

        if (animate)
        {
            // The running pulse is stopped and the scale is reset first, so an interrupted pulse
            // does not leave the icon enlarged and the new one starts from the resting scale.
            StopCoroutine("StatUpCoroutine");
            ResetStatUpEffect();
            StartCoroutine("StatUpCoroutine");
        }
    }

    private void ResetStatUpEffect()
    {
        parameterIcon.transform.localScale = statIconOriginalScale;
    }

    #region Children
    
    private void AboutButton_Click()
    {
        PopupManager.ShowSoldierStatDescription(this.parameterType);
    }
    
    private IEnumerator StatUpCoroutine()
    {
        // For example, a resting scale of 1 pulses up to 1.15.
        Vector3 animScale = statIconOriginalScale * 1.15f;

        // Two pulses, each about 0.08 + 0.02 + 0.08 + 0.02 = 0.2 seconds plus frame rounding.
        for (int i = 0; i < 2; i++)
        {
            float startTime = Time.time;

            while (Time.time <= startTime + ANIM_DURATION)
            {
                // t runs from 0 toward 1 over ANIM_DURATION; the loop can end before t reaches 1,
                // so the scale is set to the exact target afterwards.
                float t = (Time.time - startTime) / ANIM_DURATION;
                float scaleX = Mathf.SmoothStep(statIconOriginalScale.x, animScale.x, t);
                float scaleY = Mathf.SmoothStep(statIconOriginalScale.y, animScale.y, t);
                float scaleZ = Mathf.SmoothStep(statIconOriginalScale.z, animScale.z, t);
                this.parameterIcon.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                yield return null;
            }

            this.parameterIcon.transform.localScale = animScale;
            yield return new WaitForSeconds(TIMEOUT_DURATION);
            startTime = Time.time;

            while (Time.time <= startTime + ANIM_DURATION)
            {
                float t = (Time.time - startTime) / ANIM_DURATION;
                float scaleX = Mathf.SmoothStep(animScale.x, statIconOriginalScale.x, t);
                float scaleY = Mathf.SmoothStep(animScale.y, statIconOriginalScale.y, t);
                float scaleZ = Mathf.SmoothStep(animScale.z, statIconOriginalScale.z, t);
                this.parameterIcon.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                yield return null;
            }

            this.parameterIcon.transform.localScale = statIconOriginalScale;
            yield return new WaitForSeconds(TIMEOUT_DURATION);
        }

        yield return null;
    }

    #endregion // Children
}
