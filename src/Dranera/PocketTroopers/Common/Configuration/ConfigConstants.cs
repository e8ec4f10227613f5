using System;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Keys of the skill level parameters that change a soldier's base parameters.
    /// </summary>
    public static class ConfigConstants
    {
        /// <summary>
        /// The key of the bonus that a skill gives to the parameter of its own soldier, e.g.
        /// "AttackModifier".
        /// </summary>
        public static string GetParameterModifierKey(BaseParameter parameter)
        {
            return GetParameterName(parameter) + "Modifier";
        }

        /// <summary>
        /// The key of the bonus that a skill gives to the parameter of the other soldiers of the
        /// squad, e.g. "AllyAttackModifier".
        /// </summary>
        public static string GetAllyParameterModifierKey(BaseParameter parameter)
        {
            return "Ally" + GetParameterModifierKey(parameter);
        }

        /// <summary>
        /// One name for each parameter, whatever name of it the caller used.
        /// </summary>
        private static string GetParameterName(BaseParameter parameter)
        {
            switch (parameter)
            {
                case BaseParameter.Health:
                    return "Health";
                case BaseParameter.Attack:
                    return "Attack";
                case BaseParameter.Defence:
                    return "Defense";
                case BaseParameter.Accuracy:
                    return "Accuracy";
                default:
                    throw new ArgumentException(string.Format("There is no modifier of the parameter {0}.", parameter));
            }
        }
    }
}
