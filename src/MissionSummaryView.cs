using System;
using UnityEngine;

/// <summary>
/// Button of one mission on a campaign's map: it shows the mission's name and its state (locked,
/// current, done) and tells the state when tapped.
/// </summary>
public sealed class MissionSummaryView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button of the mission.")]
    private UIEventButton button;

    [SerializeField]
    [Tooltip("Label with the name of the mission.")]
    private UILabel nameLabel;

    [SerializeField]
    [Tooltip("Object shown while the mission is locked.")]
    private GameObject lockedMark;

    [SerializeField]
    [Tooltip("Object shown while the mission is the current one.")]
    private GameObject currentMark;

    [SerializeField]
    [Tooltip("Object shown once the mission is done.")]
    private GameObject doneMark;

    /// <summary>
    /// Raised with the state of the mission when the button is tapped.
    /// </summary>
    public event Action<CampaignMissionState> Clicked;

    /// <summary>
    /// Gets the state of the mission.
    /// </summary>
    public CampaignMissionState MissionState { get; private set; }

    private void Awake()
    {
        if (this.button != null)
        {
            this.button.Click += this.Button_Click;
        }
    }

    /// <summary>
    /// Shows the mission.
    /// </summary>
    /// <param name="missionState">The state of the mission.</param>
    /// <param name="missionName">The name of the mission; it is translated.</param>
    public void Initialize(CampaignMissionState missionState, string missionName)
    {
        this.MissionState = missionState;

        if (this.nameLabel != null)
        {
            this.nameLabel.text = Loc.GetTranslation("Battle", missionName);
        }

        SetActive(this.lockedMark, missionState == CampaignMissionState.Locked);
        SetActive(this.currentMark, missionState == CampaignMissionState.Current);
        SetActive(this.doneMark, missionState == CampaignMissionState.Done);
    }

    private static void SetActive(GameObject mark, bool isActive)
    {
        if (mark != null)
        {
            mark.SetActive(isActive);
        }
    }

    private void Button_Click()
    {
        Action<CampaignMissionState> handler = this.Clicked;
        if (handler != null)
        {
            handler(this.MissionState);
        }
    }
}
