// Stand-in for the Android plug-in (Stan's Assets): AdMob rewarded video. Loading reports loaded;
// showing reports the reward, then the closing, unless a test sets test_load_fails.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidAdMob : Singleton<AndroidAdMob> {
	public event Action<string, int> OnRewarded;
	public event Action OnRewardedVideoAdClosed;
	public event Action OnRewardedVideoAdFailedToLoad;
	public event Action OnRewardedVideoLoaded;

	// Only tests set this: showing then reports that no video could be loaded.
	public static bool test_load_fails;

	public static AndroidAdMob Client {
		get { return Instance; }
	}

	public void LoadRewardedVideo() {
		Debug.Log("[AdMob] rewarded video loaded");
		PluginEvents.Raise(OnRewardedVideoLoaded);
	}

	public void ShowRewardedVideo() {
		if (test_load_fails) {
			Debug.Log("[AdMob] rewarded video failed to load");
			PluginEvents.Raise(OnRewardedVideoAdFailedToLoad);
			return;
		}
		Debug.Log("[AdMob] rewarded video watched");
		PluginEvents.Raise(OnRewarded, "reward", 1);
		PluginEvents.Raise(OnRewardedVideoAdClosed);
	}
}
