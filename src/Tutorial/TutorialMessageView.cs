/*
 * Base view for tutorial messages. Show activates the object and types the message text through a
 * typewriter; Hide completes and resets the typing, then deactivates the object. The typewriter's
 * finished signal is subscribed once in Awake and passed on both to the public
 * TypewriterFinishedTyping event and to a virtual hook that subclasses override.
 */
using System;
using UnityEngine;

namespace Tutorial
{
    public class TutorialMessageView : MonoBehaviour
    {
        [SerializeField]
        private UILabelTypewriter typeWriter;

        public event Action TypewriterFinishedTyping;

        public bool IsTyping
        {
            get
            {
                return this.typeWriter.IsTyping;
            }
        }

        /// <summary>
        /// Assigning a new typewriter here does not move the Awake subscription, which stays on the
        /// typewriter present at Awake.
        /// </summary>
        public UILabelTypewriter TypeWriter
        {
            get
            {
                return this.typeWriter;
            }

            set
            {
                this.typeWriter = value;
            }
        }

        private void Awake()
        {
            // Awake runs when the object is first activated, so on a view that starts inactive,
            // Show's SetActive(true) triggers this subscription before StartTyping.
            this.typeWriter.FinishedTyping += this.Typewriter_FinishedTyping;
        }

        public virtual void Show(Message message)
        {
            this.gameObject.SetActive(true);
            var messageText = message.Text;
            this.typeWriter.StartTyping(messageText);
            Logger.Log(string.Format("Show tutorial message of type {0}: {1}.", message.GetType().Name, messageText), LogGroups.Tutorial, LogChannels.DebugOnly);
        }

        public virtual void Hide()
        {
            this.FinishTyping();
            this.typeWriter.ResetTypingParameters();
            this.gameObject.SetActive(false);
        }

        public void FinishTyping()
        {
            this.typeWriter.FinishTyping();
        }

        protected virtual void TypewriterFinishedTypingEventHandler()
        {
        }

        private void Typewriter_FinishedTyping()
        {
            // Outside subscribers are notified before the subclass hook runs.
            this.OnTypewriterFinishedTyping();
            this.TypewriterFinishedTypingEventHandler();
        }

        private void OnTypewriterFinishedTyping()
        {
            var handler = this.TypewriterFinishedTyping;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
