/*
 * Builds an allied fighter's stats from the client data lists, chases an assigned enemy every
 * frame and attacks it when it is close, all drawn through NGUI sprites. init_character has to run
 * before any other use, because it adds base stats, per-level growth and equipped-item bonuses,
 * loads the sprite atlas and fills the skill lists that on_punch reads. Update re-sorts draw depth
 * by height and calls play_char_auto_move, which expects m_obj_enemy_get_case to hold an object
 * with an M_ENEMY component. An attack sets b_attack, which stops movement until resetPunch runs
 * m_f_char_speed seconds later; buffs change power or animation speed and undo themselves through
 * Invoke.
 */
using System;
using System.Collections;
using UnityEngine;

public class M_CHARACTER_FRIEND : MonoBehaviour
{
	/// <summary>
	/// Seconds since the last depth refresh. It is compared with t2_2, and because t2_2 stays at 0,
	/// any frame with positive deltaTime triggers the refresh, so depth is recomputed every frame.
	/// </summary>
	float t2_1 = 0;
	float t2_2 = 0;
	public GameObject m_obj_char_start_effect;
	public GameObject m_obj_char_suffer_effect;
	public M_CHARACTER_FIRE_FRIEND m_obj_fire;
	/// <summary>
	/// Zero-based character number; asset names use m_i_char_no+1, so 0 loads atlas "char1" and
	/// sprite "char_01_run_01".
	/// </summary>
	public int m_i_char_no = 0;
	public float m_f_char_speed;
	public int m_i_char_level;
	public int m_i_char_power;
	public int m_i_char_def;
	public float m_f_char_hp;

    /// <summary>
    /// Full HP recorded at the end of init_character, after level growth and equipment have been
    /// added.
    /// </summary>
    public float m_f_char_hp_first;
	public int m_i_char_speed;
	public int m_i_now_character;
	public int m_i_attack_case;
	/// <summary>
	/// Parallel to m_arr_skill_distance: index i in both lists describes the same skill. Values
	/// stay strings until on_punch converts them.
	/// </summary>
	public ArrayList m_arr_skill_kind;
	public ArrayList m_arr_skill_distance;

	public float m_f_fireDistance;
	public GameObject m_obj_effect;

	/// <summary>
	/// World-space reach, used both as the horizontal gap kept when approaching and as the 3D
	/// distance within which a punch fires.
	/// </summary>
	public float m_f_attack_distance = 0.12f;

	string[] s; 
	public E_CHARSTATE e_state;

	bool b_attack;

	float t2_3 = 0.3f;

	/// <summary>
	/// play_char_ani picks its animation prefix from this state.
	/// </summary>
	public enum E_CHARSTATE
	{
		READY,
		ATTACK,
		SUFFER,
		DEATH,
	}

	/// <summary>
	/// Current chase target, chosen by draw_auto_enemy_get_case; play_char_auto_move reads its
	/// M_ENEMY state every frame.
	/// </summary>
	public GameObject m_obj_enemy_get_case;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

		t2_1 += Time.deltaTime;
		// Strictly greater, so a zero-length frame does not refresh; the counter restarts only
		// after a refresh.
		if(t2_1 > t2_2)
		{
			draw_char_char_depth ();
			t2_1 = 0;
		}

