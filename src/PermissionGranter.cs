/*
 * Requests Android runtime permissions through a Java plugin class and reports each outcome
 * through the static PermissionGranted event. GrantPermission lazily binds the plugin and the
 * current activity, and reports at once if the permission is already held. Otherwise it shows the
 * plugin's rationale dialog, or opens app settings when a per-permission PlayerPrefs flag records
 * the permission as blocked. PermissionRequestCallbackInternal turns a status string into that
 * flag and the event. After a trip to settings, OnApplicationPause rechecks the permission on
 * resume. askedPermission holds the last requested permission and keys the blocked flag for
 * whichever answer arrives next.
 */
using System;
using UnityEngine;

public class PermissionGranter : MonoBehaviour
{
    /// <summary>
    /// Raised with true when the permission is held or granted, and false when denied, blocked or
    /// the status is unknown. In the editor it is always true.
    /// </summary>
    public static event Action<bool> PermissionGranted;

    public enum AndroidPermission
    {
        /// <summary>
        /// These ints are what the plugin receives, so renumbering changes which permission is
        /// requested.
        /// </summary>
        WRITE_EXTERNAL_STORAGE          = 0,
        GET_ACCOUNTS                    = 1,
        READ_PHONE_STATE                = 2,
    }

    private const string PERMISSION_DENIED  = "PERMISSION_DENIED";
    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_BLOCKED = "PERMISSION_BLOCKED";
    /// <summary>
    /// {0} is filled with the enum name, e.g. PERMISSION_BLOCKED_PREFS_KEY_GET_ACCOUNTS, giving one
    /// stored flag per permission.
    /// </summary>
    private const string PERMISSION_BLOCKED_PREFS_KEY = "PERMISSION_BLOCKED_PREFS_KEY_{0}";
    private const string PERMISSION_GRANTER_OBJECT_NAME = "PermissionGranter";

    // defaults texts
    private const string WRITE_EXTERNAL_STORAGE_PERMISSION_DESCRIPTION_TEXT = "Allow \u200BPocket\u200B \u200BTroops to access storage on your device?'\n'\u200BThis lets you save your army progress and guarantees its integrity after device reboot.'\n'You can always revoke this permission in your device app settings.";
    private const string DESCRIBE_PERMISSION_TITLE = "Give Permission";
    private const string DEFAULT_CONFIRM_BUTTON = "Ok";

    private static AndroidJavaObject activity = null;
    private static bool initialized = false;
    private static PermissionGranter instance = null;
    private static AndroidJavaClass permissionGranterClass = null;
    private static bool isGrantPermissionFromSettingsFlowActive;
    private static AndroidPermission askedPermission;

    private void Awake()
    {
        // A scene-placed instance becomes the static instance; its name is forced to the same
        // fixed name that Initialize gives to an object it creates.
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        if (this.name != PERMISSION_GRANTER_OBJECT_NAME) {
            this.name = PERMISSION_GRANTER_OBJECT_NAME;
        }
    }

