/*
 * Turns the primary mouse button, polled every frame, into single-finger gesture events. Only a
 * change between pressed and released is handled: a press stores its time and position and raises
 * Pressed, and a release raises Released and is then classed as a Tap or, failing that, a Swipe,
 * by its duration and its distance from the press position. Distance thresholds are scaled by
 * screen width.
 */
using System;
using UnityEngine;

namespace Dranera.Unity
{
    public class SingleFingerGestures : LazyPersistentSingleton<SingleFingerGestures>
    {
        private const float MAX_TAP_DURATION = 0.2f;
        private const float MAX_AVAILABLE_DRAG_FOR_TAP = 40f;
        private const float MAX_SWIPE_DURATION = 0.4f;
        private const float MIN_SWIPE_DELTA = 50f;
        private const int CALLIBRATION_SCREEN_WIDTH = 1024;

        private float minSwipeDelta;
        private float maxAvailableDragForTap;

        private bool wasPressed;
        private float lastPressTime;
        private Vector2 gestureStartPosition;

        public event Action<Vector2> Tap;
        public event Action<Vector2> Pressed;
        public event Action<Vector2> Released;
        public event Action<SwipeEventArgs> Swiped;

        private void Awake() 
        {       
            int w = Screen.width;
            // Thresholds scale with Screen.width against a 1024-pixel reference and are read once
            // here: on a 2048-wide screen the tap drag limit becomes 80 and the swipe minimum 100
            // pixels.
            maxAvailableDragForTap = (float)w / CALLIBRATION_SCREEN_WIDTH * MAX_AVAILABLE_DRAG_FOR_TAP;
            minSwipeDelta = (float)w / CALLIBRATION_SCREEN_WIDTH * MIN_SWIPE_DELTA;
        }

        private void Update()
        {
            var isPressed = Input.GetMouseButton(0);
            
            // Acting only on transitions keeps a held button from raising Pressed again every
            // frame.
            if (wasPressed != isPressed) 
            {
                TrackGesture(isPressed);
            }

            wasPressed = isPressed;
        }

        private void TrackGesture(bool isPressed)
        {
            var mousePosition = Input.mousePosition;
            if (isPressed) 
            {
                Press(mousePosition);
            }
            else 
            {
                ProcessRelease(mousePosition);
            }
        }

        private void Press(Vector3 pressPosition)
        {
            lastPressTime = Time.time;
            gestureStartPosition = pressPosition;
            OnPressed(pressPosition);
        }

        private void ProcessRelease(Vector2 touchPosition)
        {
            OnReleased(touchPosition);
            
            // Tap is tested first. A release matching neither raises only Released: on a 1024-wide
            // screen, a 0.1 s press dragged 45 pixels is too far for a tap (40) and too short for
            // a swipe (50).
            if (IsTap(touchPosition)) 
            {
                OnTap(touchPosition);
            }
            else if (IsSwipe(touchPosition))
            {
                // Delta is release minus press, so a rightward drag has positive x;
                // Input.mousePosition has its origin at the bottom left, so an upward drag has
                // positive y.
                var delta = touchPosition - gestureStartPosition;
                // The first argument is the press position, matching the parameter named
                // startPosition.
                var swipeEventArgs = new SwipeEventArgs(gestureStartPosition, delta);
                OnSwiped(swipeEventArgs);
            }
        }

        private bool IsTap(Vector2 releasePosition)
        {
            var isShortPress = Time.time - lastPressTime <= MAX_TAP_DURATION;
            var isLowDrag = (gestureStartPosition - releasePosition).magnitude < maxAvailableDragForTap;
            return isShortPress && isLowDrag;
        } 

        private bool IsSwipe(Vector2 releasePosition)
        {
            var isQuickAction = Time.time - lastPressTime <= MAX_SWIPE_DURATION;
            var isLargeDrag = (gestureStartPosition - releasePosition).magnitude >= minSwipeDelta;
            return isQuickAction && isLargeDrag;
        }

        private void OnTap(Vector2 position)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null to invoke.
            var tapEvent = Tap;
            if (tapEvent != null)
            {
                tapEvent(position);
            }
        }

        private void OnPressed(Vector2 position)
        {
            var pressedEvent = Pressed;
            if (pressedEvent != null)
            {
                pressedEvent(position);
            }
        }

        private void OnReleased(Vector2 position)
        {
            var releaseEvent = Released;
            if (releaseEvent != null)
            {
                releaseEvent(position);
            }
        }

        private void OnSwiped(SwipeEventArgs e)
        {
            var swipeEvent = Swiped;
            if (swipeEvent != null)
            {
                swipeEvent(e);
            }
        }
    }
}
