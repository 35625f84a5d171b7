using UnityEngine;

/// <summary>
/// Singleton that draws the player's data from G_CLIENT_DATA's JSON onto the lobby, equipment,
/// stage and versus screens.
/// </summary>
public class G_INIT : MonoBehaviour {
	public static G_INIT instance;
	public UILabel[] m_label_char_list;		// owned characters, one row each
	public UILabel[] m_label_equip_list;	// owned equipment, one row each (one page)
	public GameObject[] m_obj_char_icon;	// the stage's slot 1-3 icons (V_GAME's, with M_FILLAMOUNT)
	public GameObject m_obj_mission_mark;	// the lobby's mark: a mission done and not claimed
	public UILabel m_label_vs_my_nick;
	public UILabel m_label_vs_my_score;
	public UILabel m_label_vs_my_rank;
	public UILabel[] m_label_vs_rank;		// ranking rows
	public UILabel m_label_vs_enemy_nick;
	public UILabel[] m_label_vs_enemy_char;	// the found opponent's three fighters
	public UILabel[] m_label_vs_view_char;	// another player's team (profile)

	void Awake () {
		if(!instance)
			instance = this;
	}

	// The lobby: the player's labels and the owned characters and equipment.
	public void init_myInfo(){
		init_only_userInfo();

		JSONObject chars = G_CLIENT_DATA.instance.g_json_char_get_list;
		for(int i=0; i<m_label_char_list.Length; i++){
			if(i < chars.Count){
				m_label_char_list[i].text = chars[i].GetField("char_name").str + " Lv" + chars[i].GetField("char_level").i;
				if(chars[i].GetField("char_join").i > 0)
					m_label_char_list[i].text += " [" + chars[i].GetField("char_join").i + "]";
			}
			else
				m_label_char_list[i].text = string.Empty;
		}

		draw_equip_list_init(1);
		draw_mission_mark();
	}

	public void init_only_userInfo(){
		JSONObject info = G_CLIENT_DATA.instance.g_json_user_get_info[0];

		for(int i=0; i<G_SCENE.instance.g_label_nick.Length; i++)
			G_SCENE.instance.g_label_nick[i].text = info.GetField("user_nick").str;
		for(int i=0; i<G_SCENE.instance.g_label_level.Length; i++)
			G_SCENE.instance.g_label_level[i].text = info.GetField("user_level").i.ToString();
		for(int i=0; i<G_SCENE.instance.g_label_soursage.Length; i++)
			G_SCENE.instance.g_label_soursage[i].text = info.GetField("user_sausage").i.ToString();
		for(int i=0; i<G_SCENE.instance.g_label_candy.Length; i++)
			G_SCENE.instance.g_label_candy[i].text = info.GetField("user_candy").i.ToString();
		for(int i=0; i<G_SCENE.instance.g_label_coin.Length; i++)
			G_SCENE.instance.g_label_coin[i].text = info.GetField("user_gold").i.ToString();
	}

	// The stage's icons of slots 1 to 3.
	public void draw_char_icon_init(){
		for(int i=0; i<3; i++)
			m_obj_char_icon[i].transform.GetComponent<M_FILLAMOUNT>().draw_init();
	}

	// a_tab is the list's page, from 1.
	public void draw_equip_list_init(int a_tab){
		JSONObject equips = G_CLIENT_DATA.instance.g_json_equip_get_list;
		int first = (a_tab - 1) * m_label_equip_list.Length;

		for(int i=0; i<m_label_equip_list.Length; i++){
			int n = first + i;
			if(n < equips.Count){
				m_label_equip_list[i].text = equip_name((int)equips[n].GetField("equip_no").i) + " Lv" + equips[n].GetField("equip_level").i;
				if(equips[n].GetField("equip_up").i > 0)
					m_label_equip_list[i].text += " +" + equips[n].GetField("equip_up").i;
				if(equips[n].GetField("equip_join").i == 1)
					m_label_equip_list[i].text += " (" + char_name((int)equips[n].GetField("equip_char_id").i) + ")";
			}
			else
				m_label_equip_list[i].text = string.Empty;
		}
	}

	// Shown while a claimable mission (121-124: adventure, battle, equipment, character) is done;
	// a claimed one reads -1.
	public void draw_mission_mark(){
		G_CLIENT_DATA data = G_CLIENT_DATA.instance;
		m_obj_mission_mark.SetActive(data.getset_mission_adventure >= data.g_i_mission_adventure_max
			|| data.getset_mission_battle >= data.g_i_mission_battle_max
			|| data.getset_mission_equip_levelup >= data.g_i_mission_equip_levelup_max
			|| data.getset_mission_unit_get >= data.g_i_mission_unit_get_max);
	}

