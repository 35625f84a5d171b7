/*
 * Holds the client's shared state as a singleton. It has JSON data sets that G_CLIENT fills from
 * server responses, plain play-state fields, and settings kept in PlayerPrefs. Each getset_
 * property reads its value straight from PlayerPrefs; when set, it copies the value into a field
 * and writes it back, so the field is never what the getter returns. The five mission setters also
 * update the matching mission label and sprite in G_POPUP.instance. Update counts time while ads
 * are enabled and opens the ad rewards popup each time the timer passes its limit.
 */
using UnityEngine;



public class G_CLIENT_DATA : MonoBehaviour {

	/// <summary>
	/// Assigned by the first Awake to run; the other managers read and write this data through it.
	/// </summary>
	public static G_CLIENT_DATA instance;
	//---------- 프로젝트 공통 ------------//

	public string g_game_version;
	public bool g_b_serviceVer;
	//유저 데이터
	public JSONObject g_json_user_get_info;
	//케릭터 해금 리스트 배열
	public JSONObject g_json_char_get_list;
	//장비 해금 리스트 배열 
	public JSONObject g_json_equip_get_list;
	//다운로드 받을 적 정보 리스트 배열
	public JSONObject g_json_enemy_info;
	//대결 정보 배열
	public JSONObject g_json_vs_info;
	public string g_vs_user_nick;
	public string g_vs_my_info;
	public string g_vs_user_info;
	//각각 언어별 텍스트 리스트 
	public JSONObject g_json_menu_language;


	public JSONObject g_json_char_set_list;

	public JSONObject g_json_equip_set_list;

	public JSONObject g_json_stage_info;

	public JSONObject g_json_stage_alllist;

	public bool g_b_oneStore;

	public string g_url;
	//--------------------------------------//

 	//연결 유무
	public bool g_bConnect;


	//선택한 케릭터 번호
	public int g_i_characterChoice; 

	//장비 업데이트 결과 변수
	public int g_i_equip_up_result;

	//현재 하는 스테이지의 번호
	public int g_i_now_stage_no;

	//스테이지 시작시 케릭터 지정 그 번호 이곳에 저장
	public int g_i_gamePlay_char;

	//전투시 나올 적의 번호
	public int g_i_battle_enemy_num = 0;

	//게임씬의 플레이어블리스트의 인덱스 번호
	public int g_f_game_char_index;

	//자동 수행 변수
	public bool g_b_auto;

	//테스트 모드
	public bool g_b_testMode;
	public int g_i_testModeRewardCase;
	public int g_i_testModeEnemyCase;
	public int g_i_testModeSossageCoinCandyFull;

	//사용자 데이터 Max 변수
	public bool g_b_sausage_max;
	public bool g_b_key_max;

	public int g_i_buff_def = 0;
	public int g_i_buff_speed = 0;
	public int g_i_buff_attack = 0;

	public string g_s_choice_stage = string.Empty;

	public bool g_b_ad_enabled;
	public int g_i_bgm_case;
	public int g_i_stage_end_no;

	public int g_equip_max = 21;
	//////////////////////////////////////////////////////////////////////
	//                     Mission_no_save
	/////////////////////////////////////////////////////////////////////
	private int g_i_vivrator;

	private int g_i_mission_adventure;
	private int g_i_mission_equip_levelup;
	public int g_i_mission_battle;
	public int g_i_mission_unit_get;
	public int g_i_mission_login;

	//mission max
	public int g_i_mission_adventure_max = 5;
	public int g_i_mission_battle_max = 3;
	public int g_i_mission_equip_levelup_max = 1;
	public int g_i_mission_unit_get_max = 1;
	public int g_i_mission_login_max = 1;

	/// <summary>
	/// Buff getters read PlayerPrefs, which returns 0 for a key never written. Setters also copy
	/// the value into the matching g_i_buff_ field, but that field never feeds back into the
	/// getter.
	/// </summary>
	public int getset_buff_def
	{
		get
		{
			return PlayerPrefs.GetInt("buff_def");
		}
		set
		{
			g_i_buff_def = value;
			PlayerPrefs.SetInt("buff_def", g_i_buff_def);
		}
	}
	public int getset_buff_speed
	{
		get
		{
			return PlayerPrefs.GetInt("buff_speed");
		}
		set
		{
			g_i_buff_speed = value;
			PlayerPrefs.SetInt("buff_speed", g_i_buff_speed);
		}
	}
	public int getset_buff_attack
	{
		get
		{
			return PlayerPrefs.GetInt("buff_attack");
		}
		set
		{
			g_i_buff_attack = value;
			PlayerPrefs.SetInt("buff_attack", g_i_buff_attack);
		}
	}
	public int getset_vivrator
	{
		get 
		{
			return PlayerPrefs.GetInt("vivrator");
		}
		set
		{
			g_i_vivrator = value;
			PlayerPrefs.SetInt ("vivrator", g_i_vivrator);
		}
	}

