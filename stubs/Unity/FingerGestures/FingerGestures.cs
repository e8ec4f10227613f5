// Stand-in for the FingerGestures input library: the global touch events src subscribes to.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global finger and gesture events. Nothing here reads a touch screen: the StandIn methods raise the events for tests.
/// </summary>
public class FingerGestures : MonoBehaviour
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);

    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);

    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);

    public delegate void DragEndEventHandler(Vector2 fingerPos);

    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);

    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    /// <summary>
    /// The fingers touching the screen.
    /// </summary>
    public class FingerList : List<Vector2>
    {
    }

    private static readonly FingerList touches = new FingerList();

    public static event FingerDownEventHandler OnFingerDown;

    public static event FingerUpEventHandler OnFingerUp;

    public static event DragBeginEventHandler OnDragBegin;

    public static event DragMoveEventHandler OnDragMove;

    public static event DragEndEventHandler OnDragEnd;

    public static event PinchEventHandler OnPinchBegin;

    public static event PinchMoveEventHandler OnPinchMove;

    public static event PinchEventHandler OnPinchEnd;

    /// <summary>
    /// The positions of the fingers touching the screen.
    /// </summary>
    public static FingerList Touches
    {
        get { return touches; }
    }

    /// <summary>
    /// Test hook: a finger touches the screen (it joins Touches and OnFingerDown is raised).
    /// </summary>
    public static void StandInFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        touches.Add(fingerPos);
        if (OnFingerDown != null)
        {
            OnFingerDown(fingerIndex, fingerPos);
        }
    }

    /// <summary>
    /// Test hook: a finger leaves the screen (it leaves Touches and OnFingerUp is raised).
    /// </summary>
    public static void StandInFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (touches.Count > 0)
        {
            touches.RemoveAt(touches.Count - 1);
        }

        if (OnFingerUp != null)
        {
            OnFingerUp(fingerIndex, fingerPos, timeHeldDown);
        }
    }

    /// <summary>
    /// Test hook: a one-finger drag from the start to the end position (OnDragBegin, OnDragMove, OnDragEnd).
    /// </summary>
    public static void StandInDrag(Vector2 startPos, Vector2 endPos)
    {
        if (OnDragBegin != null)
        {
            OnDragBegin(startPos, startPos);
        }

        if (OnDragMove != null)
        {
            OnDragMove(endPos, endPos - startPos);
        }

        if (OnDragEnd != null)
        {
            OnDragEnd(endPos);
        }
    }

    /// <summary>
    /// Test hook: a two-finger pinch changing the fingers' distance by delta (OnPinchBegin, OnPinchMove, OnPinchEnd).
    /// </summary>
    public static void StandInPinch(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (OnPinchBegin != null)
        {
            OnPinchBegin(fingerPos1, fingerPos2);
        }

        if (OnPinchMove != null)
        {
            OnPinchMove(fingerPos1, fingerPos2, delta);
        }

        if (OnPinchEnd != null)
        {
            OnPinchEnd(fingerPos1, fingerPos2);
        }
    }
}
