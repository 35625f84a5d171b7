using UnityEngine;

/// <summary>
/// Singleton for the popups. obj_pop holds them by index:
/// 0 notice with OK, 1 notices by kind (obj_notice), 2 alert, 3 review, 4 stage finish, 5 versus win,
/// 6 versus lose, 7 equipment, 8 egg result, 9 ad offer, 10 ad reward, 11 back key in a stage,
/// 12 buff, 13 special offer, 14 missions, 15 nickname (child "TEXT"), 19 loading.
/// </summary>
public class G_POPUP : MonoBehaviour {
	public static G_POPUP instance;
	public GameObject[] obj_pop;
	public GameObject[] obj_notice;			// notice kinds inside obj_pop[1]: 0 back key, 4 bonus, 5 sausage, 6 equip, 9 gold
	public GameObject[] obj_alert;			// alert kinds inside obj_pop[2]: 1 a character got
	public GameObject[] obj_special_button;	// the lobby's special offer buttons
	public GameObject obj_pop_upgrade2;		// the upgrade result, inside obj_pop[7]

	public UILabel m_label_notice_ok;
	public UILabel m_label_notice_quit;
	public UILabel m_label_notice_sausage;
	public UILabel m_label_notice_equip;
	public UILabel m_label_notice_equip_gold;
	public UILabel m_label_notice_bonus;
	public UILabel m_label_alert;
	public UILabel m_label_stage_finish;
	public UILabel m_label_vs_win;
	public UILabel m_label_vs_lose;
	public UILabel m_label_upgrade_result;
	public UILabel m_label_equip_character;
	public UILabel m_label_egg_result;
	public UILabel m_label_ad_reward;
	public UILabel[] m_label_mission;		// 0 login, 1 adventure, 2 battle, 3 equipment level-up, 4 character
	public UISprite[] m_sprite_mission;

	public int m_i_first_char_no;

	float m_f_timescale = 1f;

	void Awake () {
		if(!instance)
			instance = this;
	}

	public void pop_open(int a_index){
		obj_pop[a_index].SetActive(true);
	}

	// Hides every popup but the loading one (19), which pop_close_roading hides.
	public void pop_close(){
		for(int i=0; i<obj_pop.Length; i++){
			if(i != 19)
				obj_pop[i].SetActive(false);
		}
	}

	public void pop_close_roading(){
		obj_pop[19].SetActive(false);
	}

	public void pop_notice_ok_open(string a_text){
		m_label_notice_ok.text = a_text;
		obj_pop[0].SetActive(true);
	}

	// a_button is the notice's button set; the callers' texts are already in the kind's label.
	public void pop_noctice_open(int a_kind, int a_button){
		if(a_kind == 0)
			m_label_notice_quit.text = G_LANGUAGE.instance.m_string_quit;

		pop_open_kind(1, obj_notice, a_kind);
	}

	public void pop_alert_open(int a_kind){
		if(a_kind == 1)
			m_label_alert.text = G_LANGUAGE.instance.m_string_get_char;

		pop_open_kind(2, obj_alert, a_kind);
	}

	// Opens popup a_index showing only the child of kind a_kind (empty kinds are skipped).
	void pop_open_kind(int a_index, GameObject[] a_kinds, int a_kind){
		for(int i=0; i<a_kinds.Length; i++){
			if(a_kinds[i])
				a_kinds[i].SetActive(i == a_kind);
		}
		obj_pop[a_index].SetActive(true);
	}

	public void pop_review_open(){
		obj_pop[3].SetActive(true);
	}

	// 1: gold a_value, 2: equipment a_value of kind a_value2, 4: character a_value.
	public void pop_stage_finish(int a_kind, int a_value, int a_value2){
		if(a_kind == 1)
			m_label_stage_finish.text = "GOLD +" + a_value;
		else if(a_kind == 2)
			m_label_stage_finish.text = "EQUIP " + G_INIT.instance.equip_name(a_value);
		else if(a_kind == 4)
			m_label_stage_finish.text = "CHARACTER " + G_INIT.instance.char_name(a_value);
		obj_pop[4].SetActive(true);
	}

