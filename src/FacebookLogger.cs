/*
 * Translates the game's own event enum into Facebook SDK app event names and sends each through
 * FB.LogAppEvent, with one enum value producing two events.
 */
using Facebook.Unity;

using Debug = UnityEngine.Debug;

/// <summary>
/// Integration with facebook internal events logging.
/// </summary>
/// <remarks>
/// Thanks to: https://developers.facebook.com/docs/unity/reference/current/FB.LogAppEvent.
/// </remarks>
public class FacebookLogger
{
    /// <summary>
    /// Defines active facebook event name.
    /// </summary>
    public enum FacebookEventName
    {
        AcitvateApp,
        TutorialComplete,
        InAppPurchase,

        Engaged
    }

    public void LogFacebookEvent(FacebookEventName eventName)
    {
        // Stays null for a value outside the four cases, so the guard below sends nothing rather
        // than an empty name.
        string internalEventName = null;

        switch (eventName)
        {
            case FacebookEventName.AcitvateApp:
            {
                internalEventName = "fb_mobile_activate_app";
                break;
            }

            case FacebookEventName.TutorialComplete:
            {
                internalEventName = "fb_mobile_tutorial_completion";
                break;
            }

            case FacebookEventName.InAppPurchase:
            {
                internalEventName = "fb_mobile_purchase";
                break;
            }

            case FacebookEventName.Engaged:
            {
                internalEventName = "Engaged";
                // Engaged sends the achievement-unlocked standard event first, and then the custom
                // "Engaged" event goes out below.
                FB.LogAppEvent("fb_mobile_achievement_unlocked");
                break;
            }
                
        }

        if (!string.IsNullOrEmpty(internalEventName))
        {
            FB.LogAppEvent(internalEventName);
        }
    }
}
