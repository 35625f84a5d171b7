using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Adventure stage controller. m_obj_character is the player object moved by
/// ThidPersonExampleController; its children are the slot characters in slot order, and the same
/// objects fill m_obj_chars, so index i in m_obj_chars, m_i_charList and m_char_icon is slot i.
/// Only the playing slot (G_CLIENT_DATA.g_i_gamePlay_char) is active.
/// </summary>
public class V_GAME : MonoBehaviour {
	public static V_GAME instance;

	public GameObject m_obj_character;
	public GameObject[] m_obj_chars;
	public int[] m_i_charList;
	public GameObject[] m_char_icon;
	public GameObject[] m_char_friend;

	public GameObject[] m_obj_enemy;
	public GameObject m_obj_auto_enemy;
	public GameObject m_obj_auto_enemy_friend1;
	public GameObject m_obj_auto_enemy_friend2;

	public GameObject[] m_obj_skillSlot;
	public UIButton[] m_btn_skillSlot;

	public UILabel m_stage_title;

	public bool m_b_ending;
	public bool m_b_starting;
	public bool m_b_char_firstMove;
	public bool m_b_friend_enable;
	public bool m_b_posX_change;

	// Where the scene placed the player and the enemies; every stage starts from these.
	private Vector3 m_v_char_startPos;
	private Vector3[] m_v_enemy_startPos;

	// How many entries of m_obj_enemy the current stage uses.
	private int m_i_enemy_count;

	void Awake()
	{
		// The first instance to wake up stays the singleton. A later copy does not replace it.
		if(!instance)
			instance = this;

		m_v_char_startPos = m_obj_character.transform.localPosition;
		m_v_enemy_startPos = new Vector3[m_obj_enemy.Length];
		for(int i = 0; i < m_obj_enemy.Length; i++)
		{
			m_v_enemy_startPos[i] = m_obj_enemy[i].transform.localPosition;
		}
	}

	void Update()
	{
		if(m_b_ending || m_b_starting)
			return;

		// The auto player walks to m_obj_auto_enemy, so it is moved on as soon as its enemy dies.
		if(!check_enemy_alive(m_obj_auto_enemy))
		{
			on_auto_enemy_get();
		}
	}

	/// <summary>
	/// Called by G_CLIENT.send_cs_game_init once the stage screen is shown and g_json_stage_info
	/// holds the stage row.
	/// </summary>
	public void init_game()
	{
		// Ends a countdown or shake left from the stage before.
		StopAllCoroutines();

		m_b_ending = false;
		m_b_starting = true;
		m_b_char_firstMove = false;
		m_b_friend_enable = false;

		for(int i = 0; i < m_char_friend.Length; i++)
		{
			m_char_friend[i].SetActive(false);
		}

		ThidPersonExampleController.instance.b_attack = false;
		ThidPersonExampleController.instance.b_suffer = false;
		ThidPersonExampleController.instance.bg.transform.localPosition = new Vector3(0f, 0f, 0f);

		// The player starts at the scene's position, facing right (rotation y 0).
		m_obj_character.transform.localPosition = m_v_char_startPos;
		m_obj_character.transform.localRotation = Quaternion.Euler(0, 0, 0);
		m_b_posX_change = true;

		init_char();
		init_enemy();
		G_TIMER.instance.on_buff_check();

		StartCoroutine("play_stage_title");
	}

	/// <summary>
	/// char_join values 1, 2 and 3 map to slots 0, 1 and 2. A slot nobody joins keeps -1 and its
	/// character stays hidden.
	/// </summary>
	void init_char()
	{
		m_i_charList = new int[m_obj_chars.Length];
		for(int i = 0; i < m_i_charList.Length; i++)
		{
			m_i_charList[i] = -1;
		}

		for(int k = 0; k < G_CLIENT_DATA.instance.g_json_char_get_list.Count; k++)
		{
			int join = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_join").i);

			if(join >= 1 && join <= m_i_charList.Length)
			{
				m_i_charList[join - 1] = Convert.ToInt32(G_CLIENT_DATA.instance.g_json_char_get_list[k].GetField("char_no").i);
			}
		}

		// The first filled slot plays first.
		int first = -1;

		for(int j = 0; j < m_obj_chars.Length; j++)
		{
			m_obj_chars[j].SetActive(false);

			if(m_i_charList[j] < 0)
				continue;

			if(first < 0)
				first = j;

			M_CHARACTER character = m_obj_chars[j].transform.GetComponent<M_CHARACTER>();
			character.m_i_char_no = m_i_charList[j];
			character.m_i_char_index = j;
			character.m_b_special_attack = false;
			m_obj_chars[j].transform.localRotation = Quaternion.Euler(0, 0, 0);
			character.init_character();
		}

		if(first < 0)
			first = 0;

		G_CLIENT_DATA.instance.g_i_gamePlay_char = first;
		m_obj_chars[first].SetActive(true);
		m_obj_chars[first].transform.GetComponent<M_CHARACTER>().draw_speicial_punch_slot();
		m_obj_chars[first].transform.GetComponent<M_CHARACTER>().play_char_ani();
	}

