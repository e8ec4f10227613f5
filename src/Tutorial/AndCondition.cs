/*
 * Combines child tutorial conditions into one that passes only when every child passes, building
 * the children from the configuration's inner conditions. Check stops at the first failing child,
 * and an empty list passes.
 */
using System.Collections.Generic;
using System.Text;
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
	public sealed class AndCondition : TutorialCondition
	{
		public IEnumerable<TutorialCondition> Conditions { get; set; }

		public override bool Check()
		{
			foreach (TutorialCondition condition in Conditions)
			{
				if (!condition.Check())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Joins children with commas, so two children give "And: A,B"; listing stops at the first
		/// null child.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(30);
			stringBuilder.Append("And: ");
			IEnumerator<TutorialCondition> enumerator = Conditions.GetEnumerator();
			bool hasNext = enumerator.MoveNext();
			while (hasNext)
			{
				TutorialCondition condition = enumerator.Current;
				if (condition != null)
				{
					string conditionText = condition.ToString();
					hasNext = enumerator.MoveNext();
					string separator = (hasNext ? "," : string.Empty);
					stringBuilder.Append($"{conditionText}{separator}");
					continue;
				}
				break;
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Children are created in configuration order, which is also the order Check evaluates
		/// them.
		/// </summary>
		protected override void Initialize(TutorialActionCondition actionCondition)
		{
			List<TutorialCondition> conditions = new List<TutorialCondition>(actionCondition.InnerConditions.Count);
			foreach (TutorialActionCondition innerCondition in actionCondition.InnerConditions)
			{
				TutorialCondition condition = CreateCondition(innerCondition);
				conditions.Add(condition);
			}
			Conditions = conditions;
		}
	}
}
