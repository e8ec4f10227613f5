/*
 * Closes the generic configuration manager over AppConfiguration and adds no members of its own.
 */
using Dranera.Unity.Common.Core;

public class AppConfigurationManager : ConfigurationManager<AppConfiguration>
{

}
