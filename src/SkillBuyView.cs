/*
 * Plays a pair of door textures opening or closing over a skill slot. It does this by tweening the
 * uvRect x of both textures between 0 (closed) and 1 (opened) over 0.6 seconds with iTween. If
 * OpenDoors is called while a close is still playing, the slot is stored and the open begins from
 * OnCompleteClose. When the doors finish opening, the skills grid is told to remove its buy-view
 * object for that slot.
 */
using UnityEngine;

public sealed class SkillBuyView : MonoBehaviour
{
    private const float CLOSED_DOORS_UV_VALUE = 0f;
    private const float OPENED_DOORS_UV_VALUE = 1f;

    [SerializeField]
    [Tooltip("Left door widget.")]
    private UITexture leftTexture;

    [SerializeField]
    [Tooltip("Right door widget.")]
    private UITexture rightTexture;

    [Tooltip("Skills grid view controller reference.")]
    [SerializeField]
    private SkillsGridView skillsGridView;

    private bool isPlaying;
    /// <summary>
    /// needOpen records an open request that arrived during a close animation.
    /// </summary>
    private bool needOpen;
    private SkillSlot skillSlot;

    public SkillsGridView SkillsGridView
    {
        get { return this.skillsGridView; }
        set { this.skillsGridView = value; }
    }

    private AudioController AudioController
    {
        get { return PersistentGenericSingleton<AudioController>.Instance; }
    }

    // Use this for initialization
    private void Start()
    {
        needOpen = false;
    }

    public void CloseDoors(bool instantly = false)
    {
        if (instantly)
        {
            // The instant close sets the closed value without a tween and leaves isPlaying
            // unchanged.
            SetTexturesUVRectXValue(CLOSED_DOORS_UV_VALUE);
            return;
        }

        isPlaying = true;
        AudioController.PlayUISfx(AudioKeys.UISfx.GatesClose);

        var args = new System.Collections.Hashtable();
        args.Add("from", OPENED_DOORS_UV_VALUE);
        args.Add("to", CLOSED_DOORS_UV_VALUE);
        args.Add("time", 0.6f);
        args.Add("easetype", iTween.EaseType.linear);
        // iTween calls these callbacks by method name on this GameObject, so renaming OnUpdate,
        // OnCompleteClose or OnCompleteOpen breaks the animation.
        args.Add("onupdate", "OnUpdate");
        args.Add("oncomplete", "OnCompleteClose");
        iTween.ValueTo(this.gameObject, args);
    }

    public void OpenDoors(SkillSlot slot)
    {
        AudioController.PlayUISfx(AudioKeys.UISfx.GatesOpen);
        skillSlot = slot;
        // The slot is stored even when deferred, so the later open uses the latest slot passed in.
        needOpen = isPlaying;
        if (isPlaying)
        {
            return;
        }
        // The grid sets up the slot before the doors start opening over it.
        skillsGridView.SetupSlot(skillSlot);

        var args = new System.Collections.Hashtable();
        args.Add("from", CLOSED_DOORS_UV_VALUE);
        args.Add("to", OPENED_DOORS_UV_VALUE);
        args.Add("time", 0.6f);
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("onupdate", "OnUpdate");
        args.Add("oncomplete", "OnCompleteOpen");
        iTween.ValueTo(this.gameObject, args);
    }

    private void SetTexturesUVRectXValue(float value)
    {
        Rect uvRect = leftTexture.uvRect;
        uvRect.x = value;
        leftTexture.uvRect = uvRect;
        // The right texture gets a copy of the left one's rect with the new x, so both end up with
        // the same uvRect.
        rightTexture.uvRect = uvRect;
    }

    private void OnCompleteClose()
    {
        isPlaying = false;
        if (needOpen)
        {
            OpenDoors(skillSlot);
        }
    }

    private void OnCompleteOpen()
    {
        skillsGridView.RemoveSkillBuyViewObject(skillSlot.Index);
    }

    private void OnUpdate(float value)
    {
        SetTexturesUVRectXValue(value);
    }
}
