using System;
using System.Runtime.InteropServices;
using Valbezo;

public class TermsCOPPAiOS : TermsCOPPADriver
{
	#region Variables
	/// <summary>
	/// Static so the static native callbacks below can reach them. A later InitTerms replaces the
	/// earlier callbacks.
	/// </summary>
	static System.Action _NeedToOpenCallBack;
	static System.Action<bool> _OnCriteriaMetcallBack;
	protected static bool _bIsAgeCriteriaMet;
	System.Threading.Timer timer;

	static string _lastResult = null;
	#endregion

	#region iOS call to Native API
	/// <summary>
	/// These native getters return nothing. Their text has to come back through a static handler
	/// such as SetLastResultString.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void GetLocaleCountry_iOS();

	[DllImport ("__Internal")]
	private static extern void GetUrlTOS_iOS();

	[DllImport ("__Internal")]
	private static extern void GeturlForPrivacyPolicy_iOS();

	[DllImport ("__Internal")]
	private static extern void GeturlForEULA_iOS();

	[DllImport ("__Internal")]
	private static extern void InitTermsChillingo_iOS();

	[DllImport ("__Internal")]
	private static extern void ShowTermsChillingo_iOS();
	#endregion

	#region Constructor
	public TermsCOPPAiOS()
	{
	}
	#endregion

	#region Public method
	public void InitTerms(System.Action NeedToOpenFct, System.Action<bool> OnCriteriaMetFct)
	{
	}

	void FakeFinishedForEditor(GameplayTimer timer)
	{
	}

	public void ShowTerms()
	{
	}

	static void SetLastResultString(string res)
	{
	}

	static void OnNeedVerification()
	{
	}

	static void OnCriteriaMet(bool res)
	{
	}
	#endregion
}
