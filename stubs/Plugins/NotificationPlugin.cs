// Stand-in for NotificationPlugin, the native local / remote (push) notification plug-in. There is no device
// notification service: local notifications are kept as a schedule by id, and no push registration id ever arrives.
using System;
using System.Collections.Generic;

public class NotificationPlugin
{
	private class LocalNotification
	{
		public bool sound;
		public string title;
		public string message;
		public DateTime at;
	}

	private static readonly NotificationPlugin instance = new NotificationPlugin();
	private static readonly Dictionary<int, LocalNotification> scheduled = new Dictionary<int, LocalNotification>();

	private string registerId;

	public static NotificationPlugin Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Asks for push notifications; the registration id would come back through GameStateManager.ReceiveRegisterId.
	/// </summary>
	public static void RegisterRemoteNotification()
	{
	}

	/// <summary>
	/// Schedules notification id at the given time, replacing one with the same id.
	/// </summary>
	public static void PushLocalNotification(bool sound, int id, string title, string message, DateTime at)
	{
		LocalNotification notification = new LocalNotification();
		notification.sound = sound;
		notification.title = title;
		notification.message = message;
		notification.at = at;
		scheduled[id] = notification;
	}

	/// <summary>
	/// Drops notification id from the schedule.
	/// </summary>
	public static void CancelLocalNotification(bool sound, int id, string title, string message)
	{
		scheduled.Remove(id);
	}

	public void ReceiveRegisterId(string regid)
	{
		registerId = regid;
	}
}
