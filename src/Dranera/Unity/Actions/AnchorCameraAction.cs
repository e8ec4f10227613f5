/*
 * Action step that asks the camera manager to navigate to an anchor, and passes control to the
 * following actions only when the manager reports the camera anchored.
 */
using Dranera.Unity;

namespace Dranera.Unity.Actions
{
	/// <summary>
	/// Represents camera anchoring to the given position as executing action.
	/// </summary>
	public sealed class AnchorCameraAction : ExecutingAction
	{
		private readonly MilitaryBaseCameraManager cameraManager;
		private readonly MilitaryBaseCameraAnchorId anchorId;

		public AnchorCameraAction(MilitaryBaseCameraManager cameraManager, MilitaryBaseCameraAnchorId anchorId)
		{
			this.cameraManager = cameraManager;
			this.anchorId = anchorId;
		}

		public override void Execute()
		{
			// The handler is subscribed before navigating so that an anchoring reported during
			// NavigateTo is not missed. It removes itself on the first CameraAnchored event, so
			// the chain advances once.
			cameraManager.CameraAnchored += CameraManager_CameraAnchored;
			cameraManager.NavigateTo(anchorId);
		}

		private void CameraManager_CameraAnchored(CameraAnchor anchor)
		{
			cameraManager.CameraAnchored -= CameraManager_CameraAnchored;
			InvokeNextActions();
		}
	}
}
