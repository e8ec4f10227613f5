/*
 * Carries a swipe's start position and delta, and derives its dominant direction from the delta.
 */
using System;
using UnityEngine;

namespace Dranera.Unity 
{
    public sealed class SwipeEventArgs : EventArgs
    {
        public SwipeEventArgs(Vector2 startPosition, Vector2 swipeDelta)
        {
            StartPosition = startPosition;
            SwipeDelta = swipeDelta;
        }

        public Vector2 StartPosition { get; private set; }

        public Vector2 SwipeDelta { get; private set; }

        public MajorSwipeDirection MajorSwipeDirection
        {
            get
            {
                // Horizontal only when |x| strictly exceeds |y|; ties go vertical, so (30, -30)
                // gives Down, and a zero delta also gives Down.
                bool isHorizontalSwipe = Math.Abs(SwipeDelta.x) > Math.Abs(SwipeDelta.y);
                if (isHorizontalSwipe)
                {
                    return SwipeDelta.x > 0 ? MajorSwipeDirection.Right : MajorSwipeDirection.Left;
                }

                return SwipeDelta.y > 0 ? MajorSwipeDirection.Up : MajorSwipeDirection.Down;
            }
        }
    }
}
