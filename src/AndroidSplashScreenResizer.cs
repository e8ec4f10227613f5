/*
 * Scales this object at startup so a splash image made at a fixed native size fits the screen's
 * aspect ratio. It multiplies x and y by the screen ratio divided by the native ratio and leaves z
 * at 1.
 */
using UnityEngine;

public class AndroidSplashScreenResizer : MonoBehaviour
{
    #pragma warning disable 0649
    [SerializeField] private int nativePlatformSplashHeight = 768;

    [SerializeField] private int nativePlatformSplashWidth = 1024;
    #pragma warning restore

    #region MonoBehaviour callbacks
    private void Start()
    {
        float currentScreenRatio = (float)Screen.width / Screen.height;
        float nativeSplashRatio = (float)this.nativePlatformSplashWidth / this.nativePlatformSplashHeight;
        float requiredResizeFactor = this.CalcResizeFactor(currentScreenRatio, nativeSplashRatio);
        this.ResizeSplash(requiredResizeFactor);
    }
    #endregion

    private float CalcResizeFactor(float currentRatio, float requiredRatio)
    {
        // For example, a 1920x1080 screen (ratio 1.778) over the default 1024x768 splash (ratio
        // 1.333) gives a factor of 1.333.
        return currentRatio / requiredRatio;
    }

    private void ResizeSplash(float factor)
    {
        this.transform.localScale = new Vector3(factor, factor, 1f);
    }
}
