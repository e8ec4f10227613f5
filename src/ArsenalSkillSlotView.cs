/*
 * Shows one arsenal skill slot and its locked state. Initialize creates or reuses a SkillView
 * under the root widget for a filled slot, or destroys it for an empty one. When both soldier
 * class and level are given, it also marks whether the skill can be assigned and what level it
 * needs. IsLocked drives the lock sprite and the widget alpha, and a click on a locked slot shows
 * a hint.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Слот для умения из арсенала.
/// </summary>
public sealed class ArsenalSkillSlotView : MonoBehaviour
{
    /// <summary>
    /// Alpha applied to rootWidget: 0.55 while locked, fully opaque otherwise.
    /// </summary>
    private const float LOCKED_TRANSPARENCY = 0.55f;
    private const float UNLOCKED_TRANSPARENCY = 1.0f;

    [SerializeField]
    private SkillSlotSettings skillSlotSettings;

    [SerializeField]
    private GameObject lockedSprite;

    [SerializeField]
    private UIWidget rootWidget;

    private bool isLocked;
    private GameConfigProvider configuration = new GameConfigProvider();

    public SkillView SkillView { get; private set; }

    public int SlotIndex { get; set; }

    public bool IsLocked
    {
        get
        {
            return isLocked;
        }
        set
        {
            isLocked = value;
            lockedSprite.SetActive(value);

            // Setting IsLocked updates the visuals at once, even when the value is unchanged.
            rootWidget.alpha = value ? LOCKED_TRANSPARENCY : UNLOCKED_TRANSPARENCY;
        }
    }

    public void Initialize(SkillSlot skillSlot, SoldierClass? soldierClass, int? soldierLevel)
    {
        SlotIndex = skillSlot.Index;

        if (!skillSlot.IsEmpty)
        {
            if (SkillView == null)
            {
                SkillView = NGUITools.AddChild(rootWidget.gameObject, skillSlotSettings.SkillTemplate.gameObject).GetComponent<SkillView>();
            }

            SkillView.Initialize(skillSlot.Skill);
            SkillView.HideHighlight();

            // Without both class and level, the skill counts as assignable and no required level
            // is shown.
            bool canProceedToTraining;
            int? requiredLevel = null;
            if (soldierClass.HasValue && soldierLevel.HasValue)
            {
                canProceedToTraining = this.configuration.CanAssignSkill(soldierClass.Value, soldierLevel.Value, skillSlot.Skill.Name);

                bool skillResolved = soldierClass.Value.CanUseSkill(skillSlot.Skill.Name);

                // A required level is looked up only if the soldier class can use the skill at
                // all; otherwise it stays null.
                if (skillResolved)
                {
                    requiredLevel = skillSlot.Skill.Name.GetRequiredSoldierLevel(soldierClass.Value);
                }
            }
            else
            {
                canProceedToTraining = true;
            }

            SkillView.SetAvailableSkillStatus(canProceedToTraining, requiredLevel);
        }
        else if (SkillView != null)
        {
            // An empty slot removes any view left from an earlier Initialize.
            NGUITools.Destroy(SkillView.gameObject);
            SkillView = null;
        }
    }

    public void Clear()
    {
        if (SkillView != null)
        {
            // Destroy takes effect later in the frame, so the collider is disabled first to stop
            // the view reacting to input before then.
            SkillView.GetComponent<Collider>().enabled = false;
            Destroy(SkillView.gameObject);
            RemoveSkillView();
        }
    }

    /// <summary>
    /// Only swaps the reference; the view is not reparented or initialized here.
    /// </summary>
    public void SetSkillView(SkillView skillView)
    {
        SkillView = skillView;
    }

    public void RemoveSkillView()
    {
        SkillView = null;
    }

    private void OnClick()
    {
        if (IsLocked)
        {
            Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("MilitaryBase", "ArsenalSlotLocked"), Color.white);
        }
    }
}
