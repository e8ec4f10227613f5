/*
 * Tutorial condition that never passes and reads no parameters from its configuration.
 */
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
	public sealed class AlwaysFalseCondition : TutorialCondition
	{
		public override bool Check()
		{
			return false;
		}

		protected override void Initialize(TutorialActionCondition actionCondition)
		{
		}
	}
}
