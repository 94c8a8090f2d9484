using System;

namespace Valbezo
{
	public class TermsCOPPA
	{
		#region Instance variables
		TermsCOPPADriver _driver = null;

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
		}

		public void Show()
		{
		}

		public void OnCriteriaMet(bool bMet)
		{
		}

		public void Init(Action<bool> OnTermsClosedFct)
		{
			throw new NotImplementedException();
		}

		public void LaunchTermsAndConditionScreen(Action<bool> OnCriteriaMetFct, Action<bool> OnTermsClosedFct = null)
		{
			throw new NotImplementedException();
		}
		#endregion // Initialization
	}
}
