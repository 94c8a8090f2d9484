using UnityEngine;
using Valbezo.Utils;

namespace Valbezo
{
	public class PlatformBrigeWin : IPlatformBridge 
	{
	    #region Instance variables
		/// <summary>
		/// Reads the build config file shipped with the game. This class declares no native calls.
		/// </summary>
		private SimpleBuildConfigXmlParser buildConfigParser = null;
	    #endregion

		const string kBuildConfigResource = "BuildConfig";

		public PlatformBrigeWin()
	    {
			buildConfigParser = new SimpleBuildConfigXmlParser(((TextAsset)Resources.Load(kBuildConfigResource)).text);
	    }

		public bool IsPluginEnabled(string sPluginName)
		{
			return buildConfigParser.IsPluginEnabled(sPluginName);
		}

		public string GetBuildConfigVariable(string variableName)
		{
			return buildConfigParser.Get(variableName);
		}

		public bool ContainsBuildConfigVariable(string variableName)
		{
			return buildConfigParser.Contains(variableName);
		}
	}
}
