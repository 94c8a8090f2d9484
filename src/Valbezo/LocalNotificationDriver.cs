/*
 * Schedules a named local notification for a date, with icon and sound resources, or cancels them
 * all.
 */
using System;

namespace Valbezo
{
	public interface LocalNotificationDriver
	{
		void CreateNotification(string name, string description, DateTime fireDate, string iconResName, string soundResName);
		void DeleteAllNotifications();
	}
}
