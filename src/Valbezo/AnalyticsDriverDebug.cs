using System.Collections.Generic;

namespace Valbezo
{
	/// <summary>
	/// AnalyticsDriver off the device: the events go to the log.
	/// </summary>
	public class AnalyticsDriverDebug : AnalyticsDriver
	{
		public void LogEvent(string sEventName, Dictionary<string, string> oDict)
		{
			UnityEngine.Debug.Log("Analytics: " + sEventName + " " + Analytics.FlattenParameters(oDict));
		}
	}
}
