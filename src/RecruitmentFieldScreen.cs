/*
 * Recruitment field screen that activates its presenter on show and stops the recruitment camera
 * on hide. Camera control is enabled only when the base allows it and no block is set.
 * SetCameraControllerBlock sets a block that lasts until the next Show. Back opens the
 * application-quit popup.
 */
using UnityEngine;

public sealed class RecruitmentFieldScreen : MenuScreen
{
    [SerializeField]
    private RecruitmentFieldPresenter presenter;

    private bool isCameraControllerBlocked;

    public override bool IsGestureNavigationEnabled
    {
        get
        {
            return presenter.IsGestureNavigationEnabled;
        }
    }

    public override bool IsCameraControllerEnabled
    {
        get
        {
            return base.IsCameraControllerEnabled && !isCameraControllerBlocked;
        }
    }

    private SoldierRecruitmentController SoldierRecruitmentController
    {
        get
        {
            return Singleton<SoldierRecruitmentController>.Instance;
        }
    }

    public override void Show()
    {
        base.Show();

        // A block set during an earlier showing is cleared here, so each showing starts with the
        // camera unblocked.
        ReleaseCameraControllerBlock();
        // Any selection left over from a previous visit is cleared before the presenter is
        // activated and refreshed.
        SoldierRecruitmentController.DeselectAll();
        presenter.Activate();
        presenter.UpdateView();
    }

    public override void Hide()
    {
        base.Hide();

        presenter.Deactivate();
        SoldierRecruitmentController.StopCamera();
    }

    public void SetCameraControllerBlock()
    {
        isCameraControllerBlocked = true;
    }

    private void ReleaseCameraControllerBlock()
    {
        isCameraControllerBlocked = false;
    }

    public override void Back()
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowApllicationQuitPopup();
    }
}
