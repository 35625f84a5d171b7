/*
 * Relays each player action to G_SERVER.instance through its matching recv_cs_ method, stores the
 * returned JSONObject array in fields of G_CLIENT_DATA.instance, then asks G_INIT, G_POPUP,
 * G_SCENE or V_GAME to redraw. Each recv_cs_ call is synchronous, and its result is used on the
 * very next line. Several methods end by calling send_cs_login, which reloads eight data sets and
 * redraws. Its stores therefore replace any fields the calling method wrote before it. The player
 * id comes either from G_CLIENT_DATA.getset_id or from the caller.
 */
using UnityEngine;
using System.Collections;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System;
using System.Net.Sockets;
using UnityEngine.UI;

public class G_CLIENT : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; later copies leave it unchanged. Every method here reaches
    /// itself and the other managers through such static instance fields.
    /// </summary>
    public static G_CLIENT instance;


    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }


    /// <summary>
    /// Fills eight G_CLIENT_DATA fields from fixed positions 0 to 7 of the login response, so the
    /// response must hold at least eight entries. It then redraws the player info from those
    /// fields.
    /// </summary>
    public void send_cs_login()
    {
        JSONObject[] temp_json = G_SERVER.instance.recv_cs_login(G_CLIENT_DATA.instance.getset_id);

        G_CLIENT_DATA.instance.g_json_user_get_info = temp_json[0];
        G_CLIENT_DATA.instance.g_json_char_get_list = temp_json[1];
        G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json[2];
        G_CLIENT_DATA.instance.g_json_menu_language = temp_json[3];
		G_CLIENT_DATA.instance.g_json_char_set_list = temp_json[4];
		G_CLIENT_DATA.instance.g_json_equip_set_list = temp_json[5];
		G_CLIENT_DATA.instance.g_json_stage_alllist = temp_json[6];
		G_CLIENT_DATA.instance.g_json_enemy_info = temp_json[7];

		G_INIT.instance.init_myInfo ();
    }

    /// <summary>
    /// Starts a stage. The final else branch runs only when the first entry of the response's first
    /// object has both a sausage_error and an equip_error field. That branch switches to scene 2
    /// and stores the stage data; otherwise scene 1 is shown with a notice popup. In every branch,
    /// entry 1 then replaces the user info and the info display is redrawn.
    /// </summary>
    public void send_cs_game_init(string a_stage)
    {
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_game_init(G_CLIENT_DATA.instance.getset_id, a_stage);
		JSONObject test_json = temp_json[0];

		if(test_json[0].GetField("sausage_error") == null)
		{
			G_SCENE.instance.Scene_change(1);
			G_POPUP.instance.m_label_notice_sausage.text = G_LANGUAGE.instance.m_string_no_sossage;
			G_POPUP.instance.pop_noctice_open(5, 2);
		}
		else if(test_json[0].GetField("equip_error") == null)
		{
			G_SCENE.instance.Scene_change(1);
			G_POPUP.instance.m_label_notice_equip.text = G_LANGUAGE.instance.m_string_go_equip;
			G_POPUP.instance.pop_noctice_open(6, 0);
		}
		else 
		{
			G_SCENE.instance.Scene_change (2);
			G_CLIENT_DATA.instance.g_json_stage_info = temp_json [0];
			G_CLIENT_DATA.instance.g_s_choice_stage = a_stage;
			// The stage number is read from the first entry of the stage info just stored, then
			// cast from the JSON integer to int.
			G_CLIENT_DATA.instance.g_i_now_stage_no = (int)temp_json [0][0].GetField ("stage_no").i;
			G_INIT.instance.draw_char_icon_init ();
			V_GAME.instance.init_game ();
		}
		G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [1];

		G_INIT.instance.init_myInfo ();
    }

	/// <summary>
	/// Reports a finished stage and shows its reward. The reward code in entry 0 picks which fields
	/// feed the finish popup and which list entry 1 replaces: 1 gives gold into user info, 2 and 3
	/// give an equipment number and kind into the equip list, and 4 gives a character into the
	/// character list. Any other code shows no popup. Entry 2 then replaces user info in every
	/// case, so the store made for code 1 is overwritten.
	/// </summary>
	public void send_cs_game_end()
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_game_end (G_CLIENT_DATA.instance.getset_id, G_CLIENT_DATA.instance.g_s_choice_stage);
		
		switch (System.Convert.ToInt32 (temp_json [0].GetField ("reward").i)) 
		{
			case 1:
				G_POPUP.instance.pop_stage_finish (1,
					System.Convert.ToInt32 (temp_json [0].GetField ("gold").i), 0);
				G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [1];
				break;
			case 2:
				G_POPUP.instance.pop_stage_finish (2,
					System.Convert.ToInt32 (temp_json [0].GetField ("equip_no").i),
					System.Convert.ToInt32 (temp_json [0].GetField ("equip_kind").i));
				G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [1];
				break;
			case 3:
				G_POPUP.instance.pop_stage_finish (2,
					System.Convert.ToInt32 (temp_json [0].GetField ("equip_no").i),
					System.Convert.ToInt32 (temp_json [0].GetField ("equip_kind").i));
				G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [1];
				break;
			case 4:
				G_POPUP.instance.pop_stage_finish (4,
					System.Convert.ToInt32 (temp_json [0].GetField ("char").i), 0);
				G_CLIENT_DATA.instance.g_json_char_get_list = temp_json [1];
				break;
		}
		G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [2];

		G_INIT.instance.init_myInfo ();
	}

	/// <summary>
	/// Stores the character list from the change response and redraws. It then calls send_cs_login,
	/// which fetches every data set again and redraws a second time.
	/// </summary>
	public void send_cs_char_change(string a_id, ArrayList a_char_no)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_char_change (a_id, a_char_no);
		G_CLIENT_DATA.instance.g_json_char_get_list = temp_json [0];

		G_INIT.instance.init_myInfo ();
		instance.send_cs_login ();
	}

	/// <summary>
	/// Upgrades one equipment item. The result code is read from entry 0 before send_cs_login runs,
	/// and that login call then replaces the equip list stored just above with its own. Code 0
	/// plays the fail effect and 1 the success effect. Any other value closes the second upgrade
	/// popup and shows the gold notice.
	/// </summary>
	public void send_cs_equip_update(string a_id, int a_equip_num)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_equip_up (a_id, a_equip_num);
		int temp_int = (int)temp_json [0].GetField ("result").i;

		G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [1];
		instance.send_cs_login ();

		if (temp_int == 0)
		{
			//fail
			G_POPUP.instance.play_up_fail();

		}
		else if(temp_int == 1)
		{
			//success
			G_POPUP.instance.play_up_seccess();
		}
		else
		{
			G_POPUP.instance.obj_pop_upgrade2.SetActive(false);

			G_POPUP.instance.m_label_notice_equip_gold.text = G_LANGUAGE.instance.m_string_no_gold;
			G_POPUP.instance.pop_noctice_open(9, 0);
			
		}
	}

	/// <summary>
	/// Equips an item on a character. Install and release both store the returned equip list,
	/// refresh that character's equipment view and redraw equipment list 1.
	/// </summary>
	public void send_cs_equip_install(string a_id, int a_char_no, int a_equip_no, int a_equip_kind)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_equip_install (a_id, a_char_no, a_equip_no, a_equip_kind);
		G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [0];

		G_POPUP.instance.pop_equip_reset_character(a_char_no);
		G_INIT.instance.draw_equip_list_init (1);
	}

	public void send_cs_equip_release(string a_id, int a_char_no, int a_equip_no)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_equip_release (a_id, a_char_no, a_equip_no);
		G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [0];

		G_POPUP.instance.pop_equip_reset_character(a_char_no);
		G_INIT.instance.draw_equip_list_init (1);
	}

	/// <summary>
	/// send_cs_login runs between the two stores. The user info therefore ends up coming from the
	/// login response, while the equip list assigned afterwards comes from the sell response.
	/// </summary>
	public void send_cs_equip_sell(string a_id, int a_equip_no)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_equip_sell (a_id, a_equip_no);
		G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [0];
		instance.send_cs_login ();
		G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [1];

		G_INIT.instance.draw_equip_list_init (1);
	}

	/// <summary>
	/// Unlike the single sale, both stores happen before send_cs_login, so the login response
	/// replaces both. Only the equipment list drawn just before the login comes from the sale
	/// response.
	/// </summary>
	public void send_cs_equip_all_sell(string a_id, ArrayList a_equips, int a_sumCoast)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_equip_all_sell (a_id, a_equips, a_sumCoast);
		G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [0];
		G_CLIENT_DATA.instance.g_json_equip_get_list = temp_json [1];

		G_INIT.instance.draw_equip_list_init (1);
		instance.send_cs_login ();
	}

	/// <summary>
	/// Renames the player; only the user info is replaced and redrawn.
	/// </summary>
	public void send_cs_user_nick(string a_id, string a_nick)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_user_nick (a_id, a_nick);
		G_CLIENT_DATA.instance.g_json_user_get_info = temp_json [0];

		G_INIT.instance.init_myInfo ();
	}

	/// <summary>
	/// Sends a new sausage count, then redraws only the user panel through init_only_userInfo
	/// rather than the full info display.
	/// </summary>
	public void send_cs_update_saussage(string a_id, int a_count)
	{
		JSONObject[] temp_json = G_SERVER.instance.recv_cs_user_sausage (a_id, a_count);
		G_CLIENT_DATA.instance .g_json_user_get_info = temp_json [0];
		G_INIT.instance.init_only_userInfo ();
	}
}
