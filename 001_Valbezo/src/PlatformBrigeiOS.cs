using UnityEngine;
using System.Runtime.InteropServices;

public class PlatformBrigeiOS : Valbezo.IPlatformBridge 
{
	/// <summary>
	/// Static so the static ReceiveResult can store what the native side sends back.
	/// </summary>
	static string _sCurrentResult = null;
	
	#region Native Method Declaration
	[DllImport ("__Internal")]
	public static extern bool Plugin_isEnabled(string sPluginName);

	[DllImport ("__Internal")]
	public static extern void Plugin_GetBuildConfigVariable(string variableName);

	[DllImport ("__Internal")]
	public static extern bool Plugin_ContainsBuildConfigVariable(string variableName);
	#endregion

   	static void ReceiveResult(string sRes)
    {
		_sCurrentResult = sRes;
    }

    #region Constructor
	public PlatformBrigeiOS()
    {
		// This native call runs during construction, so building this object outside the iOS
		// player throws.
		UnityEngine.Debug.Log("Plugin_isEnabled(\"Game Center\") = " + Plugin_isEnabled("Game Center"));
    }
	#endregion

	public bool IsPluginEnabled(string sPluginName)
	{
		return Plugin_isEnabled(sPluginName);
	}

	// The native side answers through ReceiveResult
	public string GetBuildConfigVariable(string variableName)
	{
		Plugin_GetBuildConfigVariable(variableName);
		return _sCurrentResult;
	}

	public bool ContainsBuildConfigVariable(string variableName)
	{
		return Plugin_ContainsBuildConfigVariable(variableName);
	}
}
