// Stand-in for the Android plug-in (Stan's Assets): AdMob rewarded video. Loading reports loaded;
// showing reports the reward, then the closing.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidAdMob : Singleton<AndroidAdMob> {
	public event Action<string, int> OnRewarded;
	public event Action OnRewardedVideoAdClosed;
	public event Action OnRewardedVideoAdFailedToLoad;
	public event Action OnRewardedVideoLoaded;

	public static AndroidAdMob Client {
		get { return Instance; }
	}

	public void LoadRewardedVideo() {
		Debug.Log("[AdMob] rewarded video loaded");
		PluginEvents.Raise(OnRewardedVideoLoaded);
	}

	public void ShowRewardedVideo() {
		Debug.Log("[AdMob] rewarded video watched");
		PluginEvents.Raise(OnRewarded, "reward", 1);
		PluginEvents.Raise(OnRewardedVideoAdClosed);
	}
}
