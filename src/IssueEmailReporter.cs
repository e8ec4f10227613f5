/*
 * Opens an Android email composer for a feedback message with a diagnostics footer and attaches
 * the log.txt file that FileLogWriter writes, when that file exists. SendEmailReport can be called
 * directly or through the bottom-centre "SEND REPORT" button, which OnGUI draws only after
 * SetReportButtonState(true).
 */
using System;
using System.IO;
using UnityEngine;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;

public class IssueEmailReporter : PersistentGenericSingleton<IssueEmailReporter>
{
    /// <summary>
    /// The leading blank lines leave room for the user's text above the marker. SendEmailReport
    /// fills placeholders 0 to 5 in this order: time, version, player id, device model, OS, device
    /// id.
    /// </summary>
    private const string EMAIL_TEMPLATE =
        "\n\n\n\n------DO NOT DELETE------\nUTC Time: {0}\nVersion: {1}\nPlayerID: {2}\nDevice Type: {3}\nOS Version: {4}\nDeviceID : {5}\n";

    private GameConfigProvider configProvider;

    private bool reportButtonEnabled;

    private Rect buttonRect = new Rect(10, 10, 100, 20);

    [SerializeField]
    private Vector2 buttonSize = new Vector2(150, 30);

    protected override void Awake()
    {
        base.Awake();
        configProvider = new GameConfigProvider();
    }

    public void SendEmailReport()
    {
        var to = configProvider.LinksConfig.Feedback;
        var subject = "Pocket Troops Issue";
        var date = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss");
        var version = ConfigurationManager<AppConfiguration>.Configuration.Version;
        // GameContext.Game and its Player must exist when the report is sent.
        var playerId = GameContext.Game.Player.Id;
        var deviceModel = SystemInfo.deviceModel;
        var osVersion = SystemInfo.operatingSystem;
        var deviceId = DeviceIdentity.GetDeviceId();

        // This path must match the one FileLogWriter uses; otherwise the else branch runs and no
        // file is attached.
        var logPathToAttach = string.Format("{0}/{1}", Application.persistentDataPath, "log.txt");
        var message = string.Format(EMAIL_TEMPLATE, date, version, playerId, deviceModel, osVersion, deviceId);

        if (File.Exists(logPathToAttach))
        {
            EtceteraAndroid.showEmailComposer(to, subject, message, false, logPathToAttach);
        }
        else
        {
            EtceteraAndroid.showEmailComposer(to, subject, message, false);
        }
    }

    public void SetReportButtonState(bool state)
    {
        reportButtonEnabled = state;
    }

    private void OnGUI()
    {
        if (reportButtonEnabled)
        {
            // Recomputed every frame so the button stays bottom-centred after the resolution
            // changes. On a 1280x720 screen with a 150x30 size, it lands at (565, 690).
            buttonRect.y = Screen.height - buttonSize.y;
            buttonRect.x = Screen.width / 2.0f - buttonSize.x / 2.0f;
            buttonRect.width = buttonSize.x;
            buttonRect.height = buttonSize.y;

            if (GUI.Button(buttonRect, "SEND REPORT"))
            {
                SendEmailReport();
            }
        }
    }
}
