using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Singleton for the ad shown with the back-key notice. It shows a plain (unrewarded) ad through the
/// ad service the way Plugin_UnityAD does; game time stops while it plays.
/// </summary>
public class AD : MonoBehaviour {
	public static AD instance;

	void Awake () {
		if(!instance)
			instance = this;
	}

	public void draw_ad(){
		if(Advertisement.IsReady("video")){
			G_POPUP.instance.pop_timescale();

			ShowOptions options = new ShowOptions();
			options.resultCallback = handle_show_result;
			Advertisement.Show("video", options);
		}
	}

	void handle_show_result(ShowResult a_result){
		G_POPUP.instance.pop_timescale_reset();
	}
}
