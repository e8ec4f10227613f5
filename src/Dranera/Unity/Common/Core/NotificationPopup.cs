namespace Dranera.Unity.Common.Core
{
    using System;

    using UnityEngine;

    /// <summary>
    /// Popup with a title, a message and one button, shown above every scene; it is drawn with the
    /// engine's immediate-mode GUI, which needs no scene. Pressing the button hides the popup and
    /// raises <see cref="Close"/>.
    /// </summary>
    public sealed class NotificationPopup : PersistentGenericSingleton<NotificationPopup>
    {
        #region Public Events

        /// <summary>
        /// Raised when the player has closed the popup with its button.
        /// </summary>
        public event Action Close;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the popup is shown.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// Gets the shown title.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets the shown message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the text of the button.
        /// </summary>
        public string ButtonText { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Shows the popup with the given texts.
        /// </summary>
        public void Show(string title, string message, string buttonText)
        {
            Title = title;
            Message = message;
            ButtonText = buttonText;
            IsActive = true;
            Logger.Log(string.Format("Notification popup: {0}. {1}", title, message), LogTags.UI);
        }

        /// <summary>
        /// Handles the button: hides the popup and raises <see cref="Close"/>.
        /// </summary>
        public void OnButtonClick()
        {
            IsActive = false;
            var handler = Close;
            if (handler != null)
            {
                handler();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Draws the shown popup in the middle of the screen: its title, its message and its button.
        /// </summary>
        private void OnGUI()
        {
            if (!IsActive)
            {
                return;
            }

            GUILayout.BeginArea(new Rect(Screen.width / 4f, Screen.height / 4f, Screen.width / 2f, Screen.height / 2f));
            GUILayout.Box(Title);
            GUILayout.Label(Message);
            if (GUILayout.Button(ButtonText))
            {
                OnButtonClick();
            }

            GUILayout.EndArea();
        }

        #endregion
    }
}
