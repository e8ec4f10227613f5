/*
 * Fills a fixed set of soldier class icon slots in order and hides the unused ones. Tapping an
 * icon explains the class: a description popup on the battle end reward screen, a white hint
 * elsewhere.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public class NewSoldierClassesView : UIWidgetContainer
{
	[SerializeField] private UISoldierClassIconView[] soldierClassViews;

    void Awake()
    {
        foreach (var classView in soldierClassViews)
        {
            classView.gameObject.SetActive(false);
        }
    }

    public void Show(IEnumerable<SoldierClass> classes)
    {
        FillViews(classes.ToArray());
    }

    private void FillViews(SoldierClass[] classesList)
    {
        // For example, 3 classes and 5 slots activate slots 0 to 2 and hide 3 and 4; classes past
        // the last slot are not shown. currentClass is a fresh local each pass, so every tap
        // callback captures its own class.
        for (var i = 0; i < soldierClassViews.Length; i++)
        {
            if (i < classesList.Length)
            {
                var currentClass = classesList[i];
                soldierClassViews[i].gameObject.SetActive(true);
                soldierClassViews[i].Setup(currentClass, true, () => ShowInfo(currentClass));
            }
            else
            {
                soldierClassViews[i].gameObject.SetActive(false);
            }
        }
    }

    private void ShowInfo(SoldierClass soldierClass)
    {

        var battleEndReward = Singleton<MenuScreensController>.Instance.CurrentScreen is BattleEndRewardScreen;

        if (battleEndReward)
        {
            PopupManager.ShowSoldierClassDescription(soldierClass);
        }
        else
        {
            var hint = LocUtils.Reward.GetNewSoldierClassDescription(soldierClass);
            Singleton<UIHintController>.Instance.ShowHint(hint, Color.white);
        }     
    }
}
