// Stand-in for the Android plug-in (Stan's Assets): local notifications, kept in a list and logged.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidNotificationBuilder {
	public int Id;
	public string Title;
	public string Message;
	public int Time;
	public Texture2D BigPicture;

	public AndroidNotificationBuilder(int a_id, string a_title, string a_message, int a_time) {
		Id = a_id;
		Title = a_title;
		Message = a_message;
		Time = a_time;
	}

	public void SetBigPicture(Texture2D a_picture) {
		BigPicture = a_picture;
	}
}

public class AndroidNotificationManager : Singleton<AndroidNotificationManager> {
	public event Action<int> OnNotificationIdLoaded;

	List<int> m_scheduled = new List<int>();

	public int ScheduleLocalNotification(AndroidNotificationBuilder a_builder) {
		// The id is only stored and logged: no Android notification is posted when Time runs out,
		// as the plug-in would do.
		m_scheduled.Add(a_builder.Id);
		Debug.Log("[Notification] scheduled " + a_builder.Id + " in " + a_builder.Time + " s: " + a_builder.Title + " / " + a_builder.Message);
		return a_builder.Id;
	}

	public void CancelLocalNotification(int a_id, bool a_clear) {
		m_scheduled.Remove(a_id);
		Debug.Log("[Notification] cancelled " + a_id);
	}

	public void CancelAllLocalNotifications() {
		m_scheduled.Clear();
		Debug.Log("[Notification] cancelled all");
	}

	// The app was not started from a notification: the id is -1.
	public void LocadAppLaunchNotificationId() {
		Debug.Log("[Notification] launch notification id: -1");
		PluginEvents.Raise(OnNotificationIdLoaded, -1);
	}
}
