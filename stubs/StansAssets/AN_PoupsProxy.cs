// Stand-in for the Android plug-in (Stan's Assets): native popups, written to the log.
using UnityEngine;

public static class AN_PoupsProxy {
	public static void showMessage(string a_title, string a_message) {
		Debug.Log("[Popup] " + a_title + ": " + a_message);
	}
}
