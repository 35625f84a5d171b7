// Stand-in for the ad service (Unity Ads, UnityEngine.Advertisements): an ad is ready and watched
// to the end unless a test sets test_ready or test_result.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Only tests set these.
		public static bool test_ready = true;
		public static ShowResult test_result = ShowResult.Finished;

		public static bool isSupported {
			get { return true; }
		}

		public static void Initialize(string a_gameId, bool a_testMode) {
			Debug.Log("[Ads] initialized");
		}

		public static bool IsReady(string a_placement) {
			return test_ready;
		}

		public static void Show(string a_placement, ShowOptions a_options) {
			Debug.Log("[Ads] " + a_placement + " shown: " + test_result);
			if (a_options != null && a_options.resultCallback != null) {
				a_options.resultCallback(test_result);
			}
		}
	}
}
