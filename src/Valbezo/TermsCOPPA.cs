using System;

namespace Valbezo
{
	public class TermsCOPPA
	{
		#region Instance variables
		TermsCOPPADriver _driver = null;

		// Told once when the shown terms close: true when the user did not accept them
		System.Action<bool> _onTermsClosed = null;

		// Singleton Access
		static TermsCOPPA _instance = null;
		#endregion

		/// <summary>
		/// Static event: subscribers stay referenced until they unsubscribe, and they can subscribe
		/// before any instance exists.
		/// </summary>
		public static event System.Action OnCriteriaMetEvent;

		#region Initialization
		public TermsCOPPA()
		{
			// Off the device the iOS driver fakes the user's answer
			_driver = new TermsCOPPAiOS();
		}

		public static TermsCOPPA Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TermsCOPPA();
				}
				return _instance;
			}
		}

		public void Initialize(System.Action NeedToOpenFct, System.Action<bool> OnCriteriaMetFct)
		{
			_driver.InitTerms(NeedToOpenFct, bMet =>
			{
				OnCriteriaMetFct(bMet);
				OnCriteriaMet(bMet);
			});
		}

		public void Show()
		{
			_driver.ShowTerms();
		}

		public void OnCriteriaMet(bool bMet)
		{
			if (bMet && OnCriteriaMetEvent != null)
			{
				OnCriteriaMetEvent();
			}

			if (_onTermsClosed != null)
			{
				System.Action<bool> onTermsClosed = _onTermsClosed;
				_onTermsClosed = null;
				onTermsClosed(!bMet);
			}
		}

		public void Init(Action<bool> OnTermsClosedFct)
		{
			_onTermsClosed = OnTermsClosedFct;
		}

		/// <summary>
		/// Shows the terms as soon as the driver asks for them.
		/// </summary>
		public void LaunchTermsAndConditionScreen(Action<bool> OnCriteriaMetFct, Action<bool> OnTermsClosedFct = null)
		{
			_onTermsClosed = OnTermsClosedFct;
			Initialize(Show, OnCriteriaMetFct);
		}
		#endregion // Initialization
	}
}
