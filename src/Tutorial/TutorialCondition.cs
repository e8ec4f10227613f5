/*
 * Base type of the tutorial conditions and the factory that builds them from configuration nodes.
 * CreateCondition picks a subclass from the node's name and then calls its Initialize. There the
 * subclass reads its parameters through the TryGetParameter overloads. Each parameter found is
 * appended to a private debug text that ToString reports, so logs show what a condition was
 * configured with.
 */
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public abstract class TutorialCondition
    {
        /// <summary>
        /// Grows by "Name=value, " for every parameter found. It stays null when none was found,
        /// which ToString renders as empty parentheses.
        /// </summary>
        private string debugString;

        public abstract bool Check();

        protected abstract void Initialize(TutorialActionCondition actionCondition);

        protected TutorialCondition()
        {
        }

        /// <summary>
        /// Composite nodes recurse: OrCondition's Initialize calls back into this method for each
        /// inner node.
        /// </summary>
        public static TutorialCondition CreateCondition(TutorialActionCondition actionCondition)
        {
            var tutorialConditionName = actionCondition.Name;
            TutorialCondition condition;
            switch (tutorialConditionName)
            {
                case TutorialConditionName.And:
                    condition = new AndCondition();
                    break;
                case TutorialConditionName.Or:
                    condition = new OrCondition();
                    break;
                case TutorialConditionName.DynamyticLocationIs:
                    condition = new LocationCondition();
                    break;
                case TutorialConditionName.ArmyState:
                    condition = new ArmyStateCondition();
                    break;
                case TutorialConditionName.PlayerState:
                    condition = new PlayerStateCondition();
                    break;
                case TutorialConditionName.BattleState:
                    condition = new BattleStateCondition();
                    break;
                case TutorialConditionName.IsPrepareToMultiwaveBattle:
                    condition = new PrepareToMultiwaveBattleCondition();
                    break;
                case TutorialConditionName.AlwaysFalse:
                    condition = new AlwaysFalseCondition();
                    break;
                case TutorialConditionName.TutorialProgress:
                    condition = new TutorialProgressCondition();
                    break;
                // An unrecognised name falls back to AlwaysFalseCondition. The warning logs the
                // requested name, the build version and the substitute's type name.
                default:
                    condition = new AlwaysFalseCondition();
                    Logger.LogWarning(
                        string.Format(
                            "Tutorial condition {0} is not implemented yet in version {1}. Create {2} instead",
                            tutorialConditionName,
                            BuildVersionProvider.GetBuildVersion(),
                            condition.GetType().Name),
                        Logger.LogNames.Ungrouped);
                    break;
            }

            // Initialize runs for every created condition, including the fallback. It must follow
            // construction because the subclass constructors used here take no configuration.
            condition.Initialize(actionCondition);

            return condition;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", GetType().Name, debugString);
        }

        /// <summary>
        /// An absent parameter yields null, which the subclasses treat as no constraint. The return
        /// value reports whether the parameter was present.
        /// </summary>
        protected bool TryGetParameter(TutorialActionCondition actionCondition, TutorialParameterName parameterName, out int? paramValue)
        {
            bool parameterExists = actionCondition.HasParameter(parameterName);

            paramValue = null;
            if (parameterExists)
            {
                paramValue = actionCondition.GetIntegerParameter(parameterName);
                debugString += string.Format("{0}={1}, ", parameterName, paramValue);
            }

            return parameterExists;
        }

        protected bool TryGetParameter(TutorialActionCondition actionCondition, TutorialParameterName parameterName,
            out bool? paramValue)
        {
            bool parameterExists = actionCondition.HasParameter(parameterName);

            paramValue = null;
            if (parameterExists)
            {
                paramValue = actionCondition.GetBooleanParameter(parameterName);
                debugString += string.Format("{0}={1}, ", parameterName, paramValue);
            }

            return parameterExists;
        }

        /// <summary>
        /// Unlike the nullable overload, absence yields false here. Through the out value alone, a
        /// missing flag cannot be told apart from an explicit false.
        /// </summary>
        protected bool TryGetParameter(TutorialActionCondition actionCondition, TutorialParameterName parameterName,
            out bool paramValue)
        {
            bool parameterExists = actionCondition.HasParameter(parameterName);

            paramValue = false;
            if (parameterExists)
            {
                paramValue = actionCondition.GetBooleanParameter(parameterName);
                debugString += string.Format("{0}={1}, ", parameterName, paramValue);
            }

            return parameterExists;
        }

        /// <summary>
        /// An absent string parameter yields null.
        /// </summary>
        protected bool TryGetParameter(TutorialActionCondition actionCondition, TutorialParameterName parameterName, out string paramValue)
        {
            bool parameterExists = actionCondition.HasParameter(parameterName);

            paramValue = null;
            if (parameterExists)
            {
                paramValue = actionCondition.GetStringParameter(parameterName);
                debugString += string.Format("{0}={1}, ", parameterName, paramValue);
            }

            return parameterExists;
        }
    }
}
