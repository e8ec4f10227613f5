/*
 * Base for a tutorial step that waits for one user action. StartWait marks the step as awaiting
 * and, when required locations are set, polls them every frame. Complete and Interrupt both clear
 * the awaiting flag, run the subclass's OnFinish cleanup, and then raise Done or ImpossibleToDo.
 * Because a wrong location interrupts inside StartWait itself, subclasses check IsAwaiting after
 * calling base.StartWait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public abstract class WaitUserAction
    {
        public event Action Done;

        public event Action ImpossibleToDo;
       
        /// <summary>
        /// When null or empty, no location check runs at all.
        /// </summary>
        public string[] RequiredLocations { get; set; }

        protected WaitUserAction(MonoBehaviour contextBehaviour)
        {
            ContextBehaviour = contextBehaviour;
        }

        protected MonoBehaviour ContextBehaviour { get; private set; }

        protected bool IsAwaiting { get; private set; }

        public virtual void Initialize(TutorialWaitUserAction userAction)
        {
            // Copies the configured array; the List constructor throws if RequiredLocations is
            // null.
            RequiredLocations = new List<string>(userAction.RequiredLocations).ToArray();
        }

        public virtual void StartWait()
        {
            Logger.Log(string.Format("{0} StartWait", GetType().Name), "TUTORIAL");
            IsAwaiting = true;
            
            if (RequiredLocations != null && RequiredLocations.Length > 0)
            {
                // The coroutine runs straight away up to its first yield, so a wrong location
                // interrupts before StartWait returns.
                ContextBehaviour.StartCoroutine(CheckLocationsCoroutine());
            }
        }

        public void Complete()
        {
            Logger.Log(string.Format("{0} OnDone", GetType().Name), "TUTORIAL");
            // Cleared before OnFinish and the event, so polling loops stop and handlers that run
            // later see the step as over.
            IsAwaiting = false;
            OnFinish();
            OnDone();
        }

        protected void Interrupt()
        {
            Logger.Log(string.Format("{0} OnImpossibleToDo", GetType().Name), "TUTORIAL");
            IsAwaiting = false;
            OnFinish();
            OnImpossibleToDo();
        }

        protected abstract void OnFinish();
        
        /// <summary>
        /// Keeps the step alive one frame at a time while any listed location holds. The loop ends
        /// after an Interrupt here, or when a Complete elsewhere clears IsAwaiting.
        /// </summary>
        private IEnumerator CheckLocationsCoroutine()
        {
            while (IsAwaiting)
            {
                if (IsProperLocation())
                {
                    yield return null;
                }
                else
                {
                    Interrupt();
                }
            }
        }
        
        /// <summary>
        /// Any single match passes; for example, ["ShopUpgrades", "Shop"] is accepted when either
        /// check succeeds.
        /// </summary>
        private bool IsProperLocation()
        {
            foreach (string location in RequiredLocations)
            {
                if (TutorialLocation.Check(location))
                {
                    return true;
                }
            }

            return false;
        }

        private void OnDone()
        {
            // Reading the event into a local first keeps the null check and the call on the same
            // delegate.
            Action handler = Done;
            if (handler != null)
            {
                handler();
            }
        }

        private void OnImpossibleToDo()
        {
            Action handler = ImpossibleToDo;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
