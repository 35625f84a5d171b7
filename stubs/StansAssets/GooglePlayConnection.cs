// Stand-in for the Android plug-in (Stan's Assets): Google Play sign-in. There is no Google account
// on this machine, so connect() reports a failed connection.
using System;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public enum GPConnectionState {
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnectionResult : Result {
	public GooglePlayConnectionResult(bool a_success, string a_message) : base(a_success, a_message) {
	}

	public bool IsSuccess {
		get { return IsSucceeded; }
	}
}

public class GooglePlayConnection : Singleton<GooglePlayConnection> {
	/// <summary>
	/// Never raised in this stub, as connect always fails; the plug-in raises it when a Google Play
	/// sign-in succeeds.
	/// </summary>
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	static GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State {
		get { return _state; }
	}

	public static GPConnectionState state {
		get { return _state; }
	}

	public void connect() {
		Debug.Log("[GooglePlay] connect: no Google account on this device, connection failed");
		_state = GPConnectionState.STATE_DISCONNECTED;
		PluginEvents.Raise(ActionConnectionResultReceived, new GooglePlayConnectionResult(false, "SIGN_IN_REQUIRED"));
	}

	public void disconnect() {
		Debug.Log("[GooglePlay] disconnect");
		_state = GPConnectionState.STATE_DISCONNECTED;
		PluginEvents.Raise(ActionPlayerDisconnected);
	}
}
