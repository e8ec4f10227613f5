/*
 * Shows a mission's required or forbidden soldier classes in fixed icon slots with a localized tip
 * label. The label is colored from the game color settings by whether the condition is met. Both
 * setups share the same slots and label, so the last call decides what is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public class SoldierClassesRequiredView : MonoBehaviour
{
    [SerializeField] private UISoldierClassIconView[] soldierClassViews;
    [SerializeField] private UILabel tipLabel;
    [SerializeField] private GameColorsSettings gameColors;

    public void SetupRequiredClasses(IList<SoldierClass> requiredClasses, bool hasMissingClasses)
    {
        FillViews(requiredClasses);
        var tipText = Loc.GetTranslation("Battle", "ClassesRequiredLabel");
        // A true hasMissingClasses picks the not-matching color, false the matching one.
        SetupTipLabel(tipText, hasMissingClasses ? gameColors.ConditionNotMatch : gameColors.ConditionMatch);
    }

    public void SetupForbiddenClasses(IList<SoldierClass> forbiddenClasses, bool hasForbiddenClasses)
    {
        FillViews(forbiddenClasses);
        var tipText = Loc.GetTranslation("Battle", "ClassesForbiddenLabel");
        // Here a true flag means a forbidden class is present, which is shown in the not-matching
        // color.
        SetupTipLabel(tipText, hasForbiddenClasses ? gameColors.ConditionNotMatch : gameColors.ConditionMatch);
    }

    private void FillViews(IList<SoldierClass> classesList)
    {
        // Unused slots are hidden and classes past the slot count are dropped; each slot's tap
        // opens that class's description popup.
        for (var i = 0; i < soldierClassViews.Length; i++)
        {
            if (i < classesList.Count)
            {
                var currentClass = classesList[i];
                soldierClassViews[i].gameObject.SetActive(true);
                soldierClassViews[i].Setup(currentClass, true, () => ShowClassInfo(currentClass));
            }
            else
            {
                soldierClassViews[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetupTipLabel(string text, Color color)
    {
        tipLabel.text = text;
        tipLabel.color = color;
    }

    private void ShowClassInfo(SoldierClass soldierClass)
    {
        PopupManager.ShowSoldierClassDescription(soldierClass);
    }
}