		// Movement runs every frame, independent of the depth timer.
		play_char_auto_move ();
    }

	public void init_character()
	{
		// Every matching entry overwrites the four fields, so if several entries share char_no the
		// last one wins. HP is read as an integer and stored in a float.
		for(int i = 0; i < G_CLIENT_DATA.instance.g_json_char_get_list.Count; i++)
		{
			if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_no").i) == m_i_char_no)
			{
				m_i_char_level = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_level").i);
				m_i_char_power = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_power").i);
				m_i_char_def = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_def").i);
				m_f_char_hp = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[i].GetField("char_hp").i);
			}
		}

		// Must follow the base-stat loop, since it adds to those values and scales by
		// m_i_char_level. Example: level 3 with character_up_power 5 adds 15 power. A second
		// matching entry would add its growth again and rebuild the skill lists from its own
		// string.
		for(int i = 0; i < G_CLIENT_DATA.instance.g_json_char_set_list.Count; i++)
		{
			if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_no").i) == m_i_char_no)
			{
				m_i_char_power += m_i_char_level*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_power").i);
				m_i_char_def += m_i_char_level*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_def").i);
				m_f_char_hp += m_i_char_level*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("character_up_hp").i);
				// Expected form "kind,distance&kind,distance", e.g. "0,12&2,0" gives kinds
				// ["0","2"] and distances ["12","0"]. A piece with no comma throws
				// IndexOutOfRangeException at t[1].
				string[] s = G_CLIENT_DATA.instance.g_json_char_set_list[i].GetField("char_skill_distance").str.Split('&');
				m_arr_skill_kind = new ArrayList();
				m_arr_skill_distance = new ArrayList();
				for(int j = 0; j < s.Length; j++)
				{
					string[] t = s[j].Split(',');
					m_arr_skill_kind.Add(t[0]);
					m_arr_skill_distance.Add(t[1]);
				}
			}
		}

		// Every owned item is compared with every item definition. An item counts only if it
		// belongs to this character, has equip_join == 1 and has the same equip_no as the
		// definition.
		for(int i = 0; i < G_CLIENT_DATA.instance.g_json_equip_get_list.Count; i++)
		{
			for(int j = 0; j < G_CLIENT_DATA.instance.g_json_equip_set_list.Count; j++)
			{
				if(Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_char_id").i) == m_i_char_no && Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_join").i) == 1 && Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_no").i) == Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_no").i))
				{
					// The bonus is the base value plus the per-upgrade value times the upgrade
					// count, e.g. equip_power 10, equip_up_power 2, equip_up 3 gives +16 power.
					m_i_char_power += Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_power").i)
						+Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_power").i)*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i);
					m_i_char_def += Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_def").i)
						+Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_def").i)*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i);
					m_f_char_hp += Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_hp").i)
						+Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_set_list[j].GetField("equip_up_hp").i)*Convert.ToInt32(G_CLIENT_DATA.instance.g_json_equip_get_list[i].GetField("equip_up").i);
				}
			}
		}

		// Taken only after all three loops, so the recorded maximum includes growth and equipment.
		m_f_char_hp_first = m_f_char_hp;
		// 0.5 s is both the attack cooldown passed to Invoke and how long the start effect stays
		// visible.
		m_f_char_speed = 0.5f;

		// Resources.Load returns null if the atlas is missing, and the "as" cast then leaves the
		// sprite with no atlas.
		transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1).ToString(), typeof(UIAtlas)) as UIAtlas;
		transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_run_01";
		transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_run_";
		e_state = E_CHARSTATE.READY;

		draw_char_start_effect_init ();

		init_fire_spr_case ();

	}

	/// <summary>
	/// Only one-based numbers 2, 3 and 9 (m_i_char_no 1, 2, 8) swap the projectile sprite, e.g.
	/// "char_03_attack"; the others keep the sprite already on m_obj_fire.
	/// </summary>
	public void init_fire_spr_case()
	{
		if(m_i_char_no+1 == 2 || m_i_char_no+1 == 3 || m_i_char_no+1 == 9)
		{
			m_obj_fire.transform.GetComponent<UISprite> ().spriteName = "char_" + string.Format ("{0:00}", m_i_char_no + 1) + "_attack";
			m_obj_fire.transform.GetComponent<UISprite> ().MakePixelPerfect ();
		}
	}

	/// <summary>
	/// Shows how many skill slots are unlocked: level ≤0 none, 1–2 one, 3–6 two, 7–9 three, 10 and
	/// up all four. Each slot's sprite, its first child's sprite and its button's normalSprite are
	/// set to the same name. Example: m_i_char_no 4 at level 5 gives "skill_icon_5_1",
	/// "skill_icon_5_2", then "skill_icon_0" twice.
	/// </summary>
	public void draw_speicial_punch_slot()
	{
		if(m_i_char_level <= 0)
		{
			V_GAME.instance.m_obj_skillSlot [0].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_obj_skillSlot [0].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_btn_skillSlot [0].normalSprite =
				"skill_icon_0";
			V_GAME.instance.m_btn_skillSlot [1].normalSprite =
				"skill_icon_0";
			V_GAME.instance.m_btn_skillSlot [2].normalSprite =
				"skill_icon_0";
			V_GAME.instance.m_btn_skillSlot [3].normalSprite =
				"skill_icon_0";
		}

		else if(0 < m_i_char_level && m_i_char_level < 3)
		{
		// A locked slot shows "skill_icon_0"; an unlocked slot shows
		// "skill_icon_<char_no+1>_<slot+1>".
		V_GAME.instance.m_obj_skillSlot [0].transform.GetComponent<UISprite> ().spriteName =
			"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
		V_GAME.instance.m_obj_skillSlot [1].transform.GetComponent<UISprite> ().spriteName =
			"skill_icon_0";
		V_GAME.instance.m_obj_skillSlot [2].transform.GetComponent<UISprite> ().spriteName =
			"skill_icon_0";
		V_GAME.instance.m_obj_skillSlot [3].transform.GetComponent<UISprite> ().spriteName =
			"skill_icon_0";

			V_GAME.instance.m_obj_skillSlot [0].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

		V_GAME.instance.m_btn_skillSlot [0].normalSprite =
			"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
		V_GAME.instance.m_btn_skillSlot [1].normalSprite =
			"skill_icon_0";
		V_GAME.instance.m_btn_skillSlot [2].normalSprite =
			"skill_icon_0";
		V_GAME.instance.m_btn_skillSlot [3].normalSprite =
			"skill_icon_0";
		}

		else if(3 <= m_i_char_level && m_i_char_level < 7)
		{
			V_GAME.instance.m_obj_skillSlot [0].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_obj_skillSlot [0].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_btn_skillSlot [0].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_btn_skillSlot [1].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_btn_skillSlot [2].normalSprite =
				"skill_icon_0";
			V_GAME.instance.m_btn_skillSlot [3].normalSprite =
				"skill_icon_0";
		}

		else if(7 <= m_i_char_level && m_i_char_level < 10)
		{
			V_GAME.instance.m_obj_skillSlot [0].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_obj_skillSlot [0].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_0";

			V_GAME.instance.m_btn_skillSlot [0].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_btn_skillSlot [1].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_btn_skillSlot [2].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_btn_skillSlot [3].normalSprite =
				"skill_icon_0";
		}

		else if(10 <= m_i_char_level)
		{
			V_GAME.instance.m_obj_skillSlot [0].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_4";

			V_GAME.instance.m_obj_skillSlot [0].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_obj_skillSlot [1].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_obj_skillSlot [2].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_obj_skillSlot [3].transform.GetChild(0).transform.GetComponent<UISprite> ().spriteName =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_4";

			V_GAME.instance.m_btn_skillSlot [0].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_1";
			V_GAME.instance.m_btn_skillSlot [1].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_2";
			V_GAME.instance.m_btn_skillSlot [2].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_3";
			V_GAME.instance.m_btn_skillSlot [3].normalSprite =
				"skill_icon_" + (m_i_char_no + 1).ToString() + "_4";
		}
	}

	/// <summary>
	/// Both branches give -(int)y, so a higher position gets a lower depth and is drawn behind. For
	/// example y=120 gives -120 and y=-40 gives 40. The cast truncates toward zero, so 0.7 and -0.7
	/// both give 0.
	/// </summary>
	public void draw_char_char_depth()
	{
		if(this.transform.localPosition.y > 0)
		this.transform.GetComponent<UISprite>().depth = -(int)this.transform.localPosition.y;
		else
		{
			this.transform.GetComponent<UISprite>().depth = Mathf.Abs((int)this.transform.localPosition.y);
		}
	}

	public void on_punch(int a_punch_kind)
	{
		// a_punch_kind must be a valid index into the skill lists, or ArrayList throws. A
		// non-numeric string throws FormatException. Auto-movement always passes 0, so the first
		// listed skill drives automatic attacks.
		int punch_kind = Convert.ToInt32 (m_arr_skill_kind [a_punch_kind]);
		// Converts the configured distance to world units: 12 gives 12*0.08/10 = 0.096.
		m_f_fireDistance = Convert.ToInt32 (m_arr_skill_distance [a_punch_kind])*0.08f/10f;

		switch (punch_kind)
		{
		// Kinds 0 and 1 both fire the projectile and play the attack animation. They differ in the
		// sound index and in whether the shot is launched before or after the animation starts.
		case 0:
			G_SOUND.instance.play_character_sound (0);
			// While true, play_char_auto_move skips all movement and further auto-punches.
			b_attack = true;
			m_obj_fire.on_fire (this.gameObject.transform.position, m_i_char_power, m_f_fireDistance);
			// Rewinds the animation so the attack starts on its first frame; play_char_ani also
			// compares frameIndex with the frame count.
			this.transform.GetComponent<UISpriteAnimation> ().frameIndex = 0;
			e_state = E_CHARSTATE.ATTACK;
			this.play_char_ani ();
			// Ends the attack after the cooldown: 0.5 s normally, 0.1 s while the speed buff is
			// active.
			this.Invoke ("resetPunch", m_f_char_speed);
			
			break;
		case 1:
			G_SOUND.instance.play_character_sound (3);
			b_attack = true;
			this.transform.GetComponent<UISpriteAnimation> ().frameIndex = 0;
			e_state = E_CHARSTATE.ATTACK;
			this.play_char_ani ();
			m_obj_fire.on_fire (this.gameObject.transform.position, m_i_char_power, m_f_fireDistance);
			this.Invoke ("resetPunch", m_f_char_speed);
			
			break;
		case 2:
			// Doubling that reset_power_buff halves 4 s later. Repeated activations stack, e.g.
			// 15→30→60, and each reset halves once (60→30→15); integer division drops the
			// remainder.
			m_i_char_power *= 2;
			this.Invoke ("reset_power_buff", 4);
			break;
		// Kinds 3 and 4, and any unknown kind, do nothing.
		case 3:
			break;
		case 4:
			break;
		case 5:
			// Shortens the attack cooldown and speeds up the sprite animation 60 times for 7 s. A
			// second activation before the reset multiplies again, and each reset divides once.
			m_f_char_speed = 0.1f;
			this.transform.GetComponent<UISpriteAnimation> ().framesPerSecond *= 
				60;
			this.Invoke ("reset_speed_buff", 7);
			break;
		default:
			break;
		}
	}

	public void reset_power_buff()
	{
		m_i_char_power /= 2;
	}

	public void reset_speed_buff()
	{
		// Must divide by the same factor used in on_punch case 5 to restore the original frame
		// rate. It also sets the cooldown back to 0.5 even if another change is still pending.
		this.transform.GetComponent<UISpriteAnimation>().framesPerSecond /=
			60;
		m_f_char_speed = 0.5f;
	}

	public void resetPunch()
	{
		// Re-enables movement and auto-punching, switches back to the looping run animation and
		// hides the effect. e_state is left as it is.
		b_attack = false;
		draw_char_ani (0);
		m_obj_effect.SetActive (false);
	}

	/// <summary>
	/// 0 selects the looping run animation and 1 the one-shot attack; any other value changes
	/// nothing. The atlas is reloaded on every call.
	/// </summary>
	public void draw_char_ani(int a_state)
	{
		switch(a_state)
		{
		case 0:			
			transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1).ToString(), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_run_01";
			// Resizes the widget to the new sprite's native size, since run and attack frames can
			// differ.
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_run_";
			transform.GetComponent<UISpriteAnimation>().loop = true;
			transform.GetComponent<UISpriteAnimation>().Play();
			break;
		case 1:
			transform.GetComponent<UISprite>().atlas = Resources.Load("char"+(m_i_char_no+1).ToString(), typeof(UIAtlas)) as UIAtlas;
			transform.GetComponent<UISprite>().spriteName = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_attack_01";
			transform.GetComponent<UISprite>().MakePixelPerfect();
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_attack_";
			Debug.Log ("this.transform.GetComponent<UISpriteAnimation>().frames  " + this.transform.GetComponent<UISpriteAnimation>().frames);
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().Play();
			break;
		}
	}

	/// <summary>
	/// 0 selects the first friend-target object; any other value, negatives included, selects the
	/// second.
	/// </summary>
	public void draw_auto_enemy_get_case(int a_enemy_case)
	{
		switch(a_enemy_case)
		{
		case 0:
			m_obj_enemy_get_case = V_GAME.instance.m_obj_auto_enemy_friend1;
			break;			
		default:
			m_obj_enemy_get_case = V_GAME.instance.m_obj_auto_enemy_friend2;			
			break;
		}
	}

	public void play_char_auto_move()
	{
		// While the target is dead, the character neither turns nor moves.
		if(this.m_obj_enemy_get_case.transform.GetComponent<M_ENEMY>().e_state == M_ENEMY.E_ENEMYSTATE.DEATH)
			return;
		// Faces the target: a 0° yaw when it is to the right, otherwise 180°. Translate works in
		// local space, so this flip also reverses which way Vector3.right moves.
		if(this.transform.position.x < this.m_obj_enemy_get_case.transform.position.x)
		{
			this.transform.rotation = Quaternion.Euler (this.transform.rotation.x, 0, 0);
		}

		else
		{
			this.transform.rotation = Quaternion.Euler (this.transform.rotation.x, 180, 0);
		}

		if (!b_attack) {
			// Vertical approach at 0.7 units/s. The 0.01 dead zone stops it flickering up and down
			// once level with the target.
			if (this.transform.position.y < m_obj_enemy_get_case.transform.position.y) {
				if (Mathf.Abs (this.transform.position.y - m_obj_enemy_get_case.transform.position.y) > 0.01f) {					
					this.transform.Translate (Vector3.up * Time.deltaTime * 0.7f);					
				}
			} else if (this.transform.position.y > m_obj_enemy_get_case.transform.position.y) {
				if (Mathf.Abs (this.transform.position.y - m_obj_enemy_get_case.transform.position.y) > 0.01f) {
					this.transform.Translate (Vector3.down * Time.deltaTime * 0.7f);					
				}
			}


			// Advances at 0.9 units/s until it is within m_f_attack_distance of the target's x.
			if (this.transform.position.x + m_f_attack_distance < m_obj_enemy_get_case.transform.position.x)
				this.transform.Translate (Vector3.right * Time.deltaTime * 0.9f);
			else {
				if (m_obj_enemy_get_case.transform.GetComponent<M_ENEMY> ().e_state != M_ENEMY.E_ENEMYSTATE.DEATH) {
					// The punch needs the full 3D distance to be within reach, not only the
					// horizontal gap checked above.
					if (m_f_attack_distance >= Vector3.Distance (this.transform.position, m_obj_enemy_get_case.transform.position))
						on_punch (0);
					// -Vector3.left equals Vector3.right, so in this branch the character keeps
					// moving forward along its facing, whether or not it punched.
					this.transform.Translate (-Vector3.left * Time.deltaTime * 0.9f);
				}
			}

		}
	}

	public void on_char_first_change()
	{
		// Copies the character number chosen in the popup and returns the sprite to the run
		// animation.
		m_i_now_character = G_POPUP.instance.m_i_first_char_no;
		draw_char_ani (0);
	}

	public void draw_char_start_effect_init()
	{
		m_obj_char_start_effect.SetActive (true);
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation> ().Play ();
		// The effect stays visible for m_f_char_speed seconds, 0.5 right after init_character.
		this.Invoke ("draw_char_start_effect_reset", m_f_char_speed);
	}

	public void draw_char_start_effect_reset()
	{
		m_obj_char_start_effect.SetActive (false);
		// Rewinding lets the next Play start from the first frame.
		m_obj_char_start_effect.transform.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
	}

	public void play_char_ani()
	{
		
		// Each state sets looping, the sprite-name prefix and playback, and hides m_obj_effect.
		// Only ATTACK is one-shot with a trailing-underscore prefix like "char_01_attack_".
		switch(e_state)
		{
		case E_CHARSTATE.READY:
			transform.GetComponent<UISpriteAnimation>().loop = true;
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_run";
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive (false);
			break;
		case E_CHARSTATE.ATTACK:			
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_attack_";
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive (false);
			// Switches back to READY only if the animation is already at or past its last frame
			// when this method is called; play_char_ani does not check this again later.
			if (this.transform.GetComponent<UISpriteAnimation> ().frames <= this.transform.GetComponent<UISpriteAnimation> ().frameIndex)
				e_state = E_CHARSTATE.READY;			
			break;
		case E_CHARSTATE.SUFFER:			
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_damage_";
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive (false);
			break;		
		case E_CHARSTATE.DEATH:
			transform.GetComponent<UISpriteAnimation>().loop = false;
			transform.GetComponent<UISpriteAnimation>().namePrefix = "char_"+string.Format("{0:00}", m_i_char_no+1) +"_death";
			transform.GetComponent<UISpriteAnimation>().Play();
			m_obj_effect.SetActive (false);
			break;	
		default:
			break;
		}



	}
}
