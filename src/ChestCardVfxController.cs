/*
 * Sets up and triggers a card's visual effects from its visualization settings in response to two
 * animation events. Awake subscribes to the events, and Setup must have run before either event
 * arrives, since both handlers read the stored settings. When the card front appears, glow and
 * bleach are shown and the twist played; when the card is brought in, glow, bleach and flash are
 * played, and the flash also plays a sound. The glow and flash effects are picked by type, and a
 * None type yields null, so those steps are skipped.
 */
using UnityEngine;

public class ChestCardVfxController : MonoBehaviour
{
    [Tooltip("Special glow of a card background.")]
    [SerializeField]
    private ChestCardVfx epicBackgroundGlow;
    [Tooltip("Ordinary glow of a card background.")]
    [SerializeField]
    private ChestCardVfx ordinaryBackgroundGlow;
    [SerializeField]
    [Tooltip("Special flash of a card foreground.")]
    private ChestCardVfx epicCardFlash;
    [SerializeField]
    [Tooltip("Ordinary flash of a card foreground.")]
    private ChestCardVfx ordinaryCardFlash;
    [Tooltip("Card bleach VFX.")]
    [SerializeField]
    private ChestCardVfx cardBleach;
    [Tooltip("Card twist VFX.")]
    [SerializeField]
    private ChestCardVfx cardTwist;
    [Tooltip("Component responsible for receiving animation events.")]
    [SerializeField]
    private ChestCardAnimationEventsReceiver animationEventsReceiver;

    /// <summary>
    /// Null until Setup is called.
    /// </summary>
    private ChestCardVisualizationSettings visualizationSettings;
    private ChestCardVfx glowVfx;
    private ChestCardVfx flashVfx;

    public void Setup(ChestCardVisualizationSettings visualizationSettings)
    {
        this.visualizationSettings = visualizationSettings;
        glowVfx = GetCardGlow();

        if (glowVfx != null)
        {
            glowVfx.SetTargetColor(visualizationSettings.VfxColor);
            // With bleach, the glow starts white; without it, it starts at VfxColor. Its target is
            // VfxColor either way.
            glowVfx.SetColor(visualizationSettings.HasBleach ? Color.white : visualizationSettings.VfxColor);
        }

        flashVfx = GetCardFlash();
        if (flashVfx != null)
        {
            // The flash always starts white and has VfxColor as its target.
            flashVfx.SetColor(Color.white);
            flashVfx.SetTargetColor(visualizationSettings.VfxColor);
        }

        if (visualizationSettings.HasTwist)
        {
            var color = visualizationSettings.VfxColor;
            // The twist target keeps the settings' hue at zero alpha.
            color.a = 0.0f;
            cardTwist.SetTargetColor(color);
        }
    }

    private void Awake()
    {
        // Handlers are attached once, so repeated Setup calls only change what they read.
        animationEventsReceiver.CardBroughtIn += AnimationEventsReceiver_CardBroughtIn;
        animationEventsReceiver.CardFrontAppeared += AnimationEventsReceiver_CardFrontAppeared;
    }

    private void AnimationEventsReceiver_CardFrontAppeared()
    {
        // Shows the glow here; PlayGlow runs later, when the card is brought in.
        if (visualizationSettings.GlowType != ChestCardVisualizationSettings.VFXType.None)
        {
            ShowGlow();
        }

        if (visualizationSettings.HasBleach)
        {
            ShowBleach();
        }

        if (visualizationSettings.HasTwist)
        {
            PlayTwist();
        }
    }

    private void AnimationEventsReceiver_CardBroughtIn()
    {
        if (visualizationSettings.GlowType != ChestCardVisualizationSettings.VFXType.None)
        {
            PlayGlow();
        }

        if (visualizationSettings.HasBleach)
        {
            PlayBleach();
        }

        // The flash runs only on bring-in, never when the front appears.
        if (visualizationSettings.FlashType != ChestCardVisualizationSettings.VFXType.None)
        {
            PlayFlash();
        }
    }

    private void ShowGlow()
    {
        if (glowVfx != null)
        {
            glowVfx.Show();
        }
    }

    private void ShowBleach()
    {
        cardBleach.Show();
    }

    private void PlayGlow()
    {
        if (glowVfx != null)
        {
            glowVfx.Play();
        }
    }

    private void PlayFlash()
    {
        if (flashVfx != null)
        {
            flashVfx.Play();
            // The sound plays only when a flash effect was found.
            PlayFlashSfx();
        }
    }

    private void PlayBleach()
    {
        cardBleach.Play();
    }

    private void PlayTwist()
    {
        cardTwist.Play();
    }

    private void PlayFlashSfx()
    {
        // An Epic flash plays caseReward1; any other type plays caseReward2.
        AudioController.Instance.PlayUISfx(visualizationSettings.FlashType ==
            ChestCardVisualizationSettings.VFXType.Epic ? AudioKeys.UISfx.caseReward1 : AudioKeys.UISfx.caseReward2);
    }

    private ChestCardVfx GetCardGlow()
    {
        switch (visualizationSettings.GlowType)
        {
            case ChestCardVisualizationSettings.VFXType.None:
                return null;
            case ChestCardVisualizationSettings.VFXType.Ordinary:
                return ordinaryBackgroundGlow;
            case ChestCardVisualizationSettings.VFXType.Epic:
                return epicBackgroundGlow;
            // Unknown types act like None, so that effect is skipped.
            default:
                return null;
        }        
    }

    private ChestCardVfx GetCardFlash()
    {
        switch (visualizationSettings.FlashType)
        {
            case ChestCardVisualizationSettings.VFXType.None:
                return null;
            case ChestCardVisualizationSettings.VFXType.Ordinary:
                return ordinaryCardFlash;
            case ChestCardVisualizationSettings.VFXType.Epic:
                return epicCardFlash;
            default:
                return null;
        }
    }
}