    private void OnApplicationPause(bool paused)
    {
        // if permission arsked from app settings flow and app has been returned to paused we need check permission status
        if (!paused && isGrantPermissionFromSettingsFlowActive) {
            isGrantPermissionFromSettingsFlowActive = false;
            // On resume the state is read directly from the plugin. The blocked flag stays set
            // while the permission is still not granted, so the next request goes to settings
            // again.
            bool permissionGranted = IsPermitted(askedPermission);
            PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), !permissionGranted);
            OnPermissionRequestCallback(permissionGranted);
        }
    }

    public static void GrantPermission(AndroidPermission permission)
    {
        // The editor has no Android side, so every request succeeds immediately.
        if (Application.isEditor) {
            OnPermissionRequestCallback(true);
            return;
        }

        if (!initialized) {
            Initialize();
        }

        // Set before any check so that GetPermissionBlockedKey and later callbacks refer to this
        // permission.
        askedPermission = permission;
        if (IsPermitted(permission)) {
            OnPermissionRequestCallback(true);
        } else { 
            // When the blocked flag is stored, the normal dialog is skipped. The app settings
            // screen opens instead, and OnApplicationPause watches for the return.
            if (PlayerPrefsExtensions.GetPlayerPrefsBool(GetPermissionBlockedKey())) {
                isGrantPermissionFromSettingsFlowActive = true;
                string description = GetDescription(permission);
                string title = GetTitle();
                string confirmButton = Loc.GetTranslation("PopupConfirm", "ShowAppSettingsButtonText");
                permissionGranterClass.CallStatic("showAppSettings", activity, title, description, confirmButton);
            } else {
                string description = GetDescription(permission);
                string title = GetTitle();
                string confirmButton = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");
                // A result equal to the key is treated as a missing translation and replaced by
                // the built-in fallback text.
                if (string.Equals(confirmButton, "DefaultConfirmButton"))
                {
                    confirmButton = DEFAULT_CONFIRM_BUTTON;

                }
                permissionGranterClass.CallStatic("grantPermission", activity, (int)permission, title, description, confirmButton);
            }
        }
    }

    public static bool IsPermitted(AndroidPermission permission)
    {
        if (Application.isEditor) {
            return true;
        }

        if (!initialized) {
            Initialize();
        }

        // Outside the editor, the answer comes from the plugin's hasPermission, checked against
        // the cached activity.
        return permissionGranterClass.CallStatic<bool>("hasPermission", activity, (int)permission);
    }

    private static string GetPermissionBlockedKey()
    {
        return string.Format(PERMISSION_BLOCKED_PREFS_KEY, askedPermission);
    }

    private static void Initialize()
    {
        // Creates a holder object when none was placed in a scene, so an instance with the fixed
        // name exists.
        if (instance == null) {
            GameObject go = new GameObject();
            instance = go.AddComponent<PermissionGranter>();
            go.name = PERMISSION_GRANTER_OBJECT_NAME;
        }

        permissionGranterClass = new AndroidJavaClass("dranera.permissiongranter.PermissionGranter");

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The current Unity activity is cached and passed to every plugin call.
        activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        initialized = true;
    }

    private static string GetDescription(AndroidPermission permission)
    {
        // READ_PHONE_STATE and any unlisted value return an empty description; only storage has a
        // built-in fallback text.
        string description = string.Empty;

        switch (permission) {
            case AndroidPermission.GET_ACCOUNTS:
                description = Loc.GetTranslation("PopupConfirm", "GetAccountsPermissionDescription");
                break;

            case AndroidPermission.WRITE_EXTERNAL_STORAGE:
                description = Loc.GetTranslation("PopupConfirm", "WriteExternalStoragePermissionDescription");
                if (string.Equals(description, "WriteExternalStoragePermissionDescription")) {
                    description = WRITE_EXTERNAL_STORAGE_PERMISSION_DESCRIPTION_TEXT;
                }
                break;

            default:
                break;
        }

        return description;
    }

    private static string GetTitle()
    {
        var title =Loc.GetTranslation("PopupConfirm", "DescribePermissionTitle");

        // As in GrantPermission, a returned key means no translation exists, so the constant title
        // is used.
        if (string.Equals(title, "DescribePermissionTitle")) {
            title = DESCRIBE_PERMISSION_TITLE;
        }
        return title;
    }

    private static void OnPermissionRequestCallback(bool permissionGranted)
    {
        var handler = PermissionGranted;
        if (handler != null) {
            handler(permissionGranted);
        }
    }

    /// <summary>
    /// Every status, known or not, raises PermissionGranted exactly once. Only BLOCKED sets the
    /// flag; GRANTED and DENIED both clear it.
    /// </summary>
    private void PermissionRequestCallbackInternal(string message)
    {
        switch (message) {
            case PERMISSION_GRANTED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), false);
                OnPermissionRequestCallback(true);
                break;

            case PERMISSION_DENIED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), false);
                OnPermissionRequestCallback(false);
                break;

            case PERMISSION_BLOCKED:
                PlayerPrefsExtensions.SetPlayerPrefsBool(GetPermissionBlockedKey(), true);
                OnPermissionRequestCallback(false);
                break;

            default:
                Logger.LogError(string.Format("Unknown permission callback staus {0}", message));
                OnPermissionRequestCallback(false);
                break;
        }
    }
}
