/*
 * Build configuration queries: whether a plugin is enabled, and named variables.
 */
namespace Valbezo
{
	public interface IPlatformBridge
	{
		bool IsPluginEnabled(string sPluginName);
		string GetBuildConfigVariable(string variableName);
		bool ContainsBuildConfigVariable(string variableName);
	}
}
