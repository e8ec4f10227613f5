using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dranera.Unity.Actions
{
    /// <summary>
    /// Builds the flows that switch the VIP look of the military base's objects on and off. The
    /// animated switch-on shows each group of objects in turn: the camera goes to the group's
    /// anchor, the objects switch on one after another, and at the end the camera goes back to the
    /// anchor it started from.
    /// </summary>
    public sealed class MilitaryBaseVipEnvironmentManager : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        [Tooltip("Groups of VIP objects, each shown from its own camera anchor, in the order they are switched on.")]
        private VipObjectsGroup[] groups = new VipObjectsGroup[0];

        [SerializeField]
        [Tooltip("Seconds the camera stays on a group after its objects have switched on.")]
        private float delayAfterGroup = 0.5f;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the flow that switches the VIP look of every object on.
        /// </summary>
        /// <param name="isAnimated">Whether the camera shows each group while its objects switch on; otherwise every object switches at once.</param>
        /// <returns>The flow, not started yet.</returns>
        public ExecutingAction GetSwitchingVipOnAnimation(bool isAnimated)
        {
            if (!isAnimated)
            {
                return new FunctionalityAction(() => ForEachObject(item => item.SwitchVipAppearanceOn(true)));
            }

            // The camera is moved only to an anchor it is not on, since a navigation to the current
            // anchor may never report that the camera has anchored.
            var cameraManager = Singleton<MilitaryBaseCameraManager>.Instance;
            var hasStartAnchor = cameraManager != null && cameraManager.CurrentAnchor != null;
            var startAnchor = hasStartAnchor ? cameraManager.CurrentAnchor.Id : default(MilitaryBaseCameraAnchorId);
            var currentAnchor = startAnchor;
            var actions = new List<ExecutingAction>();
            foreach (var group in groups)
            {
                if (cameraManager != null && (!hasStartAnchor || group.CameraAnchor != currentAnchor))
                {
                    actions.Add(new AnchorCameraAction(cameraManager, group.CameraAnchor));
                    currentAnchor = group.CameraAnchor;
                    hasStartAnchor = true;
                }

                foreach (var item in group.Objects)
                {
                    if (item != null)
                    {
                        actions.Add(new SwitchObjectVipAppearanceAction(item));
                    }
                }

                actions.Add(new WaitForSecondsAction(this, delayAfterGroup));
            }

            if (cameraManager != null && cameraManager.CurrentAnchor != null && currentAnchor != startAnchor)
            {
                actions.Add(new AnchorCameraAction(cameraManager, startAnchor));
            }

            return new LinearMultyAction(actions.ToArray());
        }

        /// <summary>
        /// Gets the flow that switches the VIP look of every object off.
        /// </summary>
        /// <param name="isAnimated">Whether the switch is animated; the objects switch off at once either way, as none has an animation for it.</param>
        /// <returns>The flow, not started yet.</returns>
        public ExecutingAction GetSwitchingVipOffFlow(bool isAnimated)
        {
            return new FunctionalityAction(() => ForEachObject(item => item.SwitchVipAppearanceOff()));
        }

        #endregion

        #region Methods

        private void ForEachObject(Action<VipEnvironmentObject> action)
        {
            foreach (var group in groups)
            {
                foreach (var item in group.Objects)
                {
                    if (item != null)
                    {
                        action(item);
                    }
                }
            }
        }

        #endregion

        #region Nested type: VipObjectsGroup

        /// <summary>
        /// VIP objects shown together from one camera anchor.
        /// </summary>
        [Serializable]
        public sealed class VipObjectsGroup
        {
            [Tooltip("Anchor the camera shows the group from.")]
            public MilitaryBaseCameraAnchorId CameraAnchor;

            [Tooltip("Objects of the group, in the order they switch on.")]
            public VipEnvironmentObject[] Objects = new VipEnvironmentObject[0];
        }

        #endregion
    }
}
