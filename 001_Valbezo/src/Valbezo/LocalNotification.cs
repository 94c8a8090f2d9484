using System;

namespace Valbezo
{
	/// <summary>
	/// Notification facade. The constructor is private, and the work goes through a platform
	/// LocalNotificationDriver.
	/// </summary>
	public class LocalNotification 
	{
		#region Instance variables
		private LocalNotificationDriver _driver = null;
        
		// Singleton Access
		static LocalNotification _instance = null;
		#endregion

		#region Initialization
		private LocalNotification()
		{
		}

	    #endregion // Initialization    

		public void CreateNotification(string name, string description , DateTime fireDate, string iconResName, string soundResName)
    	{
    	}

    	public void DeleteAllNotifications()
    	{
    	}
	}
}