	public void init_battle_ranking(int a_league_kind, int a_my_rank, string a_my_score, string a_my_nick, C_VS.ARANK[] a_rank){
		m_label_vs_my_rank.text = a_my_rank.ToString();
		m_label_vs_my_nick.text = a_my_nick;
		m_label_vs_my_score.text = a_my_score;

		for(int i=0; i<m_label_vs_rank.Length; i++){
			if(a_rank != null && i < a_rank.Length)
				m_label_vs_rank[i].text = a_rank[i].NUM + ". " + a_rank[i].NICK + "  " + a_rank[i].SCORE;
			else
				m_label_vs_rank[i].text = string.Empty;
		}
	}

	// Another player's team, as init_my_vs_info writes it.
	public void init_battle_enemy_info(string a_info){
		draw_vs_team(m_label_vs_view_char, a_info);
	}

	public void init_battle_myInfo(string a_nick, string a_score){
		m_label_vs_my_nick.text = a_nick;
		m_label_vs_my_score.text = a_score;
	}

	// The opponent found (its nick is already in g_vs_user_nick).
	public void init_battle_enemy_character(string a_info){
		m_label_vs_enemy_nick.text = G_CLIENT_DATA.instance.g_vs_user_nick;
		draw_vs_team(m_label_vs_enemy_char, a_info);
	}

	// My slot 1-3 characters as "slot,char_no,level,power,hp,def" groups joined by '&', the stats
	// reckoned as M_CHARACTER_VS.init_character(0) does; kept in g_vs_my_info for war.php.
	public string init_my_vs_info(){
		G_CLIENT_DATA data = G_CLIENT_DATA.instance;
		string info = string.Empty;

		for(int slot=1; slot<=3; slot++){
			int k = -1;
			for(int j=0; j<data.g_json_char_get_list.Count; j++){
				if((int)data.g_json_char_get_list[j].GetField("char_join").i == slot)
					k = j;
			}
			if(k < 0)
				continue;

			JSONObject c = data.g_json_char_get_list[k];
			int char_no = (int)c.GetField("char_no").i;
			int level = (int)c.GetField("char_level").i;
			int power = (int)c.GetField("char_power").i;
			int def = (int)c.GetField("char_def").i;
			int hp = (int)c.GetField("char_hp").i;

			for(int j=0; j<data.g_json_char_set_list.Count; j++){
				if((int)data.g_json_char_set_list[j].GetField("character_no").i == char_no){
					power += level * (int)data.g_json_char_set_list[j].GetField("character_up_power").i;
					def += level * (int)data.g_json_char_set_list[j].GetField("character_up_def").i;
					hp += level * (int)data.g_json_char_set_list[j].GetField("character_up_hp").i;
				}
			}

			for(int j=0; j<data.g_json_equip_get_list.Count; j++){
				JSONObject e = data.g_json_equip_get_list[j];
				for(int i=0; i<data.g_json_equip_set_list.Count; i++){
					JSONObject s = data.g_json_equip_set_list[i];
					if((int)e.GetField("equip_char_id").i == char_no && (int)e.GetField("equip_join").i == 1 && e.GetField("equip_no").i == s.GetField("equip_no").i){
						int equip_level = (int)e.GetField("equip_level").i;
						power += (int)s.GetField("equip_power").i + (int)s.GetField("equip_up_power").i * equip_level;
						def += (int)s.GetField("equip_def").i + (int)s.GetField("equip_up_def").i * equip_level;
						hp += (int)s.GetField("equip_hp").i + (int)s.GetField("equip_up_hp").i * equip_level;
					}
				}
			}

			if(info != string.Empty)
				info += "&";
			info += slot + "," + char_no + "," + level + "," + power + "," + hp + "," + def;
		}

		data.g_vs_my_info = info;
		return info;
	}

	// One row per "slot,char_no,level,power,hp,def" group; no team reads m_string_vs_data_x.
	void draw_vs_team(UILabel[] a_labels, string a_info){
		string[] groups = a_info.Split('&');

		for(int i=0; i<a_labels.Length; i++){
			string[] t = i < groups.Length ? groups[i].Split(',') : new string[0];
			if(t.Length >= 6)
				a_labels[i].text = char_name(System.Convert.ToInt32(t[1])) + " Lv" + t[2] + "  ATK " + t[3] + "  HP " + t[4] + "  DEF " + t[5];
			else
				a_labels[i].text = string.Empty;
		}
		if(a_info == string.Empty && a_labels.Length > 0)
			a_labels[0].text = G_LANGUAGE.instance.m_string_vs_data_x;
	}

	// The catalog's name: the owned row's equip_name is a placeholder that G_DB writes.
	public string equip_name(int a_equip_no){
		return catalog_name(G_CLIENT_DATA.instance.g_json_equip_set_list, "equip_no", "equip_name", a_equip_no);
	}

	public string char_name(int a_char_no){
		return catalog_name(G_CLIENT_DATA.instance.g_json_char_set_list, "character_no", "character_name", a_char_no);
	}

	string catalog_name(JSONObject a_list, string a_no_field, string a_name_field, int a_no){
		for(int i=0; i<a_list.Count; i++){
			if((int)a_list[i].GetField(a_no_field).i == a_no)
				return a_list[i].GetField(a_name_field).str;
		}
		return string.Empty;
	}
}
