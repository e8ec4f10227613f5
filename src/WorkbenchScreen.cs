/*
 * Workbench screen that sets up its presenter after the base show, cleans it up after the base
 * hide, and leaves Back to the presenter.
 */
using UnityEngine;

public sealed class WorkbenchScreen : MenuScreen
{
    [SerializeField]
    [Tooltip("Script which handles all interaction with workbench.")]
    private WorkbenchPresenter presenter;

    public override void Show()
    {
        base.Show();
        presenter.Setup();
    }

    public override void Hide()
    {
        base.Hide();
        presenter.CleanUp();
    }

    public override void Back()
    {
        presenter.ProcessBack();
    }
}
