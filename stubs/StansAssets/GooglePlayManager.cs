// Stand-in for the Android plug-in (Stan's Assets): Google Play games; no account, calls logged.
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayManager : Singleton<GooglePlayManager> {
	public string currentAccount = "";

	public void RetrieveDeviceGoogleAccounts() {
		Debug.Log("[GooglePlay] device accounts: none");
	}

	public void UnlockAchievementById(string a_id) {
		Debug.Log("[GooglePlay] unlock achievement " + a_id);
	}
}
