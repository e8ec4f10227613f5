/*
 * Shows one active skill slot. A locked slot hides the scaled content, shows the locker and dims
 * the root sprite to 0.6 alpha. An unlocked slot restores full alpha and shows the skill view only
 * when the slot holds a skill.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class TroopersListSkillSlotView : MonoBehaviour
{
    const float LOCKED_ALPHA = 0.6f;

    [SerializeField]
    private GameObject locker;
    [SerializeField]
    private GameObject scaledSlotGameObject;
    [SerializeField]
    private SkillView skillView;
    [SerializeField]
    private UISprite rootSprite;

    public void Setup(ActiveSkillSlot slot)
    {
        if (slot.State == SlotState.Locked)
        {
            this.scaledSlotGameObject.SetActive(false);
            this.locker.SetActive(true);
            // Only the alpha changes; the sprite's red, green and blue values are kept.
            this.rootSprite.color = new Color(this.rootSprite.color.r, this.rootSprite.color.g, this.rootSprite.color.b, LOCKED_ALPHA);
        }
        else // unlocked
        {
            this.scaledSlotGameObject.SetActive(true);
            this.locker.SetActive(false);
            this.rootSprite.color = new Color(this.rootSprite.color.r, this.rootSprite.color.g, this.rootSprite.color.b, 1f);
            // An empty unlocked slot hides the skill view and skips Initialize.
            this.skillView.gameObject.SetActive(!slot.IsEmpty);
            if (!slot.IsEmpty)
            {
                this.skillView.Initialize(slot.Skill);
            }
        }
    }
}
