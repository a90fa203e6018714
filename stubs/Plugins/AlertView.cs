// Stands in for the Android local-notification plug-in (AlertView): scheduled notifications are kept in a list.
using System.Collections.Generic;

public static class AlertView
{
	public class Notification
	{
		public int delaySeconds, id;
		public string message, category, title;
	}

	public static readonly List<Notification> scheduled = new List<Notification>();
	// Message of the notification the app was opened from (set by the host); null = opened normally.
	public static string tappedMessage;

	public static void AndroidAlerm(int delaySeconds, string message, string category, string title, int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		scheduled.Add(new Notification { delaySeconds = delaySeconds, message = message, category = category, title = title, id = id });
	}

	public static void AndroidNotificationCancel()
	{
		scheduled.Clear();
	}

	public static bool AndroidPushTap()
	{
		return tappedMessage != null;
	}

	public static string AndroidPushTapMessage()
	{
		return tappedMessage ?? string.Empty;
	}
}
