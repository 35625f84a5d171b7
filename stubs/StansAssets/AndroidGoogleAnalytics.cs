// Stand-in for the Android plug-in (Stan's Assets): Google Analytics; every call is logged.
using SA.Common.Pattern;
using UnityEngine;

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics> {
	public void StartTracking() {
		Debug.Log("[Analytics] start tracking");
	}

	public void SetTrackerID(string a_id) {
		Debug.Log("[Analytics] tracker " + a_id);
	}

	public void SendEvent(string a_category, string a_action, string a_label) {
		Debug.Log("[Analytics] event " + a_category + " / " + a_action + " / " + a_label);
	}

	public void SendView(string a_screen) {
		Debug.Log("[Analytics] view " + a_screen);
	}

	public void SetKey(string a_key, string a_value) {
		Debug.Log("[Analytics] set " + a_key + " = " + a_value);
	}

	public void ClearKey(string a_key) {
		Debug.Log("[Analytics] clear " + a_key);
	}
}
