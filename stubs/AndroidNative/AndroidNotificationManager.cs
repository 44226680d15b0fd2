// Stands in for Stan's Assets Android Native's AndroidNotificationManager (local notifications).
// Keeps the scheduled notifications in Scheduled (and prints each one); cancel-all clears it.
using System.Collections.Generic;

public class AndroidNotificationManager
{
	public List<(string title, string message, int seconds)> Scheduled = new List<(string title, string message, int seconds)>();

	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		Scheduled.Add((title, message, seconds));
		System.Console.WriteLine("Notification scheduled in " + seconds + " s: " + title + ": " + message);
	}

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
	}
}
