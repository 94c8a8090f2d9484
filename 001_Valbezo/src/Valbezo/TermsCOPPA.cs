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

		public void Initialize(System.Action NeedToOpenFct, System.Action<bool> OnCriteriaMetFct)
		{
		}

		public void Show()
		{
		}

		public void OnCriteriaMet(bool bMet)
		{
		}
		#endregion // Initialization
	}
}
