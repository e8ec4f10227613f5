using System;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Represents a content for the pop-up window with some information about the skill restricted to some certain presentation.
/// </summary>
public sealed class PopupSkillInfo : Popup
{
    /// <summary>
    /// Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.
    /// </summary>
    private Action onClose;

    [SerializeField]
    private SkillInfoPresenter presenter;

    [SerializeField]
    private UIEventButton outsideClosingButton;

    protected override void Awake()
    {
        base.Awake();
        outsideClosingButton.Click += this.OutsideClosingButton_OnClick;
    }

    public void Setup(SkillsCollectionsFacade skillsCollection, Skill skill, Action onClose, bool showProgressInfo)
    {
        // The callback is not cleared after running, so it runs on every Hide.
        this.onClose = onClose;

        this.SetCaption(skill);

        this.presenter.Setup(skillsCollection, skill, showProgressInfo);
    }

    public void Setup(Skill skill, Action onClose, bool showProgressInfo)
    {
        this.onClose = onClose;

        this.SetCaption(skill);

        this.presenter.Setup(skill, showProgressInfo);
    }

    public override void Show()
    {
        base.Show();
        // A click sound plays on each show.
        AudioController.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);
    }

    public override void Hide()
    {
        base.Hide();
        this.presenter.Clean();
        this.OnClosed();
    }

    private void SetCaption(Skill skill)
    {
        // The caption uses the localized skill name in that skill's configured color.
        var gameConfigProvider = new GameConfigProvider();
        string caption = LocUtils.Skill.GetSkillName(skill.Name);
        Color color = gameConfigProvider.GetSkillColor(skill.Name);
        this.SetCaption(caption, color);
    }

    private void OutsideClosingButton_OnClick()
    {
        this.Hide();
    }

    private void OnClosed()
    {
        if (this.onClose != null)
        {
            this.onClose();
        }
    }
}
