using System;
using System.Collections.Generic;

namespace Valbezo
{
	/// <summary>
	/// LocalNotificationDriver off the device: the notifications wait in a list until cancelled.
	/// </summary>
	public class LocalNotificationDriverDebug : LocalNotificationDriver
	{
		public readonly List<KeyValuePair<string, DateTime>> pendingNotifications = new List<KeyValuePair<string, DateTime>>();

		public void CreateNotification(string name, string description, DateTime fireDate, string iconResName, string soundResName)
		{
			pendingNotifications.Add(new KeyValuePair<string, DateTime>(name, fireDate));
		}

		public void DeleteAllNotifications()
		{
			pendingNotifications.Clear();
		}
	}
}