	/// <summary>
	/// Keeps the value in g_s_mission_time, which is declared at the end of the class, as well as
	/// in PlayerPrefs.
	/// </summary>
	public string getset_mission_time
	{
		get 
		{
			return PlayerPrefs.GetString ("mission_time");
		}
		set 
		{
			g_s_mission_time = value;
			PlayerPrefs.SetString ("mission_time", g_s_mission_time);
		}
	}
	
	/// <summary>
	/// Saves the adventure count and shows it in mission slot 1. With the max of 5, setting 3 shows
	/// 3/5 on a blue tint, while setting 5 or more shows Receive on white. The count is saved in
	/// both branches. G_POPUP.instance, with at least two mission labels and sprites, must exist
	/// before any set.
	/// </summary>
	public int getset_mission_adventure
	{
		get 
		{
			return PlayerPrefs.GetInt("mission_adventure");
		}
		set 
		{
			g_i_mission_adventure = value;
			if(g_i_mission_adventure_max>g_i_mission_adventure)
			{
				PlayerPrefs.SetInt ("mission_adventure", g_i_mission_adventure);
				G_POPUP.instance.m_label_mission [1].text = g_i_mission_adventure+"/"+g_i_mission_adventure_max;
				G_POPUP.instance.m_sprite_mission[1].color = new Color32(0, 213, 255, 255);
			}
			else
			{
				PlayerPrefs.SetInt ("mission_adventure", g_i_mission_adventure);
				G_POPUP.instance.m_label_mission [1].text = "Receive";
				G_POPUP.instance.m_sprite_mission[1].color = new Color32(255, 255, 255, 255);
			}
		}
	}
	
	/// <summary>
	/// Same pattern as adventure, in slot 3. With the max of 1, only values of 0 or below show a
	/// count, such as 0/1; a value of 1 shows Receive.
	/// </summary>
	public int getset_mission_equip_levelup
	{
		get 
		{
			return PlayerPrefs.GetInt("mission_equip_levelup");
		}
		set 
		{
			g_i_mission_equip_levelup = value;
			if(g_i_mission_equip_levelup_max> g_i_mission_equip_levelup)
			{
				PlayerPrefs.SetInt ("mission_equip_levelup", g_i_mission_equip_levelup);
				G_POPUP.instance.m_label_mission [3].text = g_i_mission_equip_levelup+"/"+g_i_mission_equip_levelup_max;
				G_POPUP.instance.m_sprite_mission[3].color = new Color32(0, 213, 255, 255);
			}
			else
			{
				PlayerPrefs.SetInt ("mission_equip_levelup", g_i_mission_equip_levelup);
				G_POPUP.instance.m_label_mission [3].text = "Receive";
				G_POPUP.instance.m_sprite_mission[3].color = new Color32(255, 255, 255, 255);
			}
		}
	}
	
	/// <summary>
	/// Slot 2 with a max of 3: setting 2 shows 2/3, and setting 3 shows Receive.
	/// </summary>
	public int getset_mission_battle
	{
		get 
		{
			return PlayerPrefs.GetInt("mission_battle");
		}
		set 
		{
			g_i_mission_battle = value;
			if(g_i_mission_battle_max> g_i_mission_battle)
			{
				PlayerPrefs.SetInt ("mission_battle", g_i_mission_battle);
				G_POPUP.instance.m_label_mission [2].text = g_i_mission_battle+"/"+g_i_mission_battle_max;
				G_POPUP.instance.m_sprite_mission[2].color = new Color32(0, 213, 255, 255);
			}
			else
			{
				PlayerPrefs.SetInt ("mission_battle", g_i_mission_battle);
				G_POPUP.instance.m_label_mission [2].text = "Receive";
				G_POPUP.instance.m_sprite_mission[2].color = new Color32(255, 255, 255, 255);
			}
		}
	}
	
	/// <summary>
	/// Uses slot 4, the highest index among the mission setters, so G_POPUP needs at least five
	/// mission labels and sprites.
	/// </summary>
	public int getset_mission_unit_get
	{
		get 
		{
			return PlayerPrefs.GetInt("mission_unit_get");
		}
		set 
		{
			g_i_mission_unit_get = value;
			if(g_i_mission_unit_get_max> g_i_mission_unit_get)
			{
				PlayerPrefs.SetInt ("mission_unit_get", g_i_mission_unit_get);
				G_POPUP.instance.m_label_mission [4].text = g_i_mission_unit_get+"/"+g_i_mission_unit_get_max;
				G_POPUP.instance.m_sprite_mission[4].color = new Color32(0, 213, 255, 255);
			}
			else
			{
				PlayerPrefs.SetInt ("mission_unit_get", g_i_mission_unit_get);
				G_POPUP.instance.m_label_mission [4].text = "Receive";
				G_POPUP.instance.m_sprite_mission[4].color = new Color32(255, 255, 255, 255);
			}
		}
	}
	
