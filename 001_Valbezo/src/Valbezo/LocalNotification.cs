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

		public static LocalNotification Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LocalNotification();
				}
				return _instance;
			}
		}

	    #endregion // Initialization    

		public void CreateNotification(string name, string description , DateTime fireDate, string iconResName, string soundResName)
    	{
    	}

    	public void DeleteAllNotifications()
    	{
    	}

		[Flags]
		public enum AuthorizationOptions
		{
			kRequestAuthorizationAlert = 1,
			kRequestAuthorizationBadge = 2
		}

		public void RegisterClientForLocalNotificationsWithBadge(AuthorizationOptions options)
		{
			throw new NotImplementedException();
		}
	}
}
