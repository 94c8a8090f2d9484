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

		public static Analytics Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Analytics();
				}
				return _instance;
			}
		}

    	#region Log functionnalities

		// log an event
		public void LogEvent(string sEventName, Dictionary<string, string> oDict)
		{
		}

		// log that a screen was shown
		public void SendView(string sViewPath)
		{
			Dictionary<string, string> oDict = new Dictionary<string, string>();
			oDict["path"] = sViewPath;
			LogEvent("SendView", oDict);
		}

		#endregion

		#endregion
	    // End Region: Initialization
	}
}
