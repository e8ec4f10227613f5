/*
 * Holds debug settings as a ScriptableObject that is loaded from Resources the first time Instance
 * is read. The serialized fields can be edited on the asset, but the public properties shown
 * return fixed values without reading them: every flag is false, the strings are empty and the lag
 * is zero.
 */
using UnityEngine;

public class DebugConfiguration : ScriptableObject
{
    /// <summary>
    /// Path under a Resources folder, without a file extension, as Resources.Load expects.
    /// </summary>
    private const string ASSET_NAME = "Configuration/DebugConfiguration";

    private static DebugConfiguration instance;

    [SerializeField]
    private bool battleDebugMode = false;

    [SerializeField]
    private bool emulateServerRequestLag = false;

    [SerializeField]
    private bool showDebugInfo = true;

    [SerializeField]
    private bool showBuildVersion = true;

    [SerializeField]
    private float requestLagSeconds = 4F;

    [Tooltip("Value indicating whether the it's enabled test battle scenes preview.")]
    [SerializeField]
    private bool scenesDebugPreview = false;

    [SerializeField]
    private bool showPushNotificationsInfo;

    [SerializeField]
    private bool showCutScenesButtons;

    [SerializeField]
    private string vkAccessToken = string.Empty;

    [SerializeField]
    private string vkInternalId = string.Empty;

    [SerializeField]
    private string debugTag = string.Empty;

    public static DebugConfiguration Instance
    {
        // Loads the asset on first use and caches it. If Resources.Load finds nothing, the null
        // result is not cached, and the next access tries the load again.
        get { return instance ?? (instance = (DebugConfiguration)UnityEngine.Resources.Load(ASSET_NAME)); }
    }

    public bool BattleDebugMode
    {
        get { return false; }

        // Any assignment throws InvalidOperationException.
        set { throw new System.InvalidOperationException("Can't set debug mode in the release version."); }
    }

    public string DebugTag
    {
        get
        {
            return string.Empty;
        }
    }

    public bool ShowDebugInfo
    {
        get { return false; }
    }

    public bool ShowBuildVersion
    {
        get { return false; }
    }

    public bool EmulateServerRequestLag
    {
        get { return false; }
    }

    public float RequestLagSeconds
    {
        get { return 0.0F; }
    }

    public bool ShowPushNotificationsInfo
    {
        get
        {
            return false;
        }
    }

    public string VKInternalId
    {
        get
        {
            return string.Empty;
        }
    }

    public string VKAccessToken
    {
        get
        {
            return string.Empty;
        }
    }

    public bool ShowCutScenesButtons
    {
        get
        {
            return false;
        }
    }

    public bool IsEnableBattleScenesDebugPreview
    {
        get { return false; }
    }
}
