/*
 * Effect whose Play triggers a flash on the assigned ScreenFlash, passing false.
 */
using UnityEngine;

public sealed class ScreenFlashFx : VisualFx
{
    #region Inspector variables

    [Tooltip("Object responsible for visualizing of screen flash.")]
    [SerializeField]
    private ScreenFlash flash;

    #endregion

    public override void Play()
    {
        flash.Flash(false);
    }
}
