/*
 * Runs one tutorial step: shows its optional message, then waits on an optional user action. The
 * step ends with Finished when the action is done, or with ImpossibleToFinish when the action
 * reports it cannot be done. Both endings first unsubscribe from the action and hide the message.
 */
using System;

namespace Tutorial
{
    public class TutorialStep
    {
        public event Action Finished;

        public event Action ImpossibleToFinish;

        public Message Message { get; set; }

        public WaitUserAction WaitUserAction { get; set; }

        public virtual void Start()
        {
            if (Message != null)
            {
                Message.Show();
            }

            // Handlers are attached before StartWait, so an action that completes at once is still
            // caught. A step with no wait action finishes immediately, so its message is shown and
            // hidden within the same call.
            if (WaitUserAction != null)
            {
                AddWaitEventHanlers();
                WaitUserAction.StartWait();
            }
            else
            {
                Finish();
            }
        }

        public void Finish()
        {
            Stop();
            OnFinished();
        }

        private void Stop()
        {
            if (WaitUserAction != null)
            {
                RemoveWaitEventHanlers();
            }

            if (Message != null)
            {
                Message.Hide();
            }
        }

        private void AddWaitEventHanlers()
        {
            WaitUserAction.Done += WaitUserAction_Done;
            WaitUserAction.ImpossibleToDo += WaitUserAction_ImpossibleToDo;
        }

        private void RemoveWaitEventHanlers()
        {
            WaitUserAction.Done -= WaitUserAction_Done;
            WaitUserAction.ImpossibleToDo -= WaitUserAction_ImpossibleToDo;
        }

        private void WaitUserAction_Done()
        {
            Finish();
        }

        private void WaitUserAction_ImpossibleToDo()
        {
            // Stop runs without raising Finished, so listeners get only ImpossibleToFinish.
            Stop();
            OnImpossibleToFinish();
        }

        private void OnFinished()
        {
            var handler = Finished;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnImpossibleToFinish()
        {
            var handler = ImpossibleToFinish;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
