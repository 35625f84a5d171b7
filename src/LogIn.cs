using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Models;
using SA.Common.Pattern;
using SA.Common.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LogIn : MonoBehaviour {

	public static LogIn Instance;

	//--------------------------------

	public Texture2D bigPicture;
	private int LastNotificationId;
	public GameObject m_obj_ChgNick;

	public GameObject m_obj_Main;
	public GameObject m_obj_LogIn;
	public GameObject m_obj_Top;
	
	//--------------------------------


	void Awake()
	{
		if(Instance == null)
			Instance = this;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();
		Singleton<GooglePlayManager>.Instance.RetrieveDeviceGoogleAccounts ();
		
		
		GoogleCloudMessageService.ActionCMDRegistrationResult += HandleActionCMDRegistrationResult;
		GoogleCloudMessageService.ActionCouldMessageLoaded += OnMessageLoaded;
		GoogleCloudMessageService.ActionGCMPushLaunched += HandleActionGCMPushLaunched;
		GoogleCloudMessageService.ActionGCMPushReceived += HandleActionGCMPushReceived;
		
		Singleton<GoogleCloudMessageService>.Instance.Init();


		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected ();
		}
	}


	void OnDestroy() 
	{
		GoogleCloudMessageService.ActionCMDRegistrationResult -= HandleActionCMDRegistrationResult;
		GoogleCloudMessageService.ActionCouldMessageLoaded -= OnMessageLoaded;
		GoogleCloudMessageService.ActionGCMPushLaunched -= HandleActionGCMPushLaunched;
		GoogleCloudMessageService.ActionGCMPushReceived -= HandleActionGCMPushReceived;

		if(!Singleton<GooglePlayConnection>.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		}
	}


	public void ConncetButtonPress () {
		if(Application.platform == RuntimePlatform.Android) {
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				Singleton<GooglePlayConnection>.Instance.disconnect();
			} else {
				Singleton<GooglePlayConnection>.Instance.connect();
			}
		} else {
			ios_login();
		}
	}

	void CheckMembers()
	{
		// AnalyticsHelper 구글 트래킹코드
		Singleton<AndroidGoogleAnalytics>.Instance.StartTracking ();
		Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-XXXXXXXX-X");
		
		G_HTTP.instance.login();
	}



	void ios_login()
	{
		if(!G_CLIENT_DATA.instance.g_bConnect)
		{
			G_CLIENT_DATA.instance.g_bConnect = true;	
		}

		if(!PlayerPrefs.HasKey("id"))
		{
			string randomStr = "abcdefghij1234567890";
			randomStr = ShuffleChars(randomStr);
			randomStr += System.DateTime.Now;
			randomStr += Application.systemLanguage.ToString();
			
			G_CLIENT_DATA.instance.getset_id = randomStr;
		}

		G_HTTP.instance.login();
	}

	private static string ShuffleChars(string chars)
	{
		char[] arr = chars.ToCharArray();
		System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
		byte[] buf = new byte[4];
		for (int i = arr.Length - 1; i > 0; i--)
		{
			uint bound = (uint)(i + 1);
			uint limit = uint.MaxValue - (uint.MaxValue % bound);
			uint r;
			do
			{
				rng.GetBytes(buf);
				r = BitConverter.ToUInt32(buf, 0);
			} while (r >= limit);
			int j = (int)(r % bound);
			char tmp = arr[i];
			arr[i] = arr[j];
			arr[j] = tmp;
		}
		return new string(arr);
	}


	
	
	
	public void DrawAlert(string a_strContent, bool a_bExit)
	{
	}


	private void OnPlayerDisconnected() {
	}
	
	private void OnPlayerConnected() {
	}
	
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			

			if(!PlayerPrefs.HasKey("id"))
			{
				if(!G_CLIENT_DATA.instance.g_bConnect)
				{
					G_CLIENT_DATA.instance.g_bConnect = true;
				
					G_CLIENT_DATA.instance.getset_id = Singleton<GooglePlayManager>.Instance.currentAccount;

					CheckMembers();
				}
			}
			else
			{
				if(!G_CLIENT_DATA.instance.g_bConnect)
				{
					G_CLIENT_DATA.instance.g_bConnect = true;
					CheckMembers();
				}
			}
		}
		else
		{
			if(!G_CLIENT_DATA.instance.g_bConnect)
			{
				G_CLIENT_DATA.instance.g_bConnect = true;
			}

			if(!PlayerPrefs.HasKey("id"))
			{
				string randomStr = "abcdefghij1234567890";
				randomStr = ShuffleChars(randomStr);
				randomStr += System.DateTime.Now;
				randomStr += Application.systemLanguage.ToString();
				
				G_CLIENT_DATA.instance.getset_id = randomStr;
			}

			CheckMembers();
		}
	}
	
	
	void Toast () {
		AndroidToast.ShowToastNotification ("Hello Toast", AndroidToast.LENGTH_LONG);
	}
	
	
	void Local () {
		AndroidNotificationBuilder nBuilder = new AndroidNotificationBuilder(IdFactory.NextId,"Local Notification Title","This is local notification", 10);
		nBuilder.SetBigPicture(bigPicture);
		LastNotificationId = Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(nBuilder);
	}
	
	
	void LoadLaunchNotification() {
		Singleton<AndroidNotificationManager>.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		Singleton<AndroidNotificationManager>.Instance.LocadAppLaunchNotificationId();
	}
	
	
	
	void CanselLocal () {
		Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification (LastNotificationId, true);
	}
	
	void CancelAll () {
		Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
	}
	
	void Reg () {
		Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();
	}
	
	void LoadLastMessage() {
		Singleton<GoogleCloudMessageService>.Instance.LoadLastMessage ();
	}
	
	
	void HandleActionGCMPushReceived(string message, Dictionary<string, object> data) {
		Debug.Log("[HandleActionGCMPushReceived]");
		Debug.Log("Message: " + message);
		foreach(KeyValuePair<string, object> obj in data) {
			Debug.Log("Data Entity: " +  obj.Key + " " + obj.Value.ToString());
		}
		
		AN_PoupsProxy.showMessage (message, ANMiniJSON.Json.Serialize(data));
	}
	
	
	void HandleActionGCMPushLaunched(string message, Dictionary<string, object> data) {
		Debug.Log("[HandleActionGCMPushLaunched]");
		Debug.Log("Message: " + message);
		foreach(KeyValuePair<string, object> obj in data) {
			Debug.Log("Data Entity: " +  obj.Key + " " + obj.Value.ToString());
		}
		
		
		AN_PoupsProxy.showMessage (message, ANMiniJSON.Json.Serialize(data));
	}
	
	
	void HandleActionCMDRegistrationResult (GP_GCM_RegistrationResult res) {
		if(res.IsSucceeded) {
		} else {
		}
	}
	
	
	
	void OnNotificationIdLoaded(int notificationid) {
		AN_PoupsProxy.showMessage ("Loaded", "App was laucnhed with notification id: " + notificationid);
	}
	
	void OnMessageLoaded(string msg) {
		AN_PoupsProxy.showMessage ("Message Loaded", "Last GCM Message: " + Singleton<GoogleCloudMessageService>.Instance.lastMessage);
	}
	
	
	
	
	//--------------------------------------	
	
	public void openAchive() 
	{
	}
	
	
	public void openRank() 
	{
	}


	public void checkAchive()
	{
		#if UNITY_ANDROID
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_01");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_02");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_03");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_04");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_05");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_06");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_07");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_08");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_09");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_10");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_11");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_12");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_13");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_14");
		Singleton<GooglePlayManager>.Instance.UnlockAchievementById("ACHIEVEMENT_ID_15");
		#endif
	}
	
}
