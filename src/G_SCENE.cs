using UnityEngine;

/// <summary>
/// Singleton for screen switching. Each screen object is active only while it is the current one.
/// </summary>
public class G_SCENE : MonoBehaviour {
	public static G_SCENE instance; // 자신의 객체 반환을 위해 정의
	public GameObject[] obj_scenes; // 0: 인트로 1: 튜토리얼 2: 메인화면 
	public GameObject obj_tutorial;
	public UILabel[] g_label_nick;
	public UILabel[] g_label_level;
	public UILabel[] g_label_soursage;
	public UILabel[] g_label_candy;
	public UILabel[] g_label_coin;
	public int g_i_now_scene;

	// Use this for initialization
	void Awake () {
		// Keeps the first instance; a later copy leaves the static reference unchanged.
		if(!instance)
			instance = this;
	}
	void Start (){
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			Application.targetFrameRate=60;
		Screen.sleepTimeout = -1; // 화면 잠금 해제
		G_SOUND.instance.play_soundBG(0);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(g_i_now_scene == 2){
				G_POPUP.instance.pop_open(11);
			}
			else{
				G_POPUP.instance.pop_noctice_open(0,0);
				AD.instance.draw_ad();
			}
		}
	}
	public void Scene_change(int a_param){ // 씬 변경

		// Set before anything else so Update's Escape handling follows the new screen even if the
		// method returns early below.
		g_i_now_scene = a_param;

		for(int i=0; i<obj_scenes.Length; i++){
			if(a_param == i)
				obj_scenes[i].gameObject.SetActive(true);
			else
				obj_scenes[i].gameObject.SetActive(false);
		}

		// Music index equals the screen index. The battle screen (3) briefly starts map music,
		// which is replaced below.
		G_SOUND.instance.play_soundBG(a_param);

		if(a_param == 1){
			G_TIMER.instance.inGame = false; 
			obj_tutorial.SetActive(true);
			G_INIT.instance.draw_mission_mark();
		}

		else if(a_param == 2){ // 메인 화면
			G_TIMER.instance.inGame = true; 
		
			// When offline this returns after the screens and music have already switched.
			if(!G_HTTP.instance.InternetStatus()){ // 인터넷 연결 확인
				G_HTTP.instance.InternetStatus();
				return;
			}
		}
		else if(a_param == 3){ // 배틀 화면
			if(!G_HTTP.instance.InternetStatus()){ // 인터넷 연결 확인
				G_HTTP.instance.InternetStatus();
				return;
			}

			// Battle runs at 0.7 game speed. Anything using scaled time slows with it.
			Time.timeScale = 0.7f;
			V_BATTLE.instance.init_game();
			G_SOUND.instance.play_soundBG(4);
		}
	}
	public void quit (){ // 게임 종료
		SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.ClearKey("SCREEN");
		Application.Quit();
	}
}
