namespace Tutorial
{
    using System;

    /// <summary>
    /// The tutorial's full-screen input: it reports taps on the screen and can hold back every
    /// other input while the tutorial waits for a tap.
    /// </summary>
    public interface ITutorialScreenInput
    {
        /// <summary>
        /// Raised when the player taps the screen.
        /// </summary>
        event Action ScreenClick;

        /// <summary>
        /// Gets or sets a value indicating whether input other than the screen tap is held back.
        /// </summary>
        bool IsInputBlocked { get; set; }
    }
}
