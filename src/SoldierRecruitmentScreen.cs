/*
 * Soldier recruitment screen that shows its presenter's view after the base show and hides it
 * after the base hide.
 */
using UnityEngine;

public sealed class SoldierRecruitmentScreen : MenuScreen
{
    [SerializeField]
    private SoldierRecruitmentPresenter soldierCreationPresenter;

    public override void Show()
    {
        base.Show();

        soldierCreationPresenter.ShowView();
    }

    public override void Hide()
    {
        base.Hide();
        soldierCreationPresenter.HideView();
    }
}