	/// <summary>
	/// stage_enemyPos1 to 3 each hold enemy numbers (enemy_no of game_set_enemy) joined by ',' or
	/// '&', empty for none. The enemies fill m_obj_enemy in that order at the places the scene gave
	/// them; the ones left over stay hidden. They wake when the countdown ends.
	/// </summary>
	void init_enemy()
	{
		JSONObject stage = G_CLIENT_DATA.instance.g_json_stage_info[0];

		List<int> enemies = new List<int>();
		for(int p = 1; p <= 3; p++)
		{
			JSONObject pos = stage.GetField("stage_enemyPos" + p);
			if(pos == null || string.IsNullOrEmpty(pos.str))
				continue;

			string[] s = pos.str.Split(',', '&');
			for(int k = 0; k < s.Length; k++)
			{
				int enemy_no;
				if(int.TryParse(s[k].Trim(), out enemy_no) && enemy_no >= 0)
					enemies.Add(enemy_no);
			}
		}

		m_i_enemy_count = Mathf.Min(enemies.Count, m_obj_enemy.Length);

		for(int i = 0; i < m_obj_enemy.Length; i++)
		{
			m_obj_enemy[i].SetActive(false);

			if(i >= m_i_enemy_count)
				continue;

			m_obj_enemy[i].transform.localPosition = m_v_enemy_startPos[i];
			m_obj_enemy[i].transform.Find("hp").gameObject.SetActive(true);

			// M_ENEMY reads its number back from the prefix, e.g. "enemy_07_run" gives 7.
			string prefix = "enemy_" + string.Format("{0:00}", enemies[i]) + "_run";
			m_obj_enemy[i].transform.GetComponent<UISpriteAnimation>().namePrefix = prefix;
			m_obj_enemy[i].transform.GetComponent<UISprite>().spriteName = prefix + "_01";
			m_obj_enemy[i].transform.GetComponent<UISprite>().MakePixelPerfect();

			draw_join_enemy(m_obj_enemy[i].transform.GetComponent<M_ENEMY>(), enemies[i]);
		}

		on_auto_enemy_get();
		m_obj_auto_enemy_friend1 = m_obj_auto_enemy;
		m_obj_auto_enemy_friend2 = m_obj_auto_enemy;
	}

	/// <summary>
	/// Stats grow with the enemy's level as a character's do: power = enemy_power + level *
	/// enemy_up_power, and the same for def and hp. enemy_skill_distance is the attack kind: 0 melee,
	/// anything else ranged.
	/// </summary>
	void draw_join_enemy(M_ENEMY a_enemy, int a_enemy_no)
	{
		for(int a = 0; a < G_CLIENT_DATA.instance.g_json_enemy_info.Count; a++)
		{
			JSONObject info = G_CLIENT_DATA.instance.g_json_enemy_info[a];

			if((int)info.GetField("enemy_no").i == a_enemy_no)
			{
				int level = (int)info.GetField("enemy_level").i;

				a_enemy.init_enemy(level,
					(int)info.GetField("enemy_power").i + level * (int)info.GetField("enemy_up_power").i,
					(int)info.GetField("enemy_def").i + level * (int)info.GetField("enemy_up_def").i,
					(int)info.GetField("enemy_hp").i + level * (int)info.GetField("enemy_up_hp").i,
					(int)info.GetField("enemy_speed").i,
					(int)info.GetField("enemy_skill_distance").i);
				return;
			}
		}
	}

	/// <summary>
	/// Holds the player for 3 seconds of real time, then lets the enemies and the auto player go.
	/// </summary>
	IEnumerator play_stage_title()
	{
		m_stage_title.text = "3";
		yield return new WaitForSecondsRealtime(1.0f);
		m_stage_title.text = "2";
		yield return new WaitForSecondsRealtime(1.0f);
		m_stage_title.text = "1";
		yield return new WaitForSecondsRealtime(1.0f);

		// The bracketed hex codes are NGUI colour markup. [-] ends the colour.
		m_stage_title.text = "[FF0000FF]FIGHT![-]";

		for(int i = 0; i < m_i_enemy_count; i++)
		{
			m_obj_enemy[i].SetActive(true);
		}
		m_b_starting = false;
		m_b_char_firstMove = true;

		// A stage that names no enemy is cleared at once.
		if(m_i_enemy_count == 0)
			check_enemy_all_death();

		yield return new WaitForSecondsRealtime(0.7f);

		if(!m_b_ending)
			m_stage_title.text = string.Empty;
	}

	bool check_enemy_alive(GameObject a_enemy)
	{
		return a_enemy != null && a_enemy.activeSelf
			&& a_enemy.transform.GetComponent<M_ENEMY>().e_state != M_ENEMY.E_ENEMYSTATE.DEATH;
	}

