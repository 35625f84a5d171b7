// Stand-in for the Android plug-in (Stan's Assets): a toast, written to the log.
using UnityEngine;

public static class AndroidToast {
	public const int LENGTH_LONG = 1;

	public static void ShowToastNotification(string a_text, int a_duration) {
		Debug.Log("[Toast] " + a_text + (a_duration == LENGTH_LONG ? " (long)" : " (short)"));
	}
}
