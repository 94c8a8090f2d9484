/*
 * Runs the terms and age check. On the iPhone player, three static callbacks are handed to the
 * native terms dialog. Elsewhere the flow is faked: InitTerms reports at once that verification is
 * needed, and ShowTerms reports the criteria as met after kFakeAnswerDelay seconds. InitTerms must
 * run before any callback fires, because the callbacks call the two actions it stores.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Valbezo;

public class TermsCOPPAiOS : TermsCOPPADriver
{
	#region Variables
	/// <summary>
	/// Set by InitTerms, and called when verification is needed.
	/// </summary>
	static System.Action _NeedToOpenCallBack;
	/// <summary>
	/// Set by InitTerms, and told the age result.
	/// </summary>
	static System.Action<bool> _OnCriteriaMetcallBack;
	/// <summary>
	/// Keeps the last age result reported to OnCriteriaMet.
	/// </summary>
	protected static bool _bIsAgeCriteriaMet;
	System.Threading.Timer timer;

	/// <summary>
	/// Keeps the last string sent through SetLastResultString.
	/// </summary>
	static string _lastResult = null;

	// Seconds the fake user takes to answer, off the device
	const float kFakeAnswerDelay = 1f;
	#endregion

	#region iOS call to Native API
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

	// The native side reports through these
	delegate void StringCallback(string res);
	delegate void VoidCallback();
	delegate void BoolCallback(bool res);

	[DllImport ("__Internal")]
	private static extern void TermsChillingo_SetCallbacks_iOS(StringCallback setLastResultString, VoidCallback onNeedVerification, BoolCallback onCriteriaMet);
	#endregion

	#region Constructor
	public TermsCOPPAiOS()
	{
	}
	#endregion

	#region Public method
	public void InitTerms(System.Action NeedToOpenFct, System.Action<bool> OnCriteriaMetFct)
	{
		_NeedToOpenCallBack = NeedToOpenFct;
		_OnCriteriaMetcallBack = OnCriteriaMetFct;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// The callbacks are registered before the native init, so anything init reports
			// reaches the stored actions.
			TermsChillingo_SetCallbacks_iOS(SetLastResultString, OnNeedVerification, OnCriteriaMet);
			InitTermsChillingo_iOS();
		}
		else
		{
			// Off the device the terms always need a verification
			OnNeedVerification();
		}
	}

	void FakeFinishedForEditor(GameplayTimer timer)
	{
		// The timer's object is destroyed first, then the criteria are reported as met.
		UnityEngine.Object.Destroy(timer.gameObject);
		OnCriteriaMet(true);
	}

	public void ShowTerms()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShowTermsChillingo_iOS();
		}
		else
		{
			GameObject timerObject = new GameObject("TermsCOPPAFakeAnswer");
			// The object survives scene loads, so the fake answer still arrives if the scene
			// changes during the delay.
			UnityEngine.Object.DontDestroyOnLoad(timerObject);
			GameplayTimer fakeTimer = GameplayTimer.CreateComponentInGameObject(timerObject);
			// The lambda captures fakeTimer, so the handler can destroy that timer's own object.
			fakeTimer.onTimerEnd = () => FakeFinishedForEditor(fakeTimer);
			fakeTimer.Start(kFakeAnswerDelay);
		}
	}

	[AOT.MonoPInvokeCallback(typeof(StringCallback))]
	static void SetLastResultString(string res)
	{
		_lastResult = res;
	}

	[AOT.MonoPInvokeCallback(typeof(VoidCallback))]
	static void OnNeedVerification()
	{
		_NeedToOpenCallBack();
	}

	[AOT.MonoPInvokeCallback(typeof(BoolCallback))]
	static void OnCriteriaMet(bool res)
	{
		_bIsAgeCriteriaMet = res;
		_OnCriteriaMetcallBack(res);
	}
	#endregion
}