	/// <summary>
	/// The living enemy nearest to a_pos. If none is alive, a_last is kept, and if that is empty too
	/// the first enemy, so the callers always have an object to look at.
	/// </summary>
	GameObject get_near_enemy(Vector3 a_pos, GameObject a_last, GameObject a_not)
	{
		GameObject returnObj = null;
		float distance = 0f;

		for(int i = 0; i < m_i_enemy_count; i++)
		{
			if(!check_enemy_alive(m_obj_enemy[i]) || m_obj_enemy[i] == a_not)
				continue;

			float d = Vector3.Distance(a_pos, m_obj_enemy[i].transform.position);
			if(returnObj == null || d < distance)
			{
				returnObj = m_obj_enemy[i];
				distance = d;
			}
		}

		if(returnObj == null)
			returnObj = (a_last != null) ? a_last : m_obj_enemy[0];

		return returnObj;
	}

	public void on_auto_enemy_get()
	{
		m_obj_auto_enemy = get_near_enemy(m_obj_character.transform.position, m_obj_auto_enemy, null);
	}

	/// <summary>
	/// The first ally takes the enemy nearest to it; the second takes another one when there is one.
	/// </summary>
	public void on_auto_enemy_get_friend1()
	{
		m_obj_auto_enemy_friend1 = get_near_enemy(get_friend_pos(0), m_obj_auto_enemy_friend1, null);
	}

	public void on_auto_enemy_get_friend2()
	{
		GameObject other = get_near_enemy(get_friend_pos(1), null, m_obj_auto_enemy_friend1);

		if(!check_enemy_alive(other))
			other = get_near_enemy(get_friend_pos(1), m_obj_auto_enemy_friend2, null);

		m_obj_auto_enemy_friend2 = other;
	}

	// An ally not yet on the field is about to appear where the player stands.
	Vector3 get_friend_pos(int a_friend)
	{
		if(a_friend < m_char_friend.Length && m_char_friend[a_friend].activeSelf)
			return m_char_friend[a_friend].transform.position;

		return m_obj_character.transform.position;
	}

	/// <summary>
	/// Called by each enemy as it dies. The stage ends once, when none of the stage's enemies is
	/// left; G_CLIENT.send_cs_game_end then gives the reward and shows it.
	/// </summary>
	public void check_enemy_all_death()
	{
		if(m_b_ending)
			return;

		for(int i = 0; i < m_i_enemy_count; i++)
		{
			if(m_obj_enemy[i].transform.GetComponent<M_ENEMY>().e_state != M_ENEMY.E_ENEMYSTATE.DEATH)
			{
				on_auto_enemy_get();
				return;
			}
		}

		m_b_ending = true;
		m_b_char_firstMove = false;

		G_SOUND.instance.play_effect_sound(5);
		G_CLIENT.instance.send_cs_game_end();
	}

	/// <summary>
	/// Called by M_CHARACTER when the playing character's death has played. Its icon shows the
	/// death and the next living slot takes over; with none left the stage is lost.
	/// </summary>
	public void on_char_change_after_death(int a_char_index)
	{
		if(a_char_index < m_char_icon.Length)
			m_char_icon[a_char_index].transform.GetComponent<M_FILLAMOUNT>().draw_death();

		if(m_b_ending)
			return;

		int next = -1;
		for(int k = 1; k < m_obj_chars.Length; k++)
		{
			int slot = (a_char_index + k) % m_obj_chars.Length;

			if(m_i_charList[slot] >= 0
				&& m_obj_chars[slot].transform.GetComponent<M_CHARACTER>().e_state != M_CHARACTER.E_CHARSTATE.DEATH)
			{
				next = slot;
				break;
			}
		}

		if(next < 0)
		{
			m_b_ending = true;
			m_b_char_firstMove = false;

			G_SOUND.instance.play_effect_sound(0);
			m_stage_title.text = "[FF0000FF]GAME OVER[-]";
			return;
		}

		ThidPersonExampleController.instance.b_attack = false;
		ThidPersonExampleController.instance.b_suffer = false;

		m_obj_chars[a_char_index].SetActive(false);
		G_CLIENT_DATA.instance.g_i_gamePlay_char = next;
		m_obj_chars[next].SetActive(true);

		M_CHARACTER character = m_obj_chars[next].transform.GetComponent<M_CHARACTER>();
		character.draw_speicial_punch_slot();
		character.play_char_ani();
		character.draw_char_start_effect_init();
	}

	public void on_bg_shake(int a_count)
	{
		StartCoroutine("play_bg_shake", a_count);
	}

	/// <summary>
	/// Moves the field up and down a few pixels and back to its line. The scrolling only moves the
	/// field along x and keeps y at 0, so the shake sets y alone.
	/// </summary>
	IEnumerator play_bg_shake(int a_count)
	{
		Transform bg = ThidPersonExampleController.instance.bg.transform;
		float f_size = 6f * a_count;

		for(int i = 0; i < 3; i++)
		{
			bg.localPosition = new Vector3(bg.localPosition.x, f_size, bg.localPosition.z);
			yield return new WaitForSecondsRealtime(0.03f);
			bg.localPosition = new Vector3(bg.localPosition.x, -f_size, bg.localPosition.z);
			yield return new WaitForSecondsRealtime(0.03f);
		}

		bg.localPosition = new Vector3(bg.localPosition.x, 0f, bg.localPosition.z);
	}
}
