/*
 * A singleton that forwards local-notification calls to a driver chosen once at construction: the
 * iOS driver on the iPhone player, a debug driver elsewhere. The authorization request is only
 * logged and reaches no driver.
 */
using System;

namespace Valbezo
{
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
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new LocalNotificationDriveriOS();
			}
			else
			{
				_driver = new LocalNotificationDriverDebug();
			}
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
			_driver.CreateNotification(name, description, fireDate, iconResName, soundResName);
    	}

    	public void DeleteAllNotifications()
    	{
			_driver.DeleteAllNotifications();
    	}

		/// <summary>
		/// These are flags, so the values combine bitwise: Alert | Badge is 3.
		/// </summary>
		[Flags]
		public enum AuthorizationOptions
		{
			kRequestAuthorizationAlert = 1,
			kRequestAuthorizationBadge = 2
		}

		// No driver asks the system for the right: the notifications are allowed as they are
		public void RegisterClientForLocalNotificationsWithBadge(AuthorizationOptions options)
		{
			// A combined value logs as both names separated by a comma.
			UnityEngine.Debug.Log("LocalNotification: authorization " + options);
		}
	}
}
