/*
 * Handles notifications on Android through two native bridges. Local notifications are scheduled
 * with EtceteraAndroid, while remote registration, tags, history and the proxy's own local
 * notifications go through one Java proxy object. Each scheduled local notification is tracked
 * twice: in a dictionary from the notification object to its native id for this session, and in an
 * id list persisted as JSON in PlayerPrefs so ids from earlier runs can still be cancelled. The
 * constructor loads the saved ids and then sets up the proxy. Cancelling everything clears the
 * proxy's notifications, all EtceteraAndroid notifications, the bound ones, and finally the saved
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class AndroidPushNotificationService : IPushNotificationService
{
    private const string CREATED_LOCAL_NOTIFICATIONS_KEY = "CreatedLocalNotifications"; 
    private const string ICON_NAME = "pw_notification";
    private const int LOCAL_NOTIFICATION_DEFAULT_COUNT = 4;
    /// <summary>
    /// Keyed by the notification object; only notifications scheduled by this instance during this
    /// run are held here.
    /// </summary>
    private readonly Dictionary<ScheduledPushNotification, int> scheduledBoundNotifications = new Dictionary<ScheduledPushNotification, int>(LOCAL_NOTIFICATION_DEFAULT_COUNT);

    /// <summary>
    /// Static, so the proxy is created once and shared by every instance in the process.
    /// </summary>
    private static AndroidJavaObject pushwoosh = null;

    private GameObject receiverGameObject;
    private List<int> localNotifications;

    private string deviceToken;

    public AndroidPushNotificationService(GameObject receiverGameObject)
    {
        AssertUtils.NotNull(receiverGameObject, "receiverGameObject");
        this.receiverGameObject = receiverGameObject;
        // Saved ids are read before the proxy is set up, so localNotifications is assigned before
        // anything can add to it.
        ReadSavedLocalNotifications();
        InitPushwoosh();
    }

    public event Action<string> DeviceTokenReceived;

    public string DevicePushToken
    {
        get
        {
            return getPushToken();
        }
    }

    public string PushWooshHardwareId
    {
        get
        {
            return getPushwooshHWID();
        }
    }

    public string DefaultSoundName
    {
        get
        {
            // Returns null, so no default sound name is offered on this platform.
            return null;
        }
    }

    public void ScheduleLocalNotification(ScheduledPushNotification notification)
    {
        if (!notification.IsLocal)
        {
            return;
        }

        // The cast truncates fractional seconds: 90.7 seconds from now becomes a delay of 90.
        long delayInSeconds = (long)notification.TimeFromNow.TotalSeconds;
        string ticker = notification.NotificationMessage;
        string body = "";
        string message = notification.NotificationMessage;
        string group = "";

        // The message text is used as both the ticker and the message, with an empty body and
        // group. The returned id is what cancellation needs later.
        int id = EtceteraAndroid.scheduleNotification(delayInSeconds, ticker, body, message, group, ICON_NAME, null, -1);
        // Dictionary.Add throws ArgumentException if the same notification is scheduled twice
        // without being cancelled. The id is also appended to the persisted list.
        scheduledBoundNotifications.Add(notification, id);
        AddLocalNotificationsInPrefs(id);
    }

    public void RegisterForRemoteNotifications()
    {
        registerForPushNotifications();
        Logger.Log("PushWoosh initiated registration for remote notification PWHWID:"+ getPushwooshHWID(), LogTags.PUSH_NOTIFICATIONS);
        Debug.Log(getPushToken());
    }

    public void UnregisterForRemoteNotifications()
    {
        unregisterForPushNotifications();
    }

    public void CancelAndClearAllNotifications()
    {
        CancelAllLocalNotifications();
         clearNotificationCenter();
    }

    public void CancelLocalNotification(ScheduledPushNotification notification)
    {
        int id;
        // A notification not scheduled by this instance during this run throws ArgumentException,
        // even if its id is among the saved ones.
        if (!scheduledBoundNotifications.TryGetValue(notification, out id))
        {
            throw new ArgumentException(string.Format("Specified notification is not bound with native one."));
        }

        // The binding is removed, but the id stays in the persisted list until
        // RemoveSavedNotifications clears it.
        scheduledBoundNotifications.Remove(notification);

        EtceteraAndroid.cancelNotification(id);
    }

     public void SetReceiverState(string key, bool value)
     {
         Logger.Log(string.Format("Called stub method SetReceiverState with key: {0} and value {1}", key, value), LogTags.PUSH_NOTIFICATIONS);
         // The flag is stored as an integer tag: true becomes 1 and false becomes 0.
         setIntTag(key, value ? 1 : 0);
     }

    private void InitPushwoosh()
    {
        // Later instances skip setup entirely, so the listener name stays the GameObject of the
        // first instance that created the proxy.
        if (pushwoosh != null)
        {
            return; 
        }

        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.arellomobile.android.push.PushwooshProxy"))
        { 
            pushwoosh = cls_UnityPlayer.CallStatic<AndroidJavaObject>("instance");
        }

        pushwoosh.Call("setListenerName", receiverGameObject.name);

        setMultiNotificationMode();
    }

    public void setIntTag(string tagName, int tagValue)
    {
        pushwoosh.Call("setIntTag", tagName, tagValue);
    }

    public void registerForPushNotifications()
    {
        pushwoosh.Call("registerForPushNotifications");
    }

    public void unregisterForPushNotifications()
    {
        pushwoosh.Call("unregisterFromPushNotifications");
    }

    public void setStringTag(string tagName, string tagValue)
    {
        pushwoosh.Call("setStringTag", tagName, tagValue);
    }

    public void setListTag(string tagName, List<object> tagValues)
    {
        // The values are collected into a Java TagValues object before the single setListTag call.
        AndroidJavaObject tagValuesArray = new AndroidJavaObject("com.arellomobile.android.push.TagValues");
        foreach (object tagValue in tagValues)
        {
            tagValuesArray.Call("addValue", tagValue);
        }
        pushwoosh.Call("setListTag", tagName, tagValuesArray);
    }

    public string[] getPushHistory()
    {
        AndroidJavaObject values = pushwoosh.Call<AndroidJavaObject>("getPushHistory");
        // A zero raw pointer means the proxy returned null, so an empty array is returned instead
        // of converting.
        if (values.GetRawObject().ToInt32() == 0)
        {
            return new string[0];
        }
        string[] results = AndroidJNIHelper.ConvertFromJNIArray<string[]>(values.GetRawObject());
        values.Dispose();
        return results;
    }

    public void clearPushHistory()
    {
        pushwoosh.Call("clearPushHistory");
    }

    public void sendLocation(double lat, double lon)
    {
        pushwoosh.Call("sendLocation", lat, lon);
    }

    public void startTrackingGeoPushes()
    {
        pushwoosh.Call("startTrackingGeoPushes");
    }

    public void stopTrackingGeoPushes() 
    {
        pushwoosh.Call("stopTrackingGeoPushes");
    }

    public void startTrackingBeaconPushes()
    {
        pushwoosh.Call("startTrackingBeaconPushes");
    }

    public void stopTrackingBeaconPushes()
    {
        pushwoosh.Call("stopTrackingBeaconPushes");
    }

    public void setBeaconBackgroundMode(bool backgroundMode)
    {
        pushwoosh.Call("setBeaconBackgroundMode", backgroundMode);
    }


    public void clearLocalNotifications()
    {
       pushwoosh.Call("clearLocalNotifications");
    }

    public void clearNotificationCenter()
    {
        pushwoosh.Call("clearNotificationCenter");
    }

    public int scheduleLocalNotification(string message, int seconds)
    {
        // Ids scheduled through the proxy are not added to the persisted list;
        // clearLocalNotifications is what removes them during a full cancel.
        return pushwoosh.Call<int>("scheduleLocalNotification", message, seconds);
    }

    public int scheduleLocalNotification(string message, int seconds, string userdata)
    {
        return pushwoosh.Call<int>("scheduleLocalNotification", message, seconds, userdata);
    }

    public void clearLocalNotification(int id)
    {
        pushwoosh.Call("clearLocalNotification", id);
    }

    public void setMultiNotificationMode()
    {
        pushwoosh.Call("setMultiNotificationMode");
    }

    public void setSimpleNotificationMode()
    {
        pushwoosh.Call("setSimpleNotificationMode");
    }

    public void setSoundNotificationType(int soundNotificationType)
    {
        pushwoosh.Call("setSoundNotificationType", soundNotificationType);
    }

    public void setVibrateNotificationType(int vibrateNotificationType)
    {
        pushwoosh.Call("setVibrateNotificationType", vibrateNotificationType);
    }

    public void setLightScreenOnNotification(bool lightsOn)
    {
        pushwoosh.Call("setLightScreenOnNotification", lightsOn);
    }

    public void setEnableLED(bool ledOn)
    {
        pushwoosh.Call("setEnableLED", ledOn);
    }

    public string getPushToken()
    {
        return pushwoosh.Call<string>("getPushToken");
    }

    public string getPushwooshHWID()
    {
        return pushwoosh.Call<string>("getPushwooshHWID");
    }

    private void CancelAllLocalNotifications()
    {
        clearLocalNotifications();
        EtceteraAndroid.cancelAllNotifications();
        // Keys are copied to an array first because CancelLocalNotification removes each entry
        // from the dictionary, which would break enumeration of the live key collection.
        var scheduledNotifications = scheduledBoundNotifications.Keys.ToArray();

        foreach (var scheduledNotification in scheduledNotifications)
        {
            CancelLocalNotification(scheduledNotification);
        }

        scheduledBoundNotifications.Clear();

        // Finally cancels every id saved in PlayerPrefs, which covers notifications from earlier
        // runs, and writes back the emptied list.
        RemoveSavedNotifications();
    }

    private void RemoveSavedNotifications()
    {
        foreach (int id in localNotifications)
        {
            EtceteraAndroid.cancelNotification(id);
        }

        localNotifications.Clear();
        SaveLocalNotifications();
    }

    private void AddLocalNotificationsInPrefs(int id)
    {
        localNotifications.Add(id);
        SaveLocalNotifications();
    }

    private void ReadSavedLocalNotifications()
    {
        // PlayerPrefs.GetString returns an empty string when the key is absent, which leads to a
        // new empty list.
        string data = PlayerPrefs.GetString(CREATED_LOCAL_NOTIFICATIONS_KEY);

        if (!string.IsNullOrEmpty(data))
        {
            JSONSerializer jsonSerializer = new JSONSerializer();
            localNotifications = jsonSerializer.Deserialize<List<int>>(data);
        }
        else
        {
            localNotifications = new List<int>();
        }
    }

    private void SaveLocalNotifications()
    {
        JSONSerializer jsonSerializer = new JSONSerializer();
        
        // The whole id list is serialized again and stored on every change.
        string data = jsonSerializer.Serialize(localNotifications);
        PlayerPrefs.SetString(CREATED_LOCAL_NOTIFICATIONS_KEY, data);
    }
}
