/*
 * Passes notification requests to native iOS functions, turning the absolute fire date into a
 * delay counted in whole seconds from now.
 */
using System;
using System.Runtime.InteropServices;

namespace Valbezo
{
	public class LocalNotificationDriveriOS : LocalNotificationDriver
    {
        #region Native Method Declaration
		[DllImport ("__Internal")]
	    public static extern void LocalNotification_CreateNotification(string name, string description, int secondstowait, string iconResName, string soundResName);

		[DllImport ("__Internal")]
	    public static extern void LocalNotification_DeleteAllNotifications();
        #endregion

		#region Constructor
		public LocalNotificationDriveriOS()
		{
		}
		#endregion
		
		#region Public method
		public void CreateNotification (string name, string description , DateTime fireDate, string iconResName, string soundResName)
    	{
			// Example: a fireDate 90.7 seconds ahead gives 90 after truncation, and a past date
			// gives a negative delay. The subtraction ignores DateTime.Kind, so fireDate is
			// treated as local time, like DateTime.Now.
			LocalNotification_CreateNotification(name, description, (int)(fireDate - DateTime.Now).TotalSeconds, iconResName, soundResName);
    	}

    	public void DeleteAllNotifications()
    	{
			LocalNotification_DeleteAllNotifications();
    	}

        #endregion 
	}
}
