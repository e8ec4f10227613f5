/*
 * Support settings tab offering an email issue report, a game progress reset behind a captcha
 * confirmation, purchase restore on iOS only, and a list of social network group rows.
 * InitializeView destroys the previous rows, then creates one row for every group of every
 * connected social connection, marking each as available or not. Finally it repositions the table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SupportSettingsTab : SettingsTab
{
    [SerializeField]
    private SettingsSocialGroupItemView groupItemViewPrefab;

    [SerializeField]
    private UIEventButton sendReportButton;

    [SerializeField]
    private UIEventButton resetGameProgressButton;

    [SerializeField]
    private UIEventButton restorePurchasesButton;

    [SerializeField]
    private GameObject restorePurchasesGroup;

    private readonly List<SettingsSocialGroupItemView> groupItemViews = new List<SettingsSocialGroupItemView>();

    private IEnumerable<SocialConnection> SocialConnections
    {
        get { return GameContext.Game.Player.SocialConnections; }
    }

    protected override void Awake()
    {
        base.Awake();

        sendReportButton.Click += SendReportButton_Click;
        resetGameProgressButton.Click += ResetGameProgressButton_Click;
        // The restore group is shown and its click handler attached only on iPhone. Elsewhere the
        // group is hidden and the button has no handler.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            restorePurchasesGroup.SetActive(true);
            restorePurchasesButton.Click += RestorePurchasesButton_Click;
        }
        else
        {
            restorePurchasesGroup.SetActive(false);
        }
    }

    public override void InitializeView()
    {
        DestroyGroups();
        SetupGroups();
        RepositionContents();
    }

    private void DestroyGroups()
    {
        for (var i = 0; i < groupItemViews.Count; i++)
        {
            var item = groupItemViews[i];
            Destroy(item.gameObject);
        }

        groupItemViews.Clear();
    }

    private void SetupGroups()
    {
        // Where is deferred and evaluated as the loop runs, so connection state is read at that
        // point.
        var availableConnected = SocialConnections.Where(item => item.IsConnected);

        foreach (var connectedSocialNetwork in availableConnected)
        {
            foreach (var socialNetworkGroup in connectedSocialNetwork.AllGroups)
            {
                var view = CreateSocialGroupItemView(connectedSocialNetwork, socialNetworkGroup);
                groupItemViews.Add(view);
            }
        }
    }

    private SettingsSocialGroupItemView CreateSocialGroupItemView(SocialConnection connectedSocialNetwork, SocialNetworkGroup socialNetworkGroup)
    {
        // Instantiated at the world position of the send-report button's parent, then moved under
        // the table with unit scale so that the table's layout places it.
        var groupView = (SettingsSocialGroupItemView)Instantiate(groupItemViewPrefab, sendReportButton.transform.parent.position, Quaternion.identity);

        // A group counts as available when the connection's AvailableGroups contains it. Groups
        // listed in AllGroups but not there still get a row, with isAvailable false.
        var isAvailable = connectedSocialNetwork.AvailableGroups.Contains(socialNetworkGroup);

        groupView.Initialize(socialNetworkGroup, isAvailable, connectedSocialNetwork.SocialNetworkInfo.IconName);

        groupView.transform.parent = TableTransform;
        groupView.transform.localScale = Vector3.one;

        return groupView;
    }

    private void ShowOfferResetGameProgressPopup()
    {
        var title = Loc.GetTranslation("PopupConfirm", "ResetConfirmationTitle");
        var resetConfirmButtonText = Loc.GetTranslation("PopupConfirm", "ResetConfirmationButtonText");
        // The same localized key is shown inside the message and passed to the dialog as the
        // captcha value.
        var captchaValue = Loc.GetTranslation("PopupConfirm", "ResetConfirmationKey");
        var message = string.Format(Loc.GetTranslation("PopupConfirm", "ResetConfirmationText"), captchaValue);

        System.Action<DialogResult> confirmationHandler = result =>
        {
            // Progress is reset only on an Ok result; any other result leaves it untouched.
            if (result == DialogResult.Ok)
            {
                GameContext.Game.Player.ResetGameProgress();
            }
        };

        PopupManager.ShowActionConfirmationDialogWithCaptcha(title, message, resetConfirmButtonText, captchaValue, confirmationHandler, ConfirmPopupIcon.Alert, false);
    }

    private void SendReportButton_Click()
    {
        PersistentGenericSingleton<IssueEmailReporter>.Instance.SendEmailReport();
    }

    private void ResetGameProgressButton_Click()
    {
        ShowOfferResetGameProgressPopup();
    }

    private void RestorePurchasesButton_Click()
    {
        GameContext.Game.Shop.RestorePurchases();
    }
}
