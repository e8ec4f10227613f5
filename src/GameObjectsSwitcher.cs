using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps through an ordered list of objects with a forward and a backward button, one object at a
/// time, and tells which object it stepped to. The list has ends: the button towards an end is off
/// at that end.
/// </summary>
/// <typeparam name="T">The type of the objects.</typeparam>
public abstract class GameObjectsSwitcher<T> : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button that steps to the next object.")]
    private UIEventButton forwardButton;

    [SerializeField]
    [Tooltip("Button that steps to the previous object.")]
    private UIEventButton backwardButton;

    [SerializeField]
    [Tooltip("Value indicating whether the buttons are hidden while there is one object or none.")]
    private bool hideButtonsForSingleObject = true;

    private readonly List<T> objects = new List<T>();
    private int currentIndex = -1;

    /// <summary>
    /// Raised with the new current object after a step forward.
    /// </summary>
    public event Action<T> MovedForward;

    /// <summary>
    /// Raised with the new current object after a step backward.
    /// </summary>
    public event Action<T> MovedBackward;

    /// <summary>
    /// Gets the current object, or the default value when there is none.
    /// </summary>
    public T CurrentObject
    {
        get { return this.currentIndex >= 0 ? this.objects[this.currentIndex] : default(T); }
    }

    /// <summary>
    /// Gets the index of the current object, or -1 when there is none.
    /// </summary>
    public int CurrentIndex
    {
        get { return this.currentIndex; }
    }

    /// <summary>
    /// Gets the number of objects.
    /// </summary>
    public int Count
    {
        get { return this.objects.Count; }
    }

    protected virtual void Awake()
    {
        if (this.forwardButton != null)
        {
            this.forwardButton.Click += this.ForwardButton_Click;
        }

        if (this.backwardButton != null)
        {
            this.backwardButton.Click += this.BackwardButton_Click;
        }
    }

    /// <summary>
    /// Takes the objects to step through, in order; the first one becomes the current one.
    /// </summary>
    /// <param name="items">The objects.</param>
    public void Initialize(IEnumerable<T> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException("items");
        }

        this.objects.Clear();
        this.objects.AddRange(items);
        this.currentIndex = this.objects.Count > 0 ? 0 : -1;
        this.UpdateButtons();
    }

    /// <summary>
    /// Makes the object the current one without raising the events.
    /// </summary>
    /// <param name="item">An object of the list.</param>
    public void SetCurrentObject(T item)
    {
        int index = this.objects.IndexOf(item);
        if (index < 0)
        {
            throw new ArgumentException(string.Format("The object {0} is not among the switched objects.", item), "item");
        }

        this.currentIndex = index;
        this.UpdateButtons();
    }

    /// <summary>
    /// Steps to the next object, if there is one.
    /// </summary>
    public void MoveForward()
    {
        if (this.currentIndex < 0 || this.currentIndex >= this.objects.Count - 1)
        {
            return;
        }

        this.currentIndex++;
        this.UpdateButtons();
        this.Raise(this.MovedForward);
    }

    /// <summary>
    /// Steps to the previous object, if there is one.
    /// </summary>
    public void MoveBackward()
    {
        if (this.currentIndex <= 0)
        {
            return;
        }

        this.currentIndex--;
        this.UpdateButtons();
        this.Raise(this.MovedBackward);
    }

    private void Raise(Action<T> handler)
    {
        if (handler != null)
        {
            handler(this.CurrentObject);
        }
    }

    private void UpdateButtons()
    {
        bool areButtonsVisible = !this.hideButtonsForSingleObject || this.objects.Count > 1;
        UpdateButton(this.forwardButton, areButtonsVisible, this.currentIndex >= 0 && this.currentIndex < this.objects.Count - 1);
        UpdateButton(this.backwardButton, areButtonsVisible, this.currentIndex > 0);
    }

    private static void UpdateButton(UIEventButton button, bool isVisible, bool isEnabled)
    {
        if (button == null)
        {
            return;
        }

        button.gameObject.SetActive(isVisible);
        button.isEnabled = isEnabled;
    }

    private void ForwardButton_Click()
    {
        this.MoveForward();
    }

    private void BackwardButton_Click()
    {
        this.MoveBackward();
    }
}
