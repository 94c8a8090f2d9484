using System.Collections.Generic;

namespace Valbezo
{
	/// <summary>
	/// Event logging facade over an AnalyticsDriver. The private constructor forces access through
	/// the singleton.
	/// </summary>
	public class Analytics 
	{
		#region Instance variables
		private AnalyticsDriver _driver = null;
		
		// Singleton Access
		static Analytics _instance = null;
		#endregion

		#region Initialization
		private Analytics()
		{
		}

    	#region Log functionnalities

		// log an event
		public void LogEvent(string sEventName, Dictionary<string, string> oDict)
		{
		}

		#endregion

		#endregion
	    // End Region: Initialization
	}
}
