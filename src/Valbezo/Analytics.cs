/*
 * Sends analytics events to one driver, chosen once when the singleton is first built: the Flurry
 * iOS driver on the iPhone player, a debug driver elsewhere. SendView is LogEvent named "SendView"
 * with a single "path" entry.
 */
using System.Collections.Generic;

namespace Valbezo
{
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
			// The platform is checked once, because the singleton keeps this driver for its
			// lifetime.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new AnalyticsDriverFlurryiOS();
			}
			else
			{
				_driver = new AnalyticsDriverDebug();
			}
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
			_driver.LogEvent(sEventName, oDict);
		}

		// The parameters as one string: key=value pairs separated by ';'
		public static string FlattenParameters(Dictionary<string, string> oDict)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in oDict)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
			// Example: {"level":"3","mode":"hard"} gives "level=3;mode=hard", in the dictionary's
			// enumeration order. An empty dictionary gives an empty string, and '=' or ';' inside
			// keys or values is not escaped.
			return string.Join(";", pairs.ToArray());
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
