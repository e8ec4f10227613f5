/*
 * Shows a class icon and a localized skill-level label, and keeps the class and level for the hint
 * shown by OnClick.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public class UITrooperClassInfo : MonoBehaviour
{
    [SerializeField]
    private UISprite sprite;
    
    [SerializeField]
    private UILabel label;

    private SoldierClass soldierClass;

    private int soldierLevel;

    public void Setup(SoldierClass soldierClass, int level)
    {
        // Stored for OnClick, which builds its hint from them later.
        this.soldierClass = soldierClass;
        this.soldierLevel = level;

        sprite.spriteName = soldierClass.GetIconName();
        label.text = string.Format("{0} {1}", Loc.GetTranslation("PopupSkillInfo", "SkillLevel"), level);
    }

    /// <summary>
    /// Private and not called within this class, so it runs only as a message sent to the object.
    /// </summary>
    private void OnClick()
    {
        // The class is translated by its enum name in the PopupStatInfo section before being put
        // into the hint.
        string className = Loc.GetTranslation("PopupStatInfo", soldierClass.ToString());
        string message = Loc.GetFormatedTranslation("Hints", "SkillCanBeUsedByClassAndLevel", className, soldierLevel);
        Singleton<UIHintController>.Instance.ShowHint(message, Color.white);
    }
}
