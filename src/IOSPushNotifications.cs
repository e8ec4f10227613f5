/*
 * Empty placeholder: its constructor and badge reset method do nothing.
 */
using UnityEngine;

public class IOSPushNotifications
{
    public IOSPushNotifications()
    {
    }

    public static void ResetAppIconBadgeNumber()
    {
    }
}
