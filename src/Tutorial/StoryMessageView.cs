/*
 * Shows a story message with one actor portrait, a title and a hint on top of the base typing
 * view. It hides the battle setup view while the message is up. The setup view is looked up by tag
 * through GameObjectTag. Show hides it only if it is active in the hierarchy, and Hide always
 * shows it again.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class StoryMessageView : TutorialMessageView
    {
        [SerializeField]
        private GameObject[] actors;

        [SerializeField]
        private UILabel hintLabel;
        [SerializeField]
        private UILabel titleLabel;

        public override void Show(Message message)
        {
            base.Show(message);

            var storyMessage = (StoryMessage)message;
            this.SetActiveActor(storyMessage.Actor);
            this.titleLabel.text = storyMessage.Title;

            this.hintLabel.text = storyMessage.Hint;
            this.EnableSetupBattleView(false);
        }

        public override void Hide()
        {
            base.Hide();

            this.EnableSetupBattleView(true);
        }

        private void EnableSetupBattleView(bool enable)
        {
            var setupBattleViewGO = GameObjectTag.GetObject(GameObjectTagName.SetupBattleView);
            // With no tagged setup view in the scene there is nothing to toggle; GetObject has
            // already logged a warning.
            if (setupBattleViewGO != null)
            {
                var setupBattleView = setupBattleViewGO.GetComponent<BattleSetupView>();

                if (enable)
                {
                    setupBattleView.Show();
                }
                else if (setupBattleView.gameObject.activeInHierarchy)
                {
                    setupBattleView.Hide();
                }
            }
        }

        private void SetActiveActor(StoryActor actor)
        {
            // The enum value is used directly as an index, so the serialized actors array must
            // follow the enum's order and cover every value used.
            var actorId = (int)actor;
            // All actors are switched off first, so exactly one is active afterwards.
            for (int actorIndex = 0; actorIndex < this.actors.Length; ++actorIndex)
            {
                this.actors[actorIndex].SetActive(false);
            }

            this.actors[actorId].SetActive(true);
        }
    }
}
