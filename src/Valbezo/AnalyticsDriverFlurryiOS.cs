/*
 * Sends events to the Flurry library linked into the iOS player. The key is stored by
 * SetFlurryAPIKey and is only passed on by Activate, so SetFlurryAPIKey must come first; otherwise
 * Activate passes null.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Valbezo
{
	public class AnalyticsDriverFlurryiOS : AnalyticsDriver
    {
        #region Native Method Declaration
		[DllImport ("__Internal")]
	    public static extern void FlurryAnalytics_Initialize (string sAPIKEY);

		[DllImport ("__Internal")]
	    public static extern void FlurryAnalytics_LogEvent (string sEvent, string sParams);
		#endregion
		
		// Key the Flurry session is started with
		static string _sFlurryAPIKey = null;

		#region Constructor
		public AnalyticsDriverFlurryiOS()
		{
		}
		#endregion

		public static void SetFlurryAPIKey(string sAPIKEY)
		{
			_sFlurryAPIKey = sAPIKEY;
		}

		public static void Activate()
		{
			FlurryAnalytics_Initialize(_sFlurryAPIKey);
		}
		
		#region Public method

		public void LogEvent(string sEventName, Dictionary<string, string> oDict)
        {
			// The parameters travel as one string built by Analytics.FlattenParameters.
			FlurryAnalytics_LogEvent(sEventName, Analytics.FlattenParameters(oDict));
        }

        #endregion 
	}
}
