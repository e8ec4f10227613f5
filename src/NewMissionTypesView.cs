/*
 * Fills a fixed set of mission type icon slots in order and hides the unused ones; tapping an icon
 * shows a white hint whose wording depends on whether the battle end reward screen is current.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewMissionTypesView : UIWidgetContainer
{
    [SerializeField] private UIMissionTypeIconView[] missionsViews;

    void Awake()
    {
        foreach (var missionView in missionsViews)
            missionView.gameObject.SetActive(false);
    }

    public void Show(IEnumerable<MissionType> missions)
    {
        FillViews(missions.ToArray());
    }

    private void FillViews(MissionType[] missionsList)
    {
        // For example, 2 missions and 4 slots show slots 0 and 1 and hide 2 and 3; missions past
        // the last slot are dropped, and each tap callback keeps its own mission.
        for (var i = 0; i < missionsViews.Length; i++)
            if (i < missionsList.Length)
            {
                var missionType = missionsList[i];
                missionsViews[i].gameObject.SetActive(true);
                missionsViews[i].Setup(missionType, true, () => ShowInfo(missionType));
            }
            else
                missionsViews[i].gameObject.SetActive(false);
    }

    private void ShowInfo(MissionType missionType)
    {
        var battleEndReward = Singleton<MenuScreensController>.Instance.CurrentScreen is BattleEndRewardScreen;
        var hint = LocUtils.Reward.GetNewMissionTypeDescription(missionType, battleEndReward);
        Singleton<UIHintController>.Instance.ShowHint(hint, Color.white);
    }
}
