/*
 * Answers plugin and build-config queries by calling into the iOS player. Yes/no questions return
 * directly. A variable's value comes back through ReceiveResult, which the constructor registers,
 * and is stored in a static field. GetBuildConfigVariable reads that field right after its native
 * call.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PlatformBrigeiOS : Valbezo.IPlatformBridge 
{
	/// <summary>
	/// This is the last string the native side reported, and all instances share it.
	/// </summary>
	static string _sCurrentResult = null;
	
	#region Native Method Declaration
	[DllImport ("__Internal")]
	public static extern bool Plugin_isEnabled(string sPluginName);

	[DllImport ("__Internal")]
	public static extern void Plugin_GetBuildConfigVariable(string variableName);

	[DllImport ("__Internal")]
	public static extern bool Plugin_ContainsBuildConfigVariable(string variableName);

	// The native side reports through this
	delegate void StringCallback(string sRes);

	[DllImport ("__Internal")]
	static extern void Plugin_SetResultCallback(StringCallback receiveResult);
	#endregion

	[AOT.MonoPInvokeCallback(typeof(StringCallback))]
   	static void ReceiveResult(string sRes)
    {
		_sCurrentResult = sRes;
    }

    #region Constructor
	public PlatformBrigeiOS()
    {
		// These native calls run during construction, so building this object outside the iOS
		// player throws.
		Plugin_SetResultCallback(ReceiveResult);
		// At start-up, logs whether the native side reports "Game Center" as enabled.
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
		// This returns whatever ReceiveResult stored last: the answer to this call only if the
		// native side reported it before returning, otherwise the previous answer, or null before
		// any.
		return _sCurrentResult;
	}

	public bool ContainsBuildConfigVariable(string variableName)
	{
		return Plugin_ContainsBuildConfigVariable(variableName);
	}
}
