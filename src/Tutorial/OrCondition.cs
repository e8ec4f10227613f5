/*
 * Combines child conditions built from a configuration node's inner conditions, and passes when at
 * least one child passes. Initialize creates each child through TutorialCondition.CreateCondition,
 * so Or nodes can nest other composite conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public sealed class OrCondition : TutorialCondition
    {
        public OrCondition()
        {
        }

        public IEnumerable<TutorialCondition> Conditions { get; set; }

        /// <summary>
        /// An empty list counts as passing, so an Or with no inner conditions behaves like
        /// TrueCondition. The first enumerator only tests whether the list is empty.
        /// </summary>
        public override bool Check()
        {
            var enumerator = Conditions.GetEnumerator();
            var hasConditions = enumerator.MoveNext();
            if (!hasConditions)
            {
                return true;
            }

            // Children are checked in order, and evaluation stops at the first child that passes,
            // so later children are not checked.
            foreach (var condition in Conditions)
            {
                var checkResult = condition.Check();
                if (checkResult)
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            // Produces "Or: " followed by each child's own text. Entries are separated by commas,
            // with no comma after the last one.
            var stringBuilder = new StringBuilder(30);
            stringBuilder.Append("Or: ");
            var enumerator = Conditions.GetEnumerator();
            var hasNext = enumerator.MoveNext();
            while (hasNext)
            {
                var condition = enumerator.Current;
                // A null entry ends the description, as in AndCondition.
                if (condition != null)
                {
                    var conditionStr = condition.ToString();
                    // Advancing before appending tells the loop whether another entry follows and
                    // therefore whether a separator is needed.
                    hasNext = enumerator.MoveNext();
                    var postfix = hasNext ? "," : string.Empty;
                    stringBuilder.Append(conditionStr + postfix);
                }
                else
                {
                    break;
                }
            }

            return stringBuilder.ToString();
        }

        protected override void Initialize(TutorialActionCondition actionCondition)
        {
            // Each inner configuration node becomes one child, in configuration order, which is
            // also the order Check tries them.
            var conds = new List<TutorialCondition>(actionCondition.InnerConditions.Count);

            foreach (var inner in actionCondition.InnerConditions)
            {
                TutorialCondition cond = TutorialCondition.CreateCondition(inner);
                conds.Add(cond);
            }

            Conditions = conds;
        }
    }
}
