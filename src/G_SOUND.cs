/*
 * Plays background music and sound effects and keeps the options toggles in line with the on/off
 * settings held in G_CLIENT_DATA. Each setting counts as enabled when its getset_ value is 1 or
 * its PlayerPrefs key does not exist yet, so with no saved keys music, effects and vibration all
 * run. The on_*_onoff handlers flip a setting and then call init_toggle_option to redraw the
 * toggles. play_soundBG records the last requested track so that turning music back on resumes it.
 * Effect calls need Start to have run, since the effect sources are only assigned there.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class G_SOUND : MonoBehaviour {
	public static G_SOUND instance; // 자신의 객체 반환을 위해 정의
	
	// bgm 소스
	public AudioSource m_audio_startbgm;
	public AudioSource m_audio_mainbgm;
	public AudioSource m_audio_gamebgm;
	public AudioSource m_audio_mapbgm;
	public AudioSource m_audio_battlebgm;
	public AudioSource[] m_audio_punch;
	public AudioSource[] m_audio_suffer;
	// effect 소스
	private AudioSource audio_character;
	private AudioSource audio_click;
	private AudioSource audio_effect;
	private AudioSource audio_skill;
	// 오디오 클립들
	public AudioClip[] audio_clip_character;
	public AudioClip[] audio_clip_click;
	public AudioClip[] audio_clip_effect;
	public AudioClip[] audio_clip_skill;

	// 토글 옵션
	public UIToggle[] toggle_option_bgm; // 0,1 배경음악
	public UIToggle[] toggle_option_effect; // 0,1 효과음
	public UIToggle toggle_option_vivrator; // 진동

	void Awake () {
		if(!instance)
			instance = this;
		
	}

	void Start(){
		init_bgm_sound();
		// All four effect fields get the same AudioSource from this GameObject, which
		// RequireComponent ensures exists, so every one-shot plays through that one source.
		audio_character = GetComponent<AudioSource>();
		audio_click = GetComponent<AudioSource>();
		audio_effect = GetComponent<AudioSource>();
		audio_skill = GetComponent<AudioSource>();

		init_toggle_option();
	}
	
	public void init_toggle_option(){
		// Toggles show the inverse of the setting: enabled (value 1) sets them false, disabled
		// sets them true, and a missing key counts as enabled, hence false; indexes 0 and 1 are
		// two toggles for the same option and are always set together.
		if(PlayerPrefs.HasKey("bgm_sound")){
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1){
				toggle_option_bgm[0].value = false;
				toggle_option_bgm[1].value = false;
			}
			else{
				toggle_option_bgm[0].value = true;
				toggle_option_bgm[1].value = true;
			}
		}

		else{
			toggle_option_bgm[0].value = false;
			toggle_option_bgm[1].value = false;
		}

		if(PlayerPrefs.HasKey("effect_sound")){
			if(G_CLIENT_DATA.instance.getset_effect_sound == 1){
				toggle_option_effect[0].value = false;
				toggle_option_effect[1].value = false;
			}
			else{
				toggle_option_effect[0].value = true;
				toggle_option_effect[1].value = true;
			}
		}
		else{
			toggle_option_effect[0].value = false;
			toggle_option_effect[1].value = false;
		}

		// Vibration follows the same inverted mapping with a single toggle.
		if(PlayerPrefs.HasKey("vivrator")){
			if(G_CLIENT_DATA.instance.getset_vivrator == 1){
				toggle_option_vivrator.value = false;
			}
			else{
				toggle_option_vivrator.value = true;
			}
		}
		else{
			toggle_option_vivrator.value = false;
		}
	}

	public void on_vivrator(){
		if(G_CLIENT_DATA.instance.getset_vivrator == 1 || !PlayerPrefs.HasKey("vivrator")){ // 진동ON
			// As with sound, a missing key counts as on.
			Handheld.Vibrate(); // 진동
		}
	}

	public void play_soundBG(int a_param){ // 배경음악 출력
		// Stored before the switch, even when music is off or a_param is outside 0 to 4, so
		// on_bgm_sound_onoff can resume this track later; an out-of-range value neither stops nor
		// starts anything.
		G_CLIENT_DATA.instance.g_i_bgm_case = a_param;
		switch(a_param){
		case 0: // 시작
			// Each case stops all five tracks first so only one plays at a time; for example
			// play_soundBG(3) stops them and starts the map track only if music is enabled.
			stop_soundBG();
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1 || !PlayerPrefs.HasKey("bgm_sound")){
				m_audio_startbgm.Play();
			}
			break;
		case 1: // 메인
			stop_soundBG();
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1 || !PlayerPrefs.HasKey("bgm_sound")){
				m_audio_mainbgm.Play();
			}
			break;
		case 2: // 게임
			stop_soundBG();
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1 || !PlayerPrefs.HasKey("bgm_sound")){
				m_audio_gamebgm.Play();
			}
			break;
		case 3: // 맵
			stop_soundBG();
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1 || !PlayerPrefs.HasKey("bgm_sound")){
				m_audio_mapbgm.Play();
			}
			break;
		case 4: // 배틀
			stop_soundBG();
			if(G_CLIENT_DATA.instance.getset_bgm_sound == 1 || !PlayerPrefs.HasKey("bgm_sound")){
				m_audio_battlebgm.Play();
			}
			break;
		}
	}

	public void init_bgm_sound(){ // bgm 초기 셋팅
		// Looping keeps a track repeating until stop_soundBG or the next play_soundBG call stops
		// it.
		m_audio_startbgm.loop = true; //반복 사운드
		m_audio_startbgm.volume = 0.4f; //사운드 크기
		m_audio_startbgm.pitch = 1; //음정
		
		m_audio_mainbgm.loop = true; //반복 사운드
		m_audio_mainbgm.volume = 0.5f; //사운드 크기
		m_audio_mainbgm.pitch = 1; //음정
		
		m_audio_gamebgm.loop = true; //반복 사운드
		m_audio_gamebgm.volume = 0.15f; //사운드 크기
		m_audio_gamebgm.pitch = 1; //음정

		m_audio_mapbgm.loop = true; //반복 사운드
		m_audio_mapbgm.volume = 0.4f; //사운드 크기
		m_audio_mapbgm.pitch = 1; //음정

	}
	public void stop_soundBG(){ // BGM을 중단한다.
		m_audio_startbgm.Stop();
		m_audio_mainbgm.Stop();
		m_audio_gamebgm.Stop();
		m_audio_mapbgm.Stop();
		m_audio_battlebgm.Stop();
	}

	public void on_bgm_sound_onoff(){ // 토글 온오프
		// A missing key counts as on, so the first press turns music off; turning it back on
		// replays the track last passed to play_soundBG.
		if(!PlayerPrefs.HasKey("bgm_sound") || G_CLIENT_DATA.instance.getset_bgm_sound == 1){
			G_CLIENT_DATA.instance.getset_bgm_sound = 0;
			stop_soundBG();
		}
		else{
			G_CLIENT_DATA.instance.getset_bgm_sound = 1;
			play_soundBG (G_CLIENT_DATA.instance.g_i_bgm_case);
		}
		init_toggle_option();
	}
	public void on_vibrator_onoff(){
		// Only the stored flag changes here; on_vivrator reads it at each call.
		if(!PlayerPrefs.HasKey("vivrator") || G_CLIENT_DATA.instance.getset_vivrator == 1){
			G_CLIENT_DATA.instance.getset_vivrator = 0;
		}
		else{
			G_CLIENT_DATA.instance.getset_vivrator = 1;
		}
		init_toggle_option();
	}
	public void on_effect_sound_onoff(){
		// Like vibration, only the flag changes; each play_*_sound method checks it when called.
		if(!PlayerPrefs.HasKey("effect_sound") || G_CLIENT_DATA.instance.getset_effect_sound == 1){
			G_CLIENT_DATA.instance.getset_effect_sound = 0;
		}
		else{
			G_CLIENT_DATA.instance.getset_effect_sound = 1;
		}
		init_toggle_option();
	}

	public void play_character_sound(int a_case){
		// a_case indexes the clip array directly, so a value outside it throws
		// IndexOutOfRangeException; the same gate guards all four effect methods.
		if(G_CLIENT_DATA.instance.getset_effect_sound == 1 || !PlayerPrefs.HasKey("effect_sound")){
			audio_character.PlayOneShot(audio_clip_character[a_case], 1.0f);
		}
	}
	public void play_click_sound(int a_case){
		if(G_CLIENT_DATA.instance.getset_effect_sound == 1 || !PlayerPrefs.HasKey("effect_sound")){
			audio_click.PlayOneShot(audio_clip_click[a_case], 1.0f);
		}
	}
	public void play_effect_sound(int a_case){
		if(G_CLIENT_DATA.instance.getset_effect_sound == 1 || !PlayerPrefs.HasKey("effect_sound")){
			audio_effect.PlayOneShot(audio_clip_effect[a_case], 1.0f);
		}
	}
	public void play_skill_sound(int a_case){
		if(G_CLIENT_DATA.instance.getset_effect_sound == 1 || !PlayerPrefs.HasKey("effect_sound")){
			audio_skill.PlayOneShot(audio_clip_skill[a_case], 1.0f);
		}
	}
}
