/*
 * Action step that starts an animated VIP switch-on of one environment object, and continues the
 * action chain when that object reports completion.
 */
using Dranera.Unity;

namespace Dranera.Unity.Actions
{
	/// <summary>
	/// Represents switching the VIP appearance of the given environment object as executing action.
	/// </summary>
	public sealed class SwitchObjectVipAppearanceAction : ExecutingAction
	{
		private readonly VipEnvironmentObject vipEnvironmentObject;

		public SwitchObjectVipAppearanceAction(VipEnvironmentObject vipEnvironmentObject)
		{
			this.vipEnvironmentObject = vipEnvironmentObject;
		}

		public override void Execute()
		{
			// The handler is attached before the call so that a synchronous report is still
			// caught. It detaches itself, so a later switch-on of the same object does not advance
			// this chain again.
			vipEnvironmentObject.VipAppearanceSwitchedOn += VipEnvironmentObject_VipAppearanceSwitchedOn;
			vipEnvironmentObject.SwitchVipAppearanceOn(false);
		}

		private void VipEnvironmentObject_VipAppearanceSwitchedOn()
		{
			vipEnvironmentObject.VipAppearanceSwitchedOn -= VipEnvironmentObject_VipAppearanceSwitchedOn;
			InvokeNextActions();
		}
	}
}
