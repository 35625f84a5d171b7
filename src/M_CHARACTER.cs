/*
 * Runs the player's character in battle. init_character builds power, defence and health from the
 * character, level-growth and equipment JSON lists held by G_CLIENT_DATA, then sets up the sprite
 * atlas, the HP bars and the per-slot skill lists. Attacks enter through on_punch, which branches
 * on the skill kind stored for the slot. A branch fires at once through M_CHARACTER_FIRE,
 * schedules on_fire with Invoke, or starts a timed buff whose reset method is invoked later. Hits
 * arrive through OnTriggerEnter and on_char_suffer, and the b_attack and b_suffer flags on
 * ThidPersonExampleController gate attacks and the auto movement that Update drives.
 */
using UnityEngine;
using System.Collections;

public class M_CHARACTER : MonoBehaviour
{

	public GameObject m_obj_char_start_effect;
	public GameObject m_obj_char_suffer_effect;
	public M_CHARACTER_FIRE m_obj_fire;
	
	/// <summary>
	/// Matches rows in the JSON lists. Asset names use the value plus one, padded to two digits, so
	/// 4 gives atlas "char5" and sprites "char_05_...".
	/// </summary>
	public int m_i_char_no;
	/// <summary>
	/// Number held before a case 4 transform so that reset_char_change can restore it.
	/// </summary>
	public int m_i_char_no_change;
	/// <summary>
	/// Delay in seconds before resetPunch clears b_attack after an attack. It is 0.5 normally and
	/// 1/3 while the case 6 speed buff runs.
	/// </summary>
	public float m_f_char_speed;
	/// <summary>
	/// Count of unlocked skill slots, 0 to 4, set by draw_speicial_punch_slot from the character
	/// level.
	/// </summary>
	public int m_i_skillPunch_use;
	public int m_i_char_level;
	public int m_i_char_power;
	public int m_i_char_def;

	/// <summary>
	/// Current health. Damage lowers it and recovery raises it, and it is not clamped, so it can
	/// fall below zero on the killing hit.
	/// </summary>
	public float m_f_char_hp;
	/// <summary>
	/// Health captured once every bonus has been added, so current divided by this is 1.0 at full
	/// health. That ratio drives both sliders.
	/// </summary>
	public float m_f_char_hp_first;
	public int m_i_char_speed;
	public int m_i_now_character;

	public int m_i_attack_case;
	
	/// <summary>
	/// Parallel lists of strings parsed from "char_skill_distance". Index 0 is the basic punch and
	/// 1 to 4 are the skill slots, and each read converts with Convert.ToInt32.
	/// </summary>
	public System.Collections.ArrayList m_arr_skill_kind;
	public System.Collections.ArrayList m_arr_skill_distance;

	/// <summary>
	/// Set in on_punch as distance * 0.08 / 10. For example "40" gives 0.32.
	/// </summary>
	public float m_f_fireDistance;
	/// <summary>
	/// The 0.12 default only holds until init_character replaces it with the integer value of the
	/// first skill distance string.
	/// </summary>
	public float m_f_attack_distance = 0.12f;

	public UILabel m_label_score;
	public UISlider m_slider_hp;
	public UISlider m_slider_top_hp;
	public GameObject m_obj_effect;
	public GameObject m_obj_score;
	/// <summary>
	/// Index 0 shows during the case 2 power buff and index 1 during the case 6 speed buff.
	/// draw_speicial_punch_slot hides every entry.
	/// </summary>
	public GameObject[] m_obj_specials;
	/// <summary>
	/// Set ahead of time by on_punch_special. on_punch then overwrites it with the kind it actually
	/// used, which on_fire and the SPECIAL animation read.
	/// </summary>
	public int m_i_special_kind;
	public bool m_b_special_attack;
	/// <summary>
	/// These multiply power in every damage value passed to on_fire and defence in on_char_suffer.
	/// Nothing in this class changes them from 1.
	/// </summary>
	public float m_f_powerBuff = 1.0f;
	public float m_f_defBuff = 1.0f;
	
	/// <summary>
	/// Multiplier for every third basic punch. Skill slots 1 to 4 use 2.0, 2.5, 3.0 and 4.0, so
	/// power 100 gives 150, 200, 250, 300 and 400.
	/// </summary>
	public float m_f_skill_power_critical = 1.5f;
	private float m_f_skill_power_up_1 = 2.0f;
	private float m_f_skill_power_up_2 = 2.5f;
	private float m_f_skill_power_up_3 = 3.0f;
	private float m_f_skill_power_up_4 = 4.0f;
	/// <summary>
	/// Counts basic punches of skill kind 0. The third one triggers the critical and resets the
	/// count to zero.
	/// </summary>
	public int m_i_critical_count;

	/// <summary>
	/// Passed to V_GAME.on_char_change_after_death so V_GAME knows which entry died.
	/// </summary>
	public int m_i_char_index;

	private string[] s;
	
	/// <summary>
	/// State that play_char_ani maps to an animation prefix. DEATH also blocks new attacks and new
	/// hits.
	/// </summary>
	public enum E_CHARSTATE
	{
		READY = 0,
		ATTACK = 1,
		SUFFER = 2,
		DEATH = 3,
		SPECIAL = 4,
	}
	public E_CHARSTATE e_state;

	/// <summary>
	/// Timer that limits depth sorting to once per 0.2 seconds instead of every frame.
	/// </summary>
	float t2 = 0;
	float t2_ = 0.2f;

	/// <summary>
	/// The timer is set to zero rather than reduced by 0.2, so any time past the threshold is
	/// dropped. Auto movement runs every frame, but only while auto play is on, no attack is in
	/// progress and V_GAME's first-move flag is set.
	/// </summary>
	void Update()
	{
		t2 += Time.deltaTime;

		if(t2 > t2_) {
			draw_char_char_depth();
			t2 = 0;
		}

		//컨티뉴시 게임 시작 전 무빙 처리
		if(G_CLIENT_DATA.instance.g_b_auto && !ThidPersonExampleController.instance.b_attack && V_GAME.instance.m_b_char_firstMove) {
			play_char_auto_move();
		}
	}

