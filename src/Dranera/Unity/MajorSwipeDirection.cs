namespace Dranera.Unity
{
    /// <summary>
    /// Main direction of a swipe: the axis along which the finger moved the most.
    /// </summary>
    public enum MajorSwipeDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
