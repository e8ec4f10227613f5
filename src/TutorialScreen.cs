/*
 * Full-screen tutorial input layer that shows messages and turns taps into either finishing the
 * typing or a ScreenClick event. A tap can be reported by both the global finger-gesture tap and
 * the transparent close button. Each source sets its own flag before SynchronizedTapHandler
 * decides: while typing it may finish the text, otherwise it may raise ScreenClick, and either
 * action clears both flags. Gesture taps are listened to only while a message is shown.
 */
using System;
using Tutorial;
using UnityEngine;
using Dranera.Unity;

public sealed class TutorialScreen : MonoBehaviour, ITutorialScreenInput
{
    [SerializeField]
    [Tooltip("Reference to the screen's transparent button.")]
    private UITransparentEventButton closeButton;
    [Tooltip("reference to the view, which should visualize tutorial's messages.")]
    [SerializeField]
    private TutorialMessageView messageView;
    [Tooltip("Camera rendering the whole tutorial.")]
    [SerializeField]
    private UICamera tutorialCamera;

    private bool isInputBlockedExternaly;

    private bool isFingerGestureEventCatched;
    private bool isUIEventCatched;

    private bool isMessageVisible;

    public event Action ScreenClick;

    /// <summary>
    /// The getter reports the button's state, not the stored flag; the setter enables the screen
    /// when blocking but does not disable it when unblocking.
    /// </summary>
    public bool IsInputBlocked
    {
        get
        {
            return this.closeButton.IsEnabled;
        }
        set
        {
            this.isInputBlockedExternaly = value;
            if (this.isInputBlockedExternaly)
            {
                this.Enable();
            }
            
            this.closeButton.IsEnabled = value;
        }
    }

    private void Awake()
    {
        // Starts hidden with the button off; the Click subscription waits for Start.
        this.closeButton.IsEnabled = false;
        this.Disable();
    }

    private void Start()
    {
        this.closeButton.Click += this.CloseButton_Click;
    }

    public void ShowMessage(Message message)
    {
        LazyPersistentSingleton<SingleFingerGestures>.Instance.Tap += this.FingerGestures_OnTap;
        this.isMessageVisible = true;
        this.Enable();
        this.messageView.Show(message);
    }

    public void HideMessage()
    {
        LazyPersistentSingleton<SingleFingerGestures>.Instance.Tap -= this.FingerGestures_OnTap;
        this.isMessageVisible = false;
        this.messageView.Hide();
        this.Disable();
    }
    
    private void Enable()
    {
        this.gameObject.SetActive(true);
        this.tutorialCamera.enabled = true;
    }

    private void Disable()
    {
        this.gameObject.SetActive(false);
        this.tutorialCamera.enabled = false;
    }

    private void TryFinishTyping()
    {
        // Finishing needs a gesture tap plus either a button click or no external block. For
        // example, when blocked externally with only the gesture tap seen, nothing happens until
        // the button click also arrives.
        if (this.isFingerGestureEventCatched && this.isUIEventCatched 
            || this.isFingerGestureEventCatched && !this.isInputBlockedExternaly)
        {
            this.isFingerGestureEventCatched = false;
            this.isUIEventCatched = false;
            this.messageView.FinishTyping();
        }
    }

    private void TryFireScreenClickedEvent()
    {
        // Raising ScreenClick needs both sources, or a button click alone when no message is
        // visible.
        if (this.isFingerGestureEventCatched && this.isUIEventCatched
            || this.isUIEventCatched && !this.isMessageVisible)
        {
            this.isFingerGestureEventCatched = false;
            this.isUIEventCatched = false;
            this.OnScreenClick();
        }
    }

    private void SynchronizedTapHandler()
    {
        // Each source calls this as it arrives, so the later of the two can complete the pair;
        // flags stay set until an action fires.
        if (this.messageView.IsTyping)
        {
            this.TryFinishTyping();
        }
        else
        {
            this.TryFireScreenClickedEvent();
        }
    }

    private void CloseButton_Click()
    {
        this.isUIEventCatched = true;
        this.SynchronizedTapHandler();
    }

    private void FingerGestures_OnTap(Vector2 fingerPos)
    {
        this.isFingerGestureEventCatched = true;
        this.SynchronizedTapHandler();
    }

    private void OnScreenClick()
    {
        var handler = this.ScreenClick;
        if (handler != null)
        {
            handler();
        }
    }
}