	/// <summary>
	/// The order is fixed: base stats, then level growth, then equipment. Where several base rows
	/// match, the last one wins. For example, base power 50 at level 3 with up_power 5 gives 65,
	/// and one joined item with power 10, up_power 2 and equip_up 4 adds 18, giving 83. Health is
	/// built the same way.
	/// </summary>
	public void init_character()
	{

		for(int i=0; i<G_CLIENT_DATA.instance.g_json_char_get_list.Count; i++) {
		
			if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_no").i) == m_i_char_no) {

				m_i_char_level = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_level").i);
				m_i_char_power = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_power").i);
				m_i_char_def = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_def").i);
				m_f_char_hp = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_hp").i);			
			}
		}

		// A set row must match m_i_char_no. Otherwise the skill lists keep their earlier contents,
		// and on the first call they are still null when they are read below.
		for(int i=0; i<G_CLIENT_DATA.instance.g_json_char_set_list.Count; i++) {
		
			if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_no").i) == m_i_char_no) {

				m_i_char_power += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_power").i);
				m_i_char_def += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_def").i);
				m_f_char_hp += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_hp").i);

				// "0,15&1,40" splits into pairs, so the kinds become "0","1" and the distances
				// become "15","40". A pair without a comma makes _s[1] throw
				// IndexOutOfRangeException.
				string[] s = G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("char_skill_distance").str.Split('&');
				
				m_arr_skill_kind = new System.Collections.ArrayList();
				m_arr_skill_distance = new System.Collections.ArrayList();
				for(int j=0; j<s.Length; j++) {
				
					string[] _s = s[j].Split(',');
					m_arr_skill_kind.Add(_s[0]);
					m_arr_skill_distance.Add(_s[1]);
				}
			}
		}


		// Each owned item is checked against every definition. It counts only when it belongs to
		// this character, has equip_join equal to 1 and has a matching equip_no.
		for(int i=0; i<G_CLIENT_DATA.instance.g_json_equip_get_list.Count; i++) {
			for(int j=0; j<G_CLIENT_DATA.instance.g_json_equip_set_list.Count; j++) {

				if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_char_id").i) == m_i_char_no && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_join").i) == 1 && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_no").i) == System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_no").i)) {

					m_i_char_power += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_power").i) + (System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_power").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i));
					m_i_char_def += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_def").i) + (System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_def").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i));
					m_f_char_hp += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_hp").i) + (System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_hp").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i));
				}
			}
		}

		// The first distance string is read as a whole number, so "15" gives 15.0. A non-numeric
		// string throws FormatException.
		m_f_attack_distance = System.Convert.ToInt32(m_arr_skill_distance[0]);
		
		// Taken after every bonus, so the sliders below start at exactly 1.0.
		m_f_char_hp_first = m_f_char_hp;
		m_f_char_speed = 0.5f;
		m_i_attack_case = 0;
		m_i_critical_count = 0;

		// Numbers 9, 10 and 11 use wider sprites, so the HP bar and shadow move further right.
		// Numbers 9 and 10 are also the ones that case 4 transforms.
		if(m_i_char_no == 9 || m_i_char_no == 10 || m_i_char_no == 11) {
			transform.Find("hp").transform.localPosition = new Vector3(55f, -15f, 0f);
			transform.Find("shadow").transform.localPosition = new Vector3(55f, 3f, 0f);
		} else {
			transform.Find("hp").transform.localPosition = new Vector3(27f, -15f, 0f);
			transform.Find("shadow").transform.localPosition = new Vector3(24.5f, 3f, 0f);
		}
		
		transform.Find("hp").gameObject.SetActive(true);
		// The atlas must be loaded before spriteName is set, because the name is looked up in it.
		// MakePixelPerfect then sizes the sprite to the new frame.
		transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1), typeof(UIAtlas)) as UIAtlas;
		transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_run_01";
		transform.GetComponent<UISprite>().MakePixelPerfect();
		transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_run_";
		transform.GetComponent<UISpriteAnimation>().loop = true;
		transform.GetComponent<M_CHARACTER>().m_slider_hp.value = 1.0f;
		transform.GetComponent<M_CHARACTER>().m_slider_top_hp.value = 1.0f;
		// Starts in READY with the score label cleared. The spawn effect plays for 0.8 s and the
		// fire sprite is set for this number.
		e_state = E_CHARSTATE.READY;
		draw_score_reset();

		draw_char_start_effect_init();
		init_fire_spr_case();
	}

	/// <summary>
	/// Only numbers 2, 3, 7, 9, 13 and 15 (counted from one) get a per-character "char_NN_attack"
	/// projectile sprite. Any other number leaves the sprite as it is, including a skill sprite set
	/// earlier.
	/// </summary>
	public void init_fire_spr_case()
	{
		if(m_i_char_no+1 == 2 || m_i_char_no+1 == 3 || m_i_char_no+1 == 7 || m_i_char_no+1 == 9 || m_i_char_no+1 == 13 || m_i_char_no+1 == 15) {
			m_obj_fire.transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_attack";
			m_obj_fire.transform.GetComponent<UISprite>().MakePixelPerfect();
		}
	}

	/// <summary>
	/// The skill number is appended without padding, so character 4 with skill 2 gives
	/// "char_05_skill_2".
	/// </summary>
	public void init_skill_fire_spr_case(int a_skill_num)
	{
		m_obj_fire.transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_skill_"+a_skill_num;
		m_obj_fire.transform.GetComponent<UISprite>().MakePixelPerfect();
	}

	/// <summary>
	/// Level decides how many slots unlock: 0 or less gives none, 1-2 gives one, 3-6 two, 7-9 three
	/// and 10 or more four. Each unlocked slot gets "skill_icon_&lt;no+1&gt;_&lt;slot&gt;" on its
	/// sprite, its first child and the button's normal sprite. Locked slots get "skill_icon_0" and
	/// an inactive, zeroed M_FILLAMOUNT.
	/// </summary>
	public void draw_speicial_punch_slot()
	{
		for(int i=0; i<m_obj_specials.Length; i++) {
			m_obj_specials[i].SetActive(false);
		}

		// V_GAME's slot arrays need at least four entries, because indices 0 to 3 are written in
		// every branch except the one for level 10 and above.
		if(m_i_char_level <= 0) {
			V_GAME.instance.m_obj_skillSlot[0].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_obj_skillSlot[0].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[1].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[2].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[3].normalSprite = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			
			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().draw_zero();

			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;

			m_i_skillPunch_use = 0;
		} else if(0 < m_i_char_level && m_i_char_level < 3) {
			V_GAME.instance.m_obj_skillSlot[0].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";


			V_GAME.instance.m_obj_skillSlot[0].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_btn_skillSlot[1].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[2].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[3].normalSprite = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().draw_zero();

			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;

			m_i_skillPunch_use = 1;
		} else if(3 <= m_i_char_level && m_i_char_level < 7) {
			V_GAME.instance.m_obj_skillSlot[0].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_obj_skillSlot[0].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_btn_skillSlot[1].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_btn_skillSlot[2].normalSprite = "skill_icon_0";
			V_GAME.instance.m_btn_skillSlot[3].normalSprite = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().draw_zero();
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().draw_zero();

			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			m_i_skillPunch_use = 2;
		} else if(7 <= m_i_char_level && m_i_char_level < 10) {
			V_GAME.instance.m_obj_skillSlot[0].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_obj_skillSlot[0].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_btn_skillSlot[1].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_btn_skillSlot[2].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_btn_skillSlot[3].normalSprite = "skill_icon_0";

			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_special_active = false;
			
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().draw_zero();

			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_f_fillAmount = 0;
			m_i_skillPunch_use = 3;
		} else if(10 <= m_i_char_level) {
			V_GAME.instance.m_obj_skillSlot[0].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_4";

			V_GAME.instance.m_obj_skillSlot[0].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_obj_skillSlot[1].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_obj_skillSlot[2].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_obj_skillSlot[3].transform.GetChild(0).transform.GetComponent<UISprite>().spriteName = "skill_icon_"+(m_i_char_no+1)+"_4";

			V_GAME.instance.m_btn_skillSlot[0].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_1";
			V_GAME.instance.m_btn_skillSlot[1].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_2";
			V_GAME.instance.m_btn_skillSlot[2].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_3";
			V_GAME.instance.m_btn_skillSlot[3].normalSprite = "skill_icon_"+(m_i_char_no+1)+"_4";
			
			V_GAME.instance.m_btn_skillSlot[0].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[1].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[2].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			V_GAME.instance.m_btn_skillSlot[3].transform.GetComponent<M_FILLAMOUNT>().m_special_active = true;
			m_i_skillPunch_use = 4;
		}
	}

	//캐릭터가 공격당했을시 데미지처리
	public void on_char_suffer(int a_power, GameObject a_enemy_obj, int a_fire_kind, Transform suffer_effect_pos)
	{
		// Cancelling first means each new hit restarts the 0.5 s release timer, and only the last
		// hit's release runs.
		CancelInvoke("draw_char_suffer_release");

		// Damage is 0.1 * power + 0.8 * (power - defence * defBuff). Power 100 against defence 50
		// gives 10 + 40 = 50. Power 48 against defence 50 gives 4.8 - 1.6 = 3.2, which shows as 3.
		float f1 = a_power;
		float f2 = m_i_char_def * m_f_defBuff;

		int a = Random.Range(0, 2);
		if(a == 0) {
			G_SOUND.instance.play_character_sound(9);
		} else {
			G_SOUND.instance.play_character_sound(9);
		}		
		// While set, the auto movement steps at reduced speed and stops closing distance at full
		// speed. It stays set until draw_char_suffer_release runs.
		ThidPersonExampleController.instance.b_suffer = true;
		
		// The damage animation plays only when no attack or pending special is in progress, so a
		// hit does not cut off an attack animation.
		if(!ThidPersonExampleController.instance.b_attack && !m_b_special_attack) {
			e_state = E_CHARSTATE.SUFFER;
			play_char_ani();
		}
		
		// If the formula is zero or below, for example power 20 against defence 50 gives 2 - 24,
		// health is unchanged and "0" floats up. The sliders are refreshed either way.
		if((0.1f * f1) + (0.8f * (f1 - f2)) > 0) {
			m_f_char_hp -= ((0.1f * f1) + (0.8f * (f1 - f2)));
			draw_score_label( Mathf.RoundToInt( (0.1f * f1) + (0.8f * (f1 - f2)) ) );
			m_slider_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
			m_slider_top_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
		} else {
			m_slider_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
			m_slider_top_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
			draw_score_label(0);
		}		

		// Death is decided here, but the death animation and the handover to V_GAME wait for the
		// release 0.5 s later.
		if(m_f_char_hp <= 0) {
			e_state = E_CHARSTATE.DEATH;
			G_SOUND.instance.play_character_sound(1);
		}
		
		Invoke("draw_char_suffer_release", 0.5f);
	}

	/// <summary>
	/// A live character clears b_suffer, returns to READY and replays the run loop unless it is
	/// attacking. A dead one clears both shared flags and plays the death animation. It then
	/// reports its index to V_GAME and cancels any pending resetPunch so the run frames do not come
	/// back.
	/// </summary>
	private void draw_char_suffer_release()
	{
		draw_score_reset();

		if(e_state != E_CHARSTATE.DEATH) {
			ThidPersonExampleController.instance.b_suffer = false;
			CancelInvoke("draw_char_suffer_release");
			e_state = E_CHARSTATE.READY;
			
			if(!ThidPersonExampleController.instance.b_attack && !m_b_special_attack) {
				play_char_ani();
			}
		} else {
			
			
			ThidPersonExampleController.instance.b_suffer = false;
			ThidPersonExampleController.instance.b_attack = false;
			e_state = E_CHARSTATE.DEATH;
			play_char_ani();

			V_GAME.instance.on_char_change_after_death(m_i_char_index);

			CancelInvoke("draw_char_suffer_release");
			CancelInvoke("resetPunch");
		}
	}

	public void draw_score_label(int a_score)
	{
		// Each call creates a new "SCORE" prefab instance. It is moved under the character's
		// grandparent so the number stays in place while the character moves.
		GameObject tmp = NGUITools.AddChild(this.gameObject, Resources.Load("SCORE") as GameObject);
		tmp.transform.GetComponent<UILabel>().text = a_score.ToString();
		// The tweens are rewound before the start and end points are written and played. The
		// number rises from 50 to 180 units above the parent's local position.
		tmp.transform.GetComponent<TweenAlpha>().ResetToBeginning();
		tmp.transform.GetComponent<TweenScale>().ResetToBeginning();
		tmp.transform.GetComponent<TweenPosition>().ResetToBeginning();
		tmp.transform.rotation = Quaternion.Euler(0, 0, 0);
		tmp.transform.parent = this.gameObject.transform.parent.parent;
		tmp.transform.GetComponent<TweenAlpha>().PlayForward();
		tmp.transform.GetComponent<TweenScale>().PlayForward();
		tmp.transform.GetComponent<TweenPosition>().to = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y+180f, 0);
		tmp.transform.GetComponent<TweenPosition>().from = new Vector3(this.gameObject.transform.parent.localPosition.x, this.gameObject.transform.parent.localPosition.y+50f, 0);
		tmp.transform.GetComponent<TweenPosition>().PlayForward();
	}

	//캐릭터 depth순서처리
	public void draw_char_char_depth()
	{
		Vector3 a = V_GAME.instance.m_obj_character.transform.localPosition;

		if(a.y > 0) {
			transform.GetComponent<UISprite>().depth = -(int)V_GAME.instance.m_obj_character.transform.localPosition.y;
		} else {
			transform.GetComponent<UISprite>().depth = Mathf.Abs( (int)V_GAME.instance.m_obj_character.transform.localPosition.y);
		}
	}

	/// <summary>
	/// The projectile is deactivated before damage is applied, so one projectile cannot hit twice.
	/// The collider must carry an M_ENEMY_FIRE component.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		//적&친구 캐릭터에게 맞았을 경무 어떤 case에 의해 어떤 캐릭터가 맞았는지 처리 판단 후 damage처리
		if(other.tag == "ENEMY_FIRE" && e_state != E_CHARSTATE.DEATH) {
			other.gameObject.SetActive(false);

			on_char_suffer(other.gameObject.transform.GetComponent<M_ENEMY_FIRE>().m_i_power, other.gameObject, other.gameObject.transform.GetComponent<M_ENEMY_FIRE>().m_i_attack_kind, other.transform);
		}
	}

	//보유한 skillpop up 특수공격인지 체크, 필살기인지 체크 판단
	public void on_punch_special(int a_punch_special_kind)
	{
		m_i_special_kind = a_punch_special_kind;
		m_b_special_attack = true;
		
	}

	//공격키 눌렀을 시 case에 따른 공격효과 및 공격가능 판단 처리
	public void on_punch(int a_punch_kind) 
	{
		// Any pending resetPunch from an earlier attack is cancelled, so the timer this attack
		// schedules is the one that ends it.
		CancelInvoke("resetPunch");
		
		if(m_b_special_attack) {
			a_punch_kind = m_i_special_kind;
		}

		// In auto mode a stored special of kind 0 is not used. The method returns with the flag
		// still set, so the kind stays pending for a later call.
		if(a_punch_kind == 0 && G_CLIENT_DATA.instance.g_b_auto && m_b_special_attack) {
			return;
		}

		m_b_special_attack = false;
		m_i_special_kind = a_punch_kind;

		// a_punch_kind must be below the number of parsed pairs, otherwise ArrayList indexing
		// throws.
		int a_skill_kind = System.Convert.ToInt32(m_arr_skill_kind[a_punch_kind]);

		m_f_fireDistance = (System.Convert.ToInt32(m_arr_skill_distance[a_punch_kind])*0.08f)/10;

		// A manual skill press clears b_attack so the skill can start even while a basic attack is
		// still running.
		if(m_i_special_kind != 0 && !G_CLIENT_DATA.instance.g_b_auto) {
			ThidPersonExampleController.instance.b_attack = false;
		}

		if(!ThidPersonExampleController.instance.b_attack && e_state != E_CHARSTATE.DEATH) {

			switch(a_skill_kind) {

				// Kind 0 fires at once and schedules resetPunch after m_f_char_speed. b_attack
				// stays true until then, which blocks further punches.
				case 0:
					if(!ThidPersonExampleController.instance.b_attack) {
						ThidPersonExampleController.instance.b_attack = true;
						transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
						
						if(m_i_special_kind == 0) {
							
							// The count goes 1, 2, 3, and the third punch is a critical with power
							// times 1.5, so 100 becomes 150, followed by a screen shake and its
							// own sound. The count then starts again.
							m_i_critical_count++;
							
							if(m_i_critical_count >= 3) {
								m_i_critical_count = 0;
								V_GAME.instance.on_bg_shake(1);
								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_critical), m_f_attack_distance, 0.2f, 3);
								G_SOUND.instance.play_character_sound(5);
							} else {
								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff), m_f_attack_distance, 0.2f, 0);
								G_SOUND.instance.play_character_sound(3);
							}
							e_state = E_CHARSTATE.ATTACK;
						} else {

							if(m_i_special_kind == 1) {

								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_1), m_f_attack_distance, 0.2f, 0);
							} else if(m_i_special_kind == 2) {
								
								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_2), m_f_attack_distance, 0.2f, 0);
							} else if(m_i_special_kind == 3) {
								
								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_3), m_f_attack_distance, 0.2f, 0);
							} else if(m_i_special_kind == 4) {
								
								m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_4), m_f_attack_distance, 0.2f, 0);
							}
							V_GAME.instance.on_bg_shake(1);
							play_skill_sound(a_punch_kind);
							e_state = E_CHARSTATE.SPECIAL;
						}

						play_char_ani();
						Invoke("resetPunch", m_f_char_speed);
					}
					break;
					
				// Kind 1 delays the shot. on_fire runs after 0.1 s for a basic punch, or 0.3 s or
				// 0.7 s for a skill, divided by timeScale, so 0.5 turns 0.1 into 0.2. on_fire
				// schedules resetPunch itself, so b_attack stays set across the whole delay.
				case 1:
					if(!ThidPersonExampleController.instance.b_attack) {
						ThidPersonExampleController.instance.b_attack = true;
						transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
						if(m_i_special_kind == 0) {
							e_state = E_CHARSTATE.ATTACK;
							G_SOUND.instance.play_character_sound(6);
							Invoke("on_fire", (0.1f / Time.timeScale));
						} else {
							V_GAME.instance.on_bg_shake(1);
							play_skill_sound(a_punch_kind);
							init_skill_fire_spr_case(a_punch_kind);
							e_state = E_CHARSTATE.SPECIAL;

							//스킬 딜레이 보정
							if(m_i_char_no+1 == 3 || m_i_char_no+1 == 5 || m_i_char_no+1 == 6 || m_i_char_no+1 == 8 || m_i_char_no+1 == 9 || m_i_char_no+1 == 12 || m_i_char_no+1 == 15) {
								Invoke("on_fire", (0.7f / Time.timeScale));
							} else {
								Invoke("on_fire", (0.3f / Time.timeScale));
							}
						}
						
						play_char_ani();
					}

					break;
					
				// Kinds 2, 3, 4 and 6 neither check nor set b_attack, and they schedule no
				// resetPunch. Kinds with no case, such as 5, do nothing beyond the fields set
				// above.
				case 2:
					transform.GetComponent<UISpriteAnimation>().ResetToBeginning();

					V_GAME.instance.on_bg_shake(1);
					G_SOUND.instance.play_skill_sound(0);
					G_SOUND.instance.on_vivrator();
					
					// The power buff doubles power for 4 s. reset_power_buff then halves it, so 83
					// becomes 166 and then 83 again.
					m_i_char_power *= 2;
					Invoke("reset_power_buff", 4.0f);
					
					m_obj_specials[0].SetActive(true);
					break;
					
				case 3:
					transform.GetComponent<UISpriteAnimation>().ResetToBeginning();

					V_GAME.instance.on_bg_shake(1);
					G_SOUND.instance.play_skill_sound(2);

					V_GAME.instance.m_b_friend_enable = true;
					V_GAME.instance.on_auto_enemy_get_friend1();
					V_GAME.instance.on_auto_enemy_get_friend2();
					G_SOUND.instance.on_vivrator();
					
					// b counts filled friend slots. Every entry of m_i_charList except the index
					// of the character in play fills the next slot, so m_char_friend needs at
					// least one fewer entry than m_i_charList.
					int b = 0;
					for(int i=0; i<V_GAME.instance.m_i_charList.Length; i++) {
					
						if(i != G_CLIENT_DATA.instance.g_i_gamePlay_char) {
							V_GAME.instance.m_char_friend[b].transform.position = transform.position;
							V_GAME.instance.m_char_friend[b].SetActive(true);
							V_GAME.instance.m_char_friend[b].transform.GetComponent<M_CHARACTER_FRIEND>().m_i_char_no = V_GAME.instance.m_i_charList[i];
							V_GAME.instance.m_char_friend[b].transform.GetComponent<M_CHARACTER_FRIEND>().init_character();
							V_GAME.instance.m_char_friend[b].transform.GetComponent<M_CHARACTER_FRIEND>().draw_auto_enemy_get_case(b);
							b++;
						}
					}
					Invoke("reset_friend", 5.0f);
					break;

				case 4:
					transform.GetComponent<UISpriteAnimation>().ResetToBeginning();

					V_GAME.instance.on_bg_shake(1);
					G_SOUND.instance.play_skill_sound(23);
					G_SOUND.instance.on_vivrator();
					
					// Number 9 becomes 10 and number 10 becomes 11. Any other number keeps its
					// number, but the 7 s reset is still scheduled. A second use while transformed
					// overwrites the stored number, so every pending reset restores the later
					// value.
					m_i_char_no_change = m_i_char_no;

					if(m_i_char_no_change == 9) {
						m_i_char_no = m_i_char_no_change + 1;
						draw_char_change(m_i_char_no);
					} else if(m_i_char_no_change == 10) {
						m_i_char_no = m_i_char_no_change + 1;
						draw_char_change(m_i_char_no);
					}
					Invoke("reset_char_change", 7.0f);
					break;

				case 6:

					transform.GetComponent<UISpriteAnimation>().ResetToBeginning();

					V_GAME.instance.on_bg_shake(1);
					G_SOUND.instance.play_skill_sound(1);
					G_SOUND.instance.on_vivrator();

					// During the speed buff, resetPunch comes after 1/3 s instead of 0.5 s and the
					// animation runs 3 frames per second faster. reset_speed_buff undoes both
					// after 7 s.
					m_f_char_speed = 0.3333333333f;
					transform.GetComponent<UISpriteAnimation>().framesPerSecond += 3;
					Invoke("reset_speed_buff", 7.0f);

					m_obj_specials[1].SetActive(true);

					break;
			}
		}
	}


	//캐릭터 공격 끝났을 시 or 캐릭터 공격 캔슬 시 처리
	public void resetPunch()
	{
		init_fire_spr_case();
		draw_char_ani(0);
		
		m_obj_effect.SetActive(false);
		ThidPersonExampleController.instance.b_attack = false;
		
	}

	/// <summary>
	/// Runs from an Invoke in on_punch. It reads the kind stored there to pick the damage
	/// multiplier and a per-character value for the fourth argument of M_CHARACTER_FIRE.on_fire,
	/// defaulting to 10. For example, character 8 with slot 1 passes 60 with power times 2.0.
	/// </summary>
	public void on_fire()
	{

		// These are only numbers reused across the per-character tables below. None of them is
		// recalculated.
		float a_stop_time = 10.0f;
		float a_run_time = 7.0f;
		float a_critical_time = 30.0f;
		float a_up_1_time = 45.0f;
		float a_up_2_time = 60.0f;
		float a_up_3_time = 70.0f;
		
		if(m_i_special_kind == 0) {

			if(m_i_char_no == 1) {
				a_stop_time = a_up_2_time;
			} else if(m_i_char_no == 2) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 6) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 8) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 12) {
				a_stop_time = a_critical_time;
			} else if(m_i_char_no == 14) {
				a_stop_time = a_up_1_time;
			}
			
			m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff), m_f_attack_distance, a_stop_time, 1);

		} else if(m_i_special_kind == 1) {

			if(m_i_char_no == 2) {
				a_stop_time = a_up_3_time;
			} else if(m_i_char_no == 4) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 5) {
				a_stop_time = a_critical_time;
			}

			// The two chains cover different numbers, so neither overrides the other. The same
			// holds for kinds 2 and 4.
			if(m_i_char_no == 7) {
				a_stop_time = a_up_3_time;
			} else if(m_i_char_no == 1) {
				a_stop_time = a_critical_time;
			} else if(m_i_char_no == 8) {
				a_stop_time = a_up_2_time;
			} else if(m_i_char_no == 11) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 12) {
				a_stop_time = a_up_2_time;
			} else if(m_i_char_no == 14) {
				a_stop_time = a_critical_time;
			}
			
			m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_1), m_f_attack_distance, a_stop_time, 1);

		} else if(m_i_special_kind == 2) {

			if(m_i_char_no == 7) {
				a_stop_time = a_up_3_time;
			}

			if(m_i_char_no == 4) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 8) {
				a_stop_time = a_up_1_time;
			}
			
			m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_2), m_f_attack_distance, a_stop_time, 1);

		} else if(m_i_special_kind == 3) {

			if(m_i_char_no == 7) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 11) {
				a_stop_time = a_up_2_time;
			}
			
			m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_3), m_f_attack_distance, a_stop_time, 1);
			
		} else if(m_i_special_kind == 4) {

			if(m_i_char_no == 7) {
				a_stop_time = a_up_3_time;
			} else if(m_i_char_no == 4) {
				a_stop_time = a_up_1_time;
			} else if(m_i_char_no == 11) {
				a_stop_time = a_up_2_time;
			}
			
			m_obj_fire.on_fire(this.gameObject.transform, (int)(m_i_char_power*m_f_powerBuff*m_f_skill_power_up_4), m_f_attack_distance, a_stop_time, 1);
			
		}
		
		// b_attack stays set from on_punch until this fires. A basic delayed punch at timeScale 1
		// therefore blocks input for 0.1 + 0.5 s.
		Invoke("resetPunch", m_f_char_speed);
	}

	//9 or 10번 캐릭터 변신 처리
	public void draw_char_change(int a_char_no)
	{
		// A transform recomputes power and defence from the new number's data. Health is not reset
		// here, and the equipment's health, already in it since init_character, is not added again.
		for(int i=0; i<G_CLIENT_DATA.instance.g_json_char_get_list.Count; i++) {
		
			if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_no").i) == m_i_char_no) {

				m_i_char_level = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_level").i);
				m_i_char_power = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_power").i);
				m_i_char_def = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_def").i);
			}
		}

		for(int i=0; i<G_CLIENT_DATA.instance.g_json_char_set_list.Count; i++) {
		
			if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_no").i) == m_i_char_no) {

				m_i_char_power += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_power").i);
				m_i_char_def += m_i_char_level * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_def").i);

				string[] s = G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("char_skill_distance").str.Split('&');
				
				m_arr_skill_kind = new System.Collections.ArrayList();
				m_arr_skill_distance = new System.Collections.ArrayList();
				for(int j=0; j<s.Length; j++) {
				
					string[] _s = s[j].Split(',');
					m_arr_skill_kind.Add(_s[0]);
					m_arr_skill_distance.Add(_s[1]);
				}
			}
		}


		for(int i=0; i<G_CLIENT_DATA.instance.g_json_equip_get_list.Count; i++) {
			for(int j=0; j<G_CLIENT_DATA.instance.g_json_equip_set_list.Count; j++) {

				if(System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_char_id").i) == m_i_char_no && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_join").i) == 1 && System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_no").i) == System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_no").i)) {

					m_i_char_power += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_power").i) + (System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_power").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_level").i));
					m_i_char_def += System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_def").i) + (System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_def").i) * System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_level").i));
				}
			}
		}
		
		// Stats come from m_i_char_no and the sprites from a_char_no. Both callers set m_i_char_no
		// first and pass the same value.
		transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(a_char_no+1), typeof(UIAtlas)) as UIAtlas;
		transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (a_char_no+1))+"_run_01";
		transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (a_char_no+1))+"_run_";
		e_state = E_CHARSTATE.READY;
		draw_score_reset();

		draw_char_start_effect_init();
		init_fire_spr_case();
		// Refreshes the skill slots, so the icons and the unlocked count follow the new number's
		// level. The skill lists above are replaced as well, so the next punch uses the new
		// character's kinds.
		draw_speicial_punch_slot();
	}

	/// <summary>
	/// Scheduled 7 s after a case 4 transform. It restores the stored number and rebuilds stats and
	/// sprites through draw_char_change.
	/// </summary>
	public void reset_char_change()
	{
		m_i_char_no = m_i_char_no_change;
		draw_char_change(m_i_char_no);		
	}

	/// <summary>
	/// Scheduled 5 s after a case 3 summon. It deactivates every friend slot, including any that
	/// were not filled.
	/// </summary>
	public void reset_friend()
	{
		V_GAME.instance.m_b_friend_enable = false;
		
		for(int i=0; i<V_GAME.instance.m_char_friend.Length; i++) {
			V_GAME.instance.m_char_friend[i].SetActive(false);
		}
	}

	/// <summary>
	/// Integer division rounds down, so an odd power such as 167 becomes 83.
	/// </summary>
	public void reset_power_buff()
	{
		m_obj_specials[0].SetActive(false);
		m_i_char_power = m_i_char_power / 2;
	}

	public void reset_speed_buff()
	{
		m_obj_specials[1].SetActive(false);
		transform.GetComponent<UISpriteAnimation>().framesPerSecond -= 3;
		m_f_char_speed = 0.5f;
	}

	/// <summary>
	/// 0 sets the looping run animation and 1 the attack played once. Any other value changes
	/// nothing. The atlas is loaded again on every call.
	/// </summary>
	public void draw_char_ani(int a_state)
	{
		if(a_state == 0) {
			transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_run_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_run_";
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().Play();
			transform.GetComponent<UISpriteAnimation>().loop = true;
		} else if(a_state == 1) {
			transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_attack_01";
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_attack_";
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().Play();

		}
	}

	/// <summary>
	/// First the character faces the enemy. The y rotation is set to 0 when the enemy is to the
	/// right and to 180 when it is to the left. m_b_posX_change records the current facing, so each
	/// flip, including rotateY on the HP bar, happens only once per change of side.
	/// </summary>
	public void play_char_auto_move()
	{
		if(V_GAME.instance.m_b_ending) {
			return;
		}

		if(V_GAME.instance.m_obj_character.transform.position.x < V_GAME.instance.m_obj_auto_enemy.transform.position.x) {
			if(!V_GAME.instance.m_b_posX_change) {
				V_GAME.instance.m_obj_character.transform.rotation = Quaternion.Euler(V_GAME.instance.m_obj_character.transform.rotation.x, 0, 0);
				transform.Find("hp").transform.GetComponent<M_ROTATIONY>().rotateY();
				V_GAME.instance.m_b_posX_change = true;
			}
		} else {
			if(V_GAME.instance.m_b_posX_change) {
				V_GAME.instance.m_obj_character.transform.rotation = Quaternion.Euler(V_GAME.instance.m_obj_character.transform.rotation.x, 180, 0);
				transform.Find("hp").transform.GetComponent<M_ROTATIONY>().rotateY();
				V_GAME.instance.m_b_posX_change = false;
			}
		}

		// Closes the vertical gap at 0.1 units per second, or 0.05 while being hit. Upward
		// movement stops within 0.01, while downward movement continues for any positive gap.
		if(V_GAME.instance.m_obj_character.transform.position.y < V_GAME.instance.m_obj_auto_enemy.transform.position.y) {
			if(Mathf.Abs(V_GAME.instance.m_obj_character.transform.position.y - V_GAME.instance.m_obj_auto_enemy.transform.position.y) > 0.01f) {
				if(!ThidPersonExampleController.instance.b_suffer) {
					V_GAME.instance.m_obj_character.transform.Translate(Vector3.up* Time.deltaTime *0.1f);
				} else {
					V_GAME.instance.m_obj_character.transform.Translate(Vector3.up* Time.deltaTime *0.05f);
				}
			}
		} else if(V_GAME.instance.m_obj_character.transform.position.y > V_GAME.instance.m_obj_auto_enemy.transform.position.y) {
			if(Mathf.Abs(V_GAME.instance.m_obj_character.transform.position.y - V_GAME.instance.m_obj_auto_enemy.transform.position.y) > 0.00f) {
				if(!ThidPersonExampleController.instance.b_suffer) {
					V_GAME.instance.m_obj_character.transform.Translate(Vector3.down* Time.deltaTime *0.1f);
				} else {
					V_GAME.instance.m_obj_character.transform.Translate(Vector3.down* Time.deltaTime *0.05f);
				}
			}
		}

		if(!ThidPersonExampleController.instance.b_attack) {
			
			// The range is 0.4 when the first skill kind is "0" and 0.7 otherwise. At a distance
			// of 0.9 with range 0.7 the character keeps walking.
			float atk_distance = 0;

			if(System.Convert.ToInt32(m_arr_skill_kind[0]) == 0) {
				atk_distance = 0.4f;
			} else {
				atk_distance = 0.7f;
			}
			
			// Out of range and not being hit, the character walks toward the enemy at 0.5 units
			// per second and scrolls the background. While being hit it creeps at 0.1 regardless
			// of distance. In range it punches unless the enemy's M_ENEMY is dead.
			if(atk_distance < Vector3.Distance(V_GAME.instance.m_obj_character.transform.position, V_GAME.instance.m_obj_auto_enemy.transform.position) && !ThidPersonExampleController.instance.b_suffer) {

				V_GAME.instance.m_obj_character.transform.position = Vector3.MoveTowards(V_GAME.instance.m_obj_character.transform.position,
			                                                                                    new Vector3(V_GAME.instance.m_obj_auto_enemy.transform.position.x, 
			            		  																V_GAME.instance.m_obj_auto_enemy.transform.position.y,
			            		  																V_GAME.instance.m_obj_auto_enemy.transform.position.z), 
				                       														Time.deltaTime * 0.5f);
				play_bg_move();

			} else if(ThidPersonExampleController.instance.b_suffer) {
				V_GAME.instance.m_obj_character.transform.position = Vector3.MoveTowards(V_GAME.instance.m_obj_character.transform.position,
			                                                                                    new Vector3(V_GAME.instance.m_obj_auto_enemy.transform.position.x, 
			            		  																V_GAME.instance.m_obj_auto_enemy.transform.position.y,
			            		  																V_GAME.instance.m_obj_auto_enemy.transform.position.z), 
				                       														Time.deltaTime * 0.1f);

			} else if(V_GAME.instance.m_obj_auto_enemy.transform.GetComponent<M_ENEMY>().e_state != M_ENEMY.E_ENEMYSTATE.DEATH) {
				on_punch(0);
			}
		}
	}

	//필드맵 이동 처리
	public void play_bg_move()
	{
		// Inside the range -1280 to 0 the background scrolls 0.9 units per second, against the
		// direction the character faces. A step may overshoot the range, and the next call snaps
		// it back to the nearest bound, with y and z set to 0.
		if(ThidPersonExampleController.instance.bg.transform.localPosition.x >= -1280 && ThidPersonExampleController.instance.bg.transform.localPosition.x <= 0) {
			int direction;
			// This compares the quaternion's y component, not an angle. It is 0 at 0 degrees of
			// yaw and nonzero at the 180 set by play_char_auto_move.
			if(V_GAME.instance.m_obj_character.transform.localRotation.y == 0) {
				direction = -1;
			} else {
				direction = 1;
			}

			ThidPersonExampleController.instance.bg.transform.Translate(direction * Time.deltaTime * 0.9f, 0, 0);
		} else if(ThidPersonExampleController.instance.bg.transform.localPosition.x < -1280) {
			ThidPersonExampleController.instance.bg.transform.localPosition = new Vector3(-1280, 0, 0);
		} else if(ThidPersonExampleController.instance.bg.transform.localPosition.x > 0) {
			ThidPersonExampleController.instance.bg.transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	//게임시작 시 샘플 선택 보유 기본캐릭터로 게임시작
	public void on_char_first_change()
	{
		// Records the chosen number from G_POPUP but plays the run animation of the current
		// m_i_char_no.
		m_i_now_character = G_POPUP.instance.m_i_first_char_no;
		draw_char_ani(0);
	}

	//캐릭터 연출
	public void draw_char_start_effect_init()
	{
		m_obj_char_start_effect.SetActive(true);
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation>().Play();

		Invoke("draw_char_start_effect_reset", 0.8f);
	}
	
	public void draw_char_start_effect_reset()
	{
		m_obj_char_start_effect.SetActive(false);
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
	}

	//캐릭터 상태에 따른 ani연출
	public void play_char_ani()
	{
		switch(e_state) {

			case E_CHARSTATE.READY:

				transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_run";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				transform.GetComponent<UISpriteAnimation>().loop = true;

				m_obj_effect.SetActive(false);
				break;
				
			case E_CHARSTATE.ATTACK:
				
				transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_attack_";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				transform.GetComponent<UISpriteAnimation>().loop = false;

				m_obj_effect.SetActive(false);
				
				// The frame check runs in the same call, right after the animation is rewound and
				// started.
				if(transform.GetComponent<UISpriteAnimation>().frames <= transform.GetComponent<UISpriteAnimation>().frameIndex) {
					e_state = E_CHARSTATE.READY;
				}
				break;

			case E_CHARSTATE.SPECIAL:
				
				transform.GetComponent<UISpriteAnimation>().loop = false;
			
				transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_skill0"+m_i_special_kind+"_";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();

				m_obj_effect.SetActive(false);
				
				if(transform.GetComponent<UISpriteAnimation>().frames <= transform.GetComponent<UISpriteAnimation>().frameIndex) {
					e_state = E_CHARSTATE.READY;
				}
				break;

			case E_CHARSTATE.SUFFER:

				transform.GetComponent<UISpriteAnimation>().loop = false;

				transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_damage_";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				
				m_obj_effect.SetActive(false);
				break;

				
			case E_CHARSTATE.DEATH:
				transform.GetComponent<UISpriteAnimation>().loop = false;

				transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", (m_i_char_no+1))+"_death";
				transform.GetComponent<UISpriteAnimation>().ResetToBeginning();
				transform.GetComponent<UISpriteAnimation>().Play();
				
				m_obj_effect.SetActive(false);
				break;

		}
	}

	/// <summary>
	/// Hides the fixed score object and clears its label. The floating "SCORE" instances made by
	/// draw_score_label are separate objects.
	/// </summary>
	public void draw_score_reset()
	{
		m_obj_score.SetActive(false);
		m_label_score.text = string.Empty;
	}

	/// <summary>
	/// Maps the character number (counted from one) and the slot to a sound index. For example,
	/// character 5 with slot 3 plays sound 10. Any pair without an entry plays nothing.
	/// </summary>
	public void play_skill_sound(int a_skillslot_case)
	{
		if(m_i_char_no+1 == 1) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(3);
			} else if(a_skillslot_case == 2) {
				G_SOUND.instance.play_skill_sound(3);
			} else if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(4);
			}
		}

		if(m_i_char_no+1 == 2) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(5);
			}
		}

		if(m_i_char_no+1 == 3) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(6);
			}	
		}

		if(m_i_char_no+1 == 4) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(7);
			}
		}

		if(m_i_char_no+1 == 5) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(8);
			} else if(a_skillslot_case == 2) {
				G_SOUND.instance.play_skill_sound(9);
			} else if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(10);
			} else if(a_skillslot_case == 4) {
				G_SOUND.instance.play_skill_sound(11);
			}
		}

		if(m_i_char_no+1 == 6) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(12);
			} else if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(13);
			}
		}

		if(m_i_char_no+1 == 7) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(14);
			}	
		}

		if(m_i_char_no+1 == 8) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(15);
			} else if(a_skillslot_case == 2) {
				G_SOUND.instance.play_skill_sound(16);
			} else if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(17);
			} else if(a_skillslot_case == 4) {
				G_SOUND.instance.play_skill_sound(18);
			}	
		}

		if(m_i_char_no+1 == 9) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(19);
			} else if(a_skillslot_case == 2) {
				G_SOUND.instance.play_skill_sound(20);
			} else if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(21);
			} else if(a_skillslot_case == 4) {
				G_SOUND.instance.play_skill_sound(22);
			}	
		}

		if(m_i_char_no+1 == 10) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(23);
			}
		}

		if(m_i_char_no+1 == 11) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(24);
			}
		}

		// These are separate ifs rather than else-ifs, but the slot can equal only one value, so
		// at most one sound plays.
		if(m_i_char_no+1 == 12) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(25);
			} if(a_skillslot_case == 2) {
				G_SOUND.instance.play_skill_sound(26);
			} if(a_skillslot_case == 3) {
				G_SOUND.instance.play_skill_sound(27);
			} if(a_skillslot_case == 4) {
				G_SOUND.instance.play_skill_sound(28);
			}
		}

		if(m_i_char_no+1 == 13) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(29);
			}
		}

		if(m_i_char_no+1 == 14) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(30);
			}
		}

		if(m_i_char_no+1 == 15) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(31);
			}
		}

		if(m_i_char_no+1 == 16) {
			if(a_skillslot_case == 1) {
				G_SOUND.instance.play_skill_sound(32);
			}
		}
	}

	//skillpop up OMEGA 보유 시 게임 진행되는 자동으로 hp회복
	public void on_char_hp_recover()
	{
		InvokeRepeating("play_hp_recover", 1.0f, 1.0f);
	}

	public void play_hp_recover()
	{
		// Heals 2% of starting health per tick while health is at or below 70%. With 1000 starting
		// health, 690 rises to 710. The next tick finds 710 above 700 and cancels the repeat, as
		// does death.
		if((m_f_char_hp_first * 0.7f) >= m_f_char_hp && e_state != E_CHARSTATE.DEATH) {
			
			m_f_char_hp += (m_f_char_hp_first * 0.02f);
			m_slider_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
			m_slider_top_hp.sliderValue = m_f_char_hp / m_f_char_hp_first;
		} else {
			on_char_hp_recover_cancel();
		}
	}

	public void on_char_hp_recover_cancel()
	{
		CancelInvoke("play_hp_recover");
	}
}
