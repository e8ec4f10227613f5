/*
 * Defines the texts a tutorial step can show on the TutorialScreen. Each subclass stores
 * localization keys and resolves them through Loc in the "Tutorial" table each time a text
 * property is read. The base class only forwards Show and Hide to the screen. IsEmpty depends only
 * on whether the main message key is null or empty, never on the translated result.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public class CutsceneMessage : Message
    {
        private readonly string messageKey;

        private readonly string actorName;

        public CutsceneMessage(TutorialScreen tutorialScreen, string messageKey, string actorName)
            : base(tutorialScreen)
        {
            this.messageKey = messageKey;
            this.actorName = actorName;
        }

        /// <summary>
        /// Prefixes the speaker: actorName "Guide" and translation "Follow me" give "Guide: Follow
        /// me"; a null actorName leaves ": Follow me".
        /// </summary>
        public override string Text
        {
            get
            {
                string messageFromKey = Loc.GetTranslation("Tutorial", messageKey);
                return string.Format("{0}: {1}", actorName, messageFromKey);
            }
        }

        /// <summary>
        /// Only the key is checked, so a key with no translation still counts as not empty.
        /// </summary>
        public override bool IsEmpty
        {
            get { return String.IsNullOrEmpty(messageKey); }
        }
    }

    public abstract class Message
    {
        private readonly TutorialScreen screen;

        protected Message(TutorialScreen screen)
        {
            this.screen = screen;
        }

        public abstract string Text { get; }

        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Show passes this message object itself to the screen, while Hide passes nothing, so
        /// which message gets hidden is up to the screen.
        /// </summary>
        public void Show()
        {
            screen.ShowMessage(this);
        }

        public void Hide()
        {
            screen.HideMessage();
        }
    }

    public sealed class StoryMessage : Message
    {
        private readonly string messageKey;

        private readonly string titleKey;

        private readonly string hintKey;

        /// <summary>
        /// The title and hint keys are resolved separately from the message key and play no part in
        /// IsEmpty.
        /// </summary>
        public StoryMessage(TutorialScreen screen, string messageKey, string titleKey, string hintKey, StoryActor actor)
            : base(screen)
        {
            this.messageKey = messageKey;
            this.titleKey = titleKey;
            this.hintKey = hintKey;
            Actor = actor;
        }

        public override string Text
        {
            get { return Loc.GetTranslation("Tutorial", messageKey); }
        }

        public override bool IsEmpty
        {
            get { return String.IsNullOrEmpty(messageKey); }
        }

        public string Title
        {
            get { return Loc.GetTranslation("Tutorial", titleKey); }
        }

        public string Hint
        {
            get { return Loc.GetTranslation("Tutorial", hintKey); }
        }

        public StoryActor Actor { get; private set; }
    }

    public class TextMessage : Message
    {
        private readonly string messageKey;

        /// <summary>
        /// An omitted position defaults to the enum's zero value.
        /// </summary>
        public TextMessage(TutorialScreen tutorialScreen, string messageKey, TutorialTextMessagePosition messagePosition = default(TutorialTextMessagePosition))
            : base(tutorialScreen)
        {
            this.messageKey = messageKey;
            MessagePosition = messagePosition;
        }

        public override string Text
        {
            get { return Loc.GetTranslation("Tutorial", messageKey); }
        }

        public override bool IsEmpty
        {
            get { return String.IsNullOrEmpty(messageKey); }
        }

        public TutorialTextMessagePosition MessagePosition { get; private set; }
    }

    public class TitleMessage : Message
    {
        private readonly string messageKey;

        public TitleMessage(TutorialScreen tutorialScreen, string messageKey)
            : base(tutorialScreen)
        {
            this.messageKey = messageKey;
        }

        public override string Text
        {
            get { return Loc.GetTranslation("Tutorial", messageKey); }
        }

        public override bool IsEmpty
        {
            get { return String.IsNullOrEmpty(messageKey); }
        }
    }
}
