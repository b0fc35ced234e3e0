// Stand-in for Stan's Assets' local notifications (SA_Singleton, UM_NotificationController): keeps the scheduled list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps scheduled notifications only as entries in a list; nothing is delivered.
/// </summary>
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public class UM_NotificationController : SA_Singleton<UM_NotificationController>
{
	public List<(string title, string message, int seconds)> scheduled = new List<(string, string, int)>();

	public void CancelAllLocalNotifications() { scheduled.Clear(); }

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		scheduled.Add((title, message, seconds));
		return scheduled.Count;
	}
}
