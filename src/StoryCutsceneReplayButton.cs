/*
 * Per-mission widget that shows either story information or a replay button, depending on campaign
 * progress. Clicking the replay button raises Clicked with the serialized missionNumber, which the
 * presenter treats as a campaign mission index.
 */
using System;
using UnityEngine;

/// <summary>
/// Button for replaying the story cutscene of a campaign mission.
/// </summary>
public sealed class StoryCutsceneReplayButton : MonoBehaviour
{
    [SerializeField]
    private UIEventButton replayButton;
    [SerializeField]
    private GameObject storyInformationObject;
    [SerializeField]
    private int missionNumber;

    public event Action<int> Clicked;

    private void Awake()
    {
        replayButton.Click += Button_Click;
    }

    public void Initialize(Campaign campaign)
    {
        // Replay appears only for missions already passed, or for every mission once the campaign
        // is completed. Example: with missionNumber 1, a current index of 2 shows the button,
        // while a current index of 1 shows the information object.
        if (campaign.CurrentMissionIndex > missionNumber || campaign.IsCompleted)
        {
            storyInformationObject.SetActive(false);
            replayButton.gameObject.SetActive(true);
        }
        else
        {
            storyInformationObject.SetActive(true);
            replayButton.gameObject.SetActive(false);
        }
    }

    private void Button_Click()
    {
        OnClicked(missionNumber);
    }

    private void OnClicked(int missionIndex)
    {
        Action<int> handler = Clicked;
        if (handler != null)
        {
            handler(missionIndex);
        }
    }
}
