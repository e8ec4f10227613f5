/*
 * Extension helpers classing a MajorSwipeDirection as horizontal (Left, Right) or vertical (Up,
 * Down); any other value gives false from both.
 */
namespace Dranera.Unity
{
    public static class SingleFingerGestureUtils
    {
        public static bool IsHorizontal(this MajorSwipeDirection swipeDirection)
        {
            return swipeDirection == MajorSwipeDirection.Left || swipeDirection == MajorSwipeDirection.Right;
        }

        public static bool IsVertical(this MajorSwipeDirection swipeDirection)
        {
            return swipeDirection == MajorSwipeDirection.Up || swipeDirection == MajorSwipeDirection.Down;
        }
    }
}
