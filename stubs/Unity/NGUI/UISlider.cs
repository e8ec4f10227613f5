// Stand-in for NGUI's UISlider (a progress bar the user can drag).
/// <summary>
/// A progress bar whose value the user can drag.
/// </summary>
public class UISlider : UIProgressBar
{
}