	/// <summary>
	/// Slot 0. With the max of 1, a login count of 1 moves the slot straight to Receive.
	/// </summary>
	public int getset_mission_login
	{
		get 
		{
			return PlayerPrefs.GetInt("mission_login");
		}
		set 
		{
			g_i_mission_login = value;
			if(g_i_mission_login_max> g_i_mission_login)
			{
				PlayerPrefs.SetInt ("mission_login", g_i_mission_login);
				G_POPUP.instance.m_label_mission [0].text = g_i_mission_login+"/"+g_i_mission_login_max;
				G_POPUP.instance.m_sprite_mission[0].color = new Color32(0, 213, 255, 255);
			}
			else
			{
				PlayerPrefs.SetInt ("mission_login", g_i_mission_login);
				G_POPUP.instance.m_label_mission [0].text = "Receive";
				G_POPUP.instance.m_sprite_mission[0].color = new Color32(255, 255, 255, 255);
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	///////////////////////       Setting         ////////////////////////
	//////////////////////////////////////////////////////////////////////
	//오토 수행시 리플레이 유무 변수

	int i_game_auto_replay;
	/// <summary>
	/// From here on, each setting follows one pattern: the getter reads its PlayerPrefs key, and
	/// the setter writes both that key and a private copy.
	/// </summary>
	public int getset_auto_replay
	{
		get 
		{
			return PlayerPrefs.GetInt("auto_replay");
		}
		set 
		{
			i_game_auto_replay = value;
			PlayerPrefs.SetInt("auto_replay", i_game_auto_replay);
		}
	}

	/// <summary>
	/// Starts as test, but getset_id reads only PlayerPrefs. This default therefore never reaches
	/// the server calls that pass getset_id.
	/// </summary>
	public string g_myId = "test";
	public string getset_id
	{
		get
		{
			return PlayerPrefs.GetString("id");
		}
		set
		{
			g_myId = value;
			PlayerPrefs.SetString("id", g_myId);
		}
	}

	int i_nick;
	public int getset_nick
	{
		get
		{
			return PlayerPrefs.GetInt("nick");
		}
		set
		{
			i_nick = value;
			PlayerPrefs.SetInt("nick", i_nick);
		}
	}

	//튜토리얼 봤는가
	int i_tutorial;
	
	public int getset_tutorial
	{
		get{ return PlayerPrefs.GetInt ("tutorial"); }
		set
		{
			i_tutorial = value;
			PlayerPrefs.SetInt ("tutorial", i_tutorial);
			
		}
	}

	int i_effect_sound;
	public int getset_effect_sound
	{
		get{ return PlayerPrefs.GetInt ("effect_sound"); }
		set
		{
			i_effect_sound = value;
			PlayerPrefs.SetInt ("effect_sound", i_effect_sound);
		}
	}

	int i_bgm_sound;
	public int getset_bgm_sound
	{
		get{ return PlayerPrefs.GetInt ("bgm_sound"); }
		set
		{
			i_bgm_sound = value;
			PlayerPrefs.SetInt ("bgm_sound", i_bgm_sound);
		}
	}

	int i_language;
	public int getset_langauge
	{
		// Get and set both use the key langauge, so any other code reading this setting from
		// PlayerPrefs must use the same key string.
		get{ return PlayerPrefs.GetInt ("langauge"); }
		set
		{
			i_language = value;
			PlayerPrefs.SetInt ("langauge", i_language);
		}
	}

	int i_special;
	public int getset_special
	{
		get{ return PlayerPrefs.GetInt ("special"); }
		set
		{
			i_special = value;
			PlayerPrefs.SetInt ("special", i_special);
		}
	}


	/// <summary>
	/// Ad timer in seconds. It starts equal to the 120 second limit held in ad_t2.
	/// </summary>
	public float ad_t = 120;
	float ad_t2 = 120;
	/// <summary>
	/// Keeps the first instance; a later copy stays alive but is not reachable through instance.
	/// </summary>
	void Awake()
	{
		if (!instance) {
			instance = this;
		}
	}

	/// <summary>
	/// While ads are enabled, adds each frame's seconds to ad_t. Because ad_t starts at 120 and the
	/// check is strictly greater, the first frame with a positive delta opens the popup. ad_t then
	/// resets to 0, so the next popup comes after just over 120 seconds of enabled frames. Time
	/// stops accumulating while g_b_ad_enabled is false, but the timer is not reset.
	/// </summary>
	void Update()
	{


		if (g_b_ad_enabled) {
			ad_t += Time.deltaTime;
			if(ad_t > ad_t2)
			{
				G_POPUP.instance.on_pop_ad_rewards_open();
				ad_t = 0;
			}

		}
	}

	/// <summary>
	/// Backing copy for getset_mission_time; the getter reads PlayerPrefs, not this field.
	/// </summary>
	string g_s_mission_time = string.Empty;
}
