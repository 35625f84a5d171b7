// Stand-in for the Android plug-in (Stan's Assets): push messages. No Google account here, so
// registration fails (answered on the next frame, as the handler may be added after the call);
// no message ever arrives.
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class GP_GCM_RegistrationResult : Result {
	public GP_GCM_RegistrationResult(bool a_succeeded, string a_message) : base(a_succeeded, a_message) {
	}
}

public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService> {
	public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;
	public static event Action<string> ActionCouldMessageLoaded;
	public static event Action<string, Dictionary<string, object>> ActionGCMPushLaunched;
	public static event Action<string, Dictionary<string, object>> ActionGCMPushReceived;

	public string lastMessage = "";

	public void Init() {
		Debug.Log("[GCM] init");
	}

	public void RgisterDevice() {
		Debug.Log("[GCM] register device");
		StartCoroutine(answer_registration());
	}

	IEnumerator answer_registration() {
		yield return null;
		Debug.Log("[GCM] registration failed: no Google account");
		PluginEvents.Raise(ActionCMDRegistrationResult, new GP_GCM_RegistrationResult(false, "no Google account"));
	}

	public void LoadLastMessage() {
		Debug.Log("[GCM] last message: \"" + lastMessage + "\"");
		PluginEvents.Raise(ActionCouldMessageLoaded, lastMessage);
	}
}