	// The versus result, which also goes to the server (1 won, 0 lost) once a battle: a result
	// already shown is neither reported again nor turned into the other.
	public void on_pop_vs_win(){
		pop_vs_result(5, m_label_vs_win, "WIN  ", 1);
	}

	public void on_pop_vs_lose(){
		pop_vs_result(6, m_label_vs_lose, "LOSE  ", 0);
	}

	void pop_vs_result(int a_pop, UILabel a_label, string a_text, int a_winlose){
		if(obj_pop[5].activeSelf || obj_pop[6].activeSelf)
			return;
		a_label.text = a_text + G_CLIENT_DATA.instance.g_vs_user_nick;
		obj_pop[a_pop].SetActive(true);
		G_HTTP.instance.vs_winlose(a_winlose);
	}

	public void play_up_seccess(){
		m_label_upgrade_result.text = "SUCCESS";
		obj_pop_upgrade2.SetActive(true);
		obj_pop[7].SetActive(true);

		// mission: equipment level-up
		if(!PlayerPrefs.HasKey("mission_equip_levelup"))
			G_CLIENT_DATA.instance.getset_mission_equip_levelup = 1;
		else if(G_CLIENT_DATA.instance.getset_mission_equip_levelup != -1)
			G_CLIENT_DATA.instance.getset_mission_equip_levelup += 1;

		G_INIT.instance.draw_equip_list_init(1);
	}

	public void play_up_fail(){
		m_label_upgrade_result.text = "FAIL";
		obj_pop_upgrade2.SetActive(true);
		obj_pop[7].SetActive(true);
		G_INIT.instance.draw_equip_list_init(1);
	}

	// The equipment popup for one character: its name and the equipment it wears.
	public void pop_equip_reset_character(int a_char_no){
		string s = G_INIT.instance.char_name(a_char_no);
		JSONObject equips = G_CLIENT_DATA.instance.g_json_equip_get_list;
		for(int i=0; i<equips.Count; i++){
			if((int)equips[i].GetField("equip_char_id").i == a_char_no && (int)equips[i].GetField("equip_join").i == 1)
				s += "\n" + G_INIT.instance.equip_name((int)equips[i].GetField("equip_no").i) + " Lv" + equips[i].GetField("equip_level").i;
		}
		m_label_equip_character.text = s;
		obj_pop[7].SetActive(true);
	}

	public void on_egg_effect_play(int a_char_no, int a_item_case){
		m_label_egg_result.text = G_INIT.instance.char_name(a_char_no);
		obj_pop[8].SetActive(true);
	}

	public void on_pop_ad_rewards_open(){
		obj_pop[9].SetActive(true);
	}

	public void on_pop_ad_rewards_close(){
		obj_pop[9].SetActive(false);
	}

	// 11: 100 sausages, 12: 5000 gold, 13: 10000 gold, 161-165: the item bought after the ad.
	public void on_pop_ad_reward2(int a_case){
		if(a_case == 11)
			m_label_ad_reward.text = G_LANGUAGE.instance.m_string_ad_view_sossage;
		else if(a_case == 12)
			m_label_ad_reward.text = "GOLD +5000";
		else if(a_case == 13)
			m_label_ad_reward.text = "GOLD +10000";
		else
			m_label_ad_reward.text = G_LANGUAGE.instance.m_string_buy_ok;
		obj_pop[10].SetActive(true);
	}

	public void close_pop_buff(){
		obj_pop[12].SetActive(false);
	}

	// A special offer is taken: its lobby button goes and the offer popup closes.
	public void on_pop_special_button_close(int a_index){
		obj_special_button[a_index].SetActive(false);
		obj_pop[13].SetActive(false);
	}

	// Game time stops while an ad plays; pop_timescale_reset brings back the speed it had.
	public void pop_timescale(){
		if(Time.timeScale != 0)
			m_f_timescale = Time.timeScale;
		Time.timeScale = 0;
	}

	public void pop_timescale_reset(){
		Time.timeScale = m_f_timescale;
	}

	// The mission list's tab (0 the day's missions); the rows are written by G_CLIENT_DATA's setters.
	public void on_mission_btn(int a_tab){
		G_INIT.instance.draw_mission_mark();
	}
}
