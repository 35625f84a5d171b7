/*
 * Keeps the game's local save data: one MonoBehaviour, reached through a static instance, runs SQL
 * through a SimpleSQLManager. It reads and writes the player tables (user_set, user_get_character,
 * user_get_equip) and the fixed data tables (game_set_*, menu_set_language, vs_set), and returns
 * rows as JSONObject arrays. Each select_ method clears one shared JSONObject field and refills
 * it, so it returns the same instance on every call and a later call overwrites what an earlier
 * caller still holds. update_equip_up and update_char_position read those caches back, so the
 * matching select has to run before them. Stage, pack and egg rewards grant gold, equipment and
 * characters through update_end_reward1, 2 and 3. Mission counters and one-time flags live in
 * PlayerPrefs and G_CLIENT_DATA, while popups and server calls go to G_POPUP, G_HTTP and G_CLIENT.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using SimpleSQL;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// user_set is treated as a single-row table: reads take element [0] and its UPDATEs carry no WHERE
/// clause, so each UPDATE changes every row the table holds. Writes also go through Query&lt;T&gt;
/// with a row type named per table, but only the lists returned by SELECTs are read.
/// </summary>
public class G_DB : MonoBehaviour {
	
	/// <summary>
	/// Set by Awake to the first G_DB that wakes and stays null until then, so a call through it
	/// made before any Awake fails with a null reference.
	/// </summary>
	public static G_DB instance;

	/// <summary>
	/// Every query in this class runs through this manager, so it has to be assigned before any
	/// method here is called.
	/// </summary>
	public SimpleSQLManager dbManager;

	int i_game_tutorial;


	public ArrayList g_array_myInfo;


	/// <summary>
	/// These are the result caches of the select_ methods. Each is cleared and refilled on every
	/// call and the same instance is returned. m_json_get_char_list, m_json_get_equip_list and
	/// m_json_get_user_Info are also read back by update_char_position and update_equip_up.
	/// </summary>
	public JSONObject m_json_get_char_list = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_get_equip_list = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_get_user_Info = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_get_stage_list = new JSONObject(JSONObject.Type.ARRAY);

	public JSONObject m_json_set_stage_alllist = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_set_enemy_info = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_menue_language = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_set_char_list = new JSONObject(JSONObject.Type.ARRAY);
	public JSONObject m_json_set_equip_list = new JSONObject(JSONObject.Type.ARRAY);

	public JSONObject m_json_get_vs_list = new JSONObject(JSONObject.Type.ARRAY);

	void Awake()
	{
		// The first instance to wake claims the singleton; a later G_DB keeps running but this
		// check does not store it in instance.
		if(!instance)
		{
			instance = this;
		}
	}

    // 유저 정보 가져오기
	public JSONObject select_user_info(string a_id)
	{
		// Reads the whole user_set table but uses only its first row; with no rows, the [0]
		// indexing below throws ArgumentOutOfRangeException.
		List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("SELECT user_id,user_nick,user_level,user_exp,user_sausage,user_candy, user_gold, user_key, user_stage FROM user_set");

		////////////////////////////////////////////////////////////////////////////////////////////
		//닉네임 디코딩
		////////////////////////////////////////////////////////////////////////////

		byte[]       l_s_byte;
		string       l_s_nick_decoding;

		try
		{
			// user_nick is expected to hold base64 text of UTF-8 bytes, and both layers are undone
			// here; for example "SGk=" decodes to the bytes of "Hi".
			l_s_byte          = System.Convert.FromBase64String(l_user_set[0].user_nick);
			l_s_nick_decoding = System.Text.Encoding.UTF8.GetString(l_s_byte);
		}
		catch (Exception e)
		{
			// Any failure, such as a null column or text that is not valid base64, makes the
			// nickname fall back to this literal instead of failing the whole read.
			l_s_nick_decoding = "NICK";
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		//json data clear
		m_json_get_user_Info.Clear ();

		JSONObject user_get_char_json = new JSONObject(JSONObject.Type.ARRAY);
		user_get_char_json.AddField("user_id", l_user_set[0].user_id);
		user_get_char_json.AddField("user_nick", l_s_nick_decoding);
		user_get_char_json.AddField("user_level", l_user_set[0].user_level);
		user_get_char_json.AddField("user_exp", l_user_set[0].user_exp);
		user_get_char_json.AddField("user_sausage", l_user_set[0].user_sausage);
		user_get_char_json.AddField("user_candy", l_user_set[0].user_candy);
		user_get_char_json.AddField("user_gold", l_user_set[0].user_gold);
		user_get_char_json.AddField("user_key", l_user_set[0].user_key);
		user_get_char_json.AddField("user_stage", l_user_set[0].user_stage);

		// The cache ends up holding exactly one object, so user fields are read through index [0],
		// as update_equip_up does with user_gold.
		m_json_get_user_Info.Add(user_get_char_json);
        
        return m_json_get_user_Info;


	}

	// 유저 캐릭터 리스트 가져오기
	public JSONObject select_user_get_char_list(string a_id)
	{
		//json data clear
		m_json_get_char_list.Clear ();
		
		// Lists every owned character and runs one more query per row on game_set_character. As a
		// result, char_name in the output comes from the master table, not from the base64 name
		// stored in user_get_character.
		List<DB_user_get_character> l_user_get_character = dbManager.Query<DB_user_get_character>("SELECT char_no,char_name, char_level, char_power, char_def, char_hp, char_join, char_card_get FROM user_get_character");

        for (int j = 0; j < l_user_get_character.Count; j++)
        {
            JSONObject user_get_char_json = new JSONObject(JSONObject.Type.ARRAY);
            user_get_char_json.AddField("char_no", l_user_get_character[j].char_no);

            //////////////////////////////////////////////////
            //이름 가져오기
            //////////////////////////////////////////////////

            List<DB_game_set_char> l_game_set_char = dbManager.Query<DB_game_set_char>("SELECT character_name FROM game_set_character WHERE character_no = " + l_user_get_character[j].char_no);

            // A char_no with no matching character_no makes this [0] index throw, which ends the
            // whole list with the cache already cleared.
            user_get_char_json.AddField("char_name", l_game_set_char[0].character_name);
            //////////////////////////////////////////////////

            user_get_char_json.AddField("char_level", l_user_get_character[j].char_level);
            user_get_char_json.AddField("char_power", l_user_get_character[j].char_power);
            user_get_char_json.AddField("char_def", l_user_get_character[j].char_def);
            user_get_char_json.AddField("char_hp", l_user_get_character[j].char_hp);
            user_get_char_json.AddField("char_join", l_user_get_character[j].char_join);
            user_get_char_json.AddField("char_card_get", l_user_get_character[j].char_card_get);
            m_json_get_char_list.Add(user_get_char_json);
        }        
        
        // update_char_position bounds its slot loop by this list's Count, so formation changes
        // reach only as many slots as this list held when it was last loaded.
        return m_json_get_char_list;
	}

	// 유저 아이템 리스트 가져오기
	public JSONObject select_user_get_equip_list(string a_id)
	{
		int i = 0;
		
		//json data clear
		m_json_get_equip_list.Clear ();
		
		// Items are identified elsewhere by equip_auto_no. update_equip_up finds an item's level
		// and upgrade count only by scanning this cache, not the table.
		List<DB_user_get_equip> l_user_get_equip = dbManager.Query<DB_user_get_equip>("SELECT rowid, equip_auto_no, equip_no,equip_kind,equip_char_id,equip_name,equip_level,equip_up,equip_join FROM user_get_equip");
		
		
		for(i=0; i < l_user_get_equip.Count; i++)
		{

            JSONObject user_get_equip_json = new JSONObject(JSONObject.Type.ARRAY);
            user_get_equip_json.AddField("rowid", l_user_get_equip[i].rowid);
            user_get_equip_json.AddField("equip_auto_no", l_user_get_equip[i].equip_auto_no);
            user_get_equip_json.AddField("equip_no", l_user_get_equip[i].equip_no);
            user_get_equip_json.AddField("equip_kind", l_user_get_equip[i].equip_kind);
            user_get_equip_json.AddField("equip_char_id", l_user_get_equip[i].equip_char_id);
            user_get_equip_json.AddField("equip_name", l_user_get_equip[i].equip_name);
            user_get_equip_json.AddField("equip_level", l_user_get_equip[i].equip_level);
            user_get_equip_json.AddField("equip_up", l_user_get_equip[i].equip_up);
            user_get_equip_json.AddField("equip_join", l_user_get_equip[i].equip_join);
            m_json_get_equip_list.Add(user_get_equip_json);
		}
		
		
		return m_json_get_equip_list;
	}

	// 스테이지마다 수집 캐릭터
	public JSONObject select_game_stage_join(string a_id, string a_stage)
	{
        ///////////////////////////////////////////////////////////////
        //미션처리 (탐사)
        ///////////////////////////////////////////////////////////////

        if (!PlayerPrefs.HasKey("mission_adventure"))
        {
            // Advances the adventure mission counter in G_CLIENT_DATA. With no PlayerPrefs key yet
            // it starts at 1; otherwise it grows by one per call unless it is -1, which holds it.
            // The count happens before the stage lookup below, so it is taken even if that lookup
            // fails.
            G_CLIENT_DATA.instance.getset_mission_adventure = 1;
        }
        else if (G_CLIENT_DATA.instance.getset_mission_adventure != -1)
        {
            G_CLIENT_DATA.instance.getset_mission_adventure += 1;
        }

        //json data clear
        m_json_get_stage_list.Clear ();

        JSONObject select_game_stage_json = new JSONObject(JSONObject.Type.ARRAY);

        // The stage is looked up by its text label, bound through the ? parameter, not by
        // stage_no; with no matching row the [0] reads below throw.
        List<DB_game_set_stageEnemy> l_game_set_stage = dbManager.Query<DB_game_set_stageEnemy>("SELECT * FROM game_set_stage WHERE stage_no_text = ?", a_stage);

        select_game_stage_json.AddField("stage_no", l_game_set_stage[0].stage_no);
        select_game_stage_json.AddField("stage_kind", l_game_set_stage[0].stage_kind);
        select_game_stage_json.AddField("stage_no_text", l_game_set_stage[0].stage_no_text);
        select_game_stage_json.AddField("stage_no_title", l_game_set_stage[0].stage_no_title);
        select_game_stage_json.AddField("stage_enemyPos1", l_game_set_stage[0].stage_enemyPos1);
        select_game_stage_json.AddField("stage_enemyPos2", l_game_set_stage[0].stage_enemyPos2);
        select_game_stage_json.AddField("stage_enemyPos3", l_game_set_stage[0].stage_enemyPos3);
        select_game_stage_json.AddField("stage_reward1", l_game_set_stage[0].stage_reward1);
        select_game_stage_json.AddField("stage_minus_sossage", l_game_set_stage[0].stage_minus_sossage);

        /////////////////////////////////////////////////////
        //소시지 갯수 확인
        /////////////////////////////////////////////////////

        select_game_stage_json.AddField("sausage_error", 0);
        // Both error fields start at 0 and are removed to signal a problem, so a failure shows up
        // as the field being absent, not as a different value.
        select_game_stage_json.AddField("equip_error", 0);

        List<DB_user_set> l_user_sattage = dbManager.Query<DB_user_set>("SELECT user_sausage FROM user_set");

        // Sausage is charged only once the tutorial key exists or test mode is on; before that the
        // stage costs nothing and sausage_error is always kept.
        if (PlayerPrefs.HasKey("tutorial") || G_CLIENT_DATA.instance.g_b_testMode)
        {
            // The balance has to cover the full cost. With 12 sausages and a cost of 12 the UPDATE
            // runs and leaves 0; with 11 nothing is deducted and sausage_error is dropped.
            if (l_user_sattage[0].user_sausage >= l_game_set_stage[0].stage_minus_sossage)
            {
                List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage =  user_sausage - " + l_game_set_stage[0].stage_minus_sossage);
            }
            else
            {
                //배열 없애주기
                select_game_stage_json.RemoveField("sausage_error");
            }            
        }


        /////////////////////////////////////////////////////
        //보유장비 갯수 확인
        /////////////////////////////////////////////////////
        
        List<DB_user_get_equip> l_user_get_equip_equip_error = dbManager.Query<DB_user_get_equip>("SELECT equip_kind FROM user_get_equip WHERE equip_join = " + 0);

        // Counts the loose items (equip_join = 0) against g_equip_max; with a max of 50 and 50
        // loose items, equip_error is removed. The sausage charge above has already run by this
        // point.
        if(l_user_get_equip_equip_error.Count >= G_CLIENT_DATA.instance.g_equip_max)
        {
            //배열 없애주기
            select_game_stage_json.RemoveField("equip_error");
        }

        m_json_get_stage_list.Add (select_game_stage_json);
        /////////////////////////////////////////////////////

        return m_json_get_stage_list;
    }

    // 스테이지, 몹 리스트
    public JSONObject select_stage_enemy_info()
    {
        // The query runs before Clear, so a failing read leaves the previous enemy cache intact.
        // Each row carries its base stats plus the up_ growth values, speed and skill distance.
        List<DB_game_set_enemy> l_game_set_stage = dbManager.Query<DB_game_set_enemy>("SELECT * FROM game_set_enemy ");

        m_json_set_enemy_info.Clear();

        for (int i = 0; i < l_game_set_stage.Count; i++)
        {
            JSONObject select_game_stage_json = new JSONObject(JSONObject.Type.ARRAY);

            select_game_stage_json.AddField("enemy_no", l_game_set_stage[i].enemy_no);
            select_game_stage_json.AddField("enemy_name", l_game_set_stage[i].enemy_name);
            select_game_stage_json.AddField("enemy_level", l_game_set_stage[i].enemy_level);
            select_game_stage_json.AddField("enemy_power", l_game_set_stage[i].enemy_power);
            select_game_stage_json.AddField("enemy_def", l_game_set_stage[i].enemy_def);
            select_game_stage_json.AddField("enemy_hp", l_game_set_stage[i].enemy_hp);
            select_game_stage_json.AddField("enemy_up_power", l_game_set_stage[i].enemy_up_power);
            select_game_stage_json.AddField("enemy_up_def", l_game_set_stage[i].enemy_up_def);
            select_game_stage_json.AddField("enemy_up_hp", l_game_set_stage[i].enemy_up_hp);
            select_game_stage_json.AddField("enemy_speed", l_game_set_stage[i].enemy_speed);
            select_game_stage_json.AddField("enemy_skill_distance", l_game_set_stage[i].enemy_skill_distance);
            m_json_set_enemy_info.Add(select_game_stage_json);
        }
        return m_json_set_enemy_info;
    }

    // 스테이지 리스트 가져오기
    public JSONObject select_stage_alllist()
    {
        // Returns the same field set as select_game_stage_join, for every stage and with no
        // sausage or equipment checks. Here too the query runs before Clear, so the old list
        // survives a failed read.
        List<DB_game_set_stageEnemy> l_game_set_stage = dbManager.Query<DB_game_set_stageEnemy>("SELECT * FROM game_set_stage ");

        m_json_set_stage_alllist.Clear();

        for (int i = 0; i < l_game_set_stage.Count; i++)
        {
            JSONObject select_game_stage_json = new JSONObject(JSONObject.Type.ARRAY);

            select_game_stage_json.AddField("stage_no", l_game_set_stage[i].stage_no);
            select_game_stage_json.AddField("stage_kind", l_game_set_stage[i].stage_kind);
            select_game_stage_json.AddField("stage_no_text", l_game_set_stage[i].stage_no_text);
            select_game_stage_json.AddField("stage_no_title", l_game_set_stage[i].stage_no_title);
            select_game_stage_json.AddField("stage_enemyPos1", l_game_set_stage[i].stage_enemyPos1);
            select_game_stage_json.AddField("stage_enemyPos2", l_game_set_stage[i].stage_enemyPos2);
            select_game_stage_json.AddField("stage_enemyPos3", l_game_set_stage[i].stage_enemyPos3);
            select_game_stage_json.AddField("stage_reward1", l_game_set_stage[i].stage_reward1);
            select_game_stage_json.AddField("stage_minus_sossage", l_game_set_stage[i].stage_minus_sossage);
            m_json_set_stage_alllist.Add(select_game_stage_json);
        }
        return m_json_set_stage_alllist;
    }

	// 다국어
	public JSONObject select_menu_language(string a_id)
	{
		int i = 0;
		
		//json data clear
		m_json_menue_language.Clear ();
		
		// Each row of menu_set_language becomes one object that holds every menu label of that
		// row, keyed by column name.
		List<DB_menu_language> l_menu_language = dbManager.Query<DB_menu_language>("SELECT menu_no,menu_auto_replay, menu_adventure_start, menu_goMain_btn, menu_replay_btn, menu_nextstage_btn, menu_allsell_title, menu_successper_title, menu_gold_title, menu_equipup_title, menu_equipup2_title, menu_equip_choiceup_title, menu_equip_choice_sell_title, menu_equip_allsell_title, menu_menu FROM menu_set_language");
		
		for(i=0; i < l_menu_language.Count; i++)
		{
			JSONObject menu_language_json = new JSONObject(JSONObject.Type.ARRAY);
			menu_language_json.AddField("menu_no", l_menu_language[i].menu_no);
			menu_language_json.AddField("menu_auto_replay", l_menu_language[i].menu_auto_replay);
			menu_language_json.AddField("menu_adventure_start", l_menu_language[i].menu_adventure_start);
			menu_language_json.AddField("menu_goMain_btn", l_menu_language[i].menu_goMain_btn);
			menu_language_json.AddField("menu_replay_btn", l_menu_language[i].menu_replay_btn);
			menu_language_json.AddField("menu_nextstage_btn", l_menu_language[i].menu_nextstage_btn);
			menu_language_json.AddField("menu_allsell_title", l_menu_language[i].menu_allsell_title);
			menu_language_json.AddField("menu_successper_title", l_menu_language[i].menu_successper_title);
			menu_language_json.AddField("menu_gold_title", l_menu_language[i].menu_gold_title);
			menu_language_json.AddField("menu_equipup_title", l_menu_language[i].menu_equipup_title);
			menu_language_json.AddField("menu_equipup2_title", l_menu_language[i].menu_equipup2_title);
			menu_language_json.AddField("menu_equip_choiceup_title", l_menu_language[i].menu_equip_choiceup_title);
			menu_language_json.AddField("menu_equip_choice_sell_title", l_menu_language[i].menu_equip_choice_sell_title);
			menu_language_json.AddField("menu_equip_allsell_title", l_menu_language[i].menu_equip_allsell_title);
			menu_language_json.AddField("menu_menu", l_menu_language[i].menu_menu);
			m_json_menue_language.Add(menu_language_json);
		}
		
		
		return m_json_menue_language;
	}

	// 캐릭터리스트 가져오기
	public JSONObject select_user_set_char_list(string a_id)
	{
		int i = 0;
		
		//json data clear
		m_json_set_char_list.Clear ();
		
		// Reads master character stats from game_set_character, including growth values and speed;
		// unlike select_user_get_char_list, nothing here depends on ownership.
		List<DB_game_set_char> l_game_set_char = dbManager.Query<DB_game_set_char>("SELECT character_no,character_name, character_level, character_power, character_def, character_hp, character_up_power, character_up_def, character_up_hp, character_speed, char_skill_distance FROM game_set_character");

		for(i=0; i < l_game_set_char.Count; i++)
		{
			JSONObject user_set_char_json = new JSONObject(JSONObject.Type.ARRAY);
			user_set_char_json.AddField("character_no", l_game_set_char[i].character_no);
			user_set_char_json.AddField("character_name", l_game_set_char[i].character_name);
            user_set_char_json.AddField("character_level", l_game_set_char[i].character_level);
            user_set_char_json.AddField("character_power", l_game_set_char[i].character_power);
			user_set_char_json.AddField("character_def", l_game_set_char[i].character_def);
			user_set_char_json.AddField("character_hp", l_game_set_char[i].character_hp);
			user_set_char_json.AddField("character_up_power", l_game_set_char[i].character_up_power);
			user_set_char_json.AddField("character_up_def", l_game_set_char[i].character_up_def);
			user_set_char_json.AddField("character_up_hp", l_game_set_char[i].character_up_hp);
			user_set_char_json.AddField("character_speed", l_game_set_char[i].character_speed);
			user_set_char_json.AddField("char_skill_distance", l_game_set_char[i].char_skill_distance);
			m_json_set_char_list.Add(user_set_char_json);
		}		
		
		
		return m_json_set_char_list;
	}
	
	// 아이템리스트 가져오기
	public JSONObject select_user_set_equip_list(string a_id)
	{
		int i = 0;
		
		//json data clear
		m_json_set_equip_list.Clear ();
		
		// Returns the master equipment definitions, one object per game_set_equip row;
		// update_end_reward2 and update_equip_sell look up the same table by equip_no.
		List<DB_game_set_equip> l_game_set_equip = dbManager.Query<DB_game_set_equip>("SELECT rowid,equip_no,equip_kind,equip_name, equip_level, equip_power, equip_def, equip_hp, equip_up_power, equip_up_def, equip_up_hp FROM game_set_equip");

		for(i=0; i < l_game_set_equip.Count; i++)
		{
			JSONObject user_set_equip_json = new JSONObject(JSONObject.Type.ARRAY);
			user_set_equip_json.AddField("rowid", l_game_set_equip[i].rowid);
			user_set_equip_json.AddField("equip_no", l_game_set_equip[i].equip_no);
			user_set_equip_json.AddField("equip_kind", l_game_set_equip[i].equip_kind);
			user_set_equip_json.AddField("equip_name", l_game_set_equip[i].equip_name);
			user_set_equip_json.AddField("equip_level", l_game_set_equip[i].equip_level);
			user_set_equip_json.AddField("equip_power", l_game_set_equip[i].equip_power);
			user_set_equip_json.AddField("equip_def", l_game_set_equip[i].equip_def);
			user_set_equip_json.AddField("equip_hp", l_game_set_equip[i].equip_hp);
			user_set_equip_json.AddField("equip_up_power", l_game_set_equip[i].equip_up_power);
			user_set_equip_json.AddField("equip_up_def", l_game_set_equip[i].equip_up_def);
			user_set_equip_json.AddField("equip_up_hp", l_game_set_equip[i].equip_up_hp);
			m_json_set_equip_list.Add(user_set_equip_json);
		}		
		
		
		return m_json_set_equip_list;
	}

	// 뻥튀기보상
	public JSONObject update_game_end_reward(string a_id, string a_stage)
	{
		// Only chapter-final stages match: the labels "1-10" through "10-10" each match one pass
		// of the loop. So "3-10" sends an analytics event, while "3-9" or "11-10" does not.
		for(int i = 1; i < 11; i++)
		{
			if(a_stage == i + "-10")
			{
                //////////////////////////////////////////////////////
                //스테이지별 카운팅
                //////////////////////////////////////////////////////
                SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendEvent("Category", "Action", "SATGE : " + a_stage);
                //////////////////////////////////////////////////////

                if (!PlayerPrefs.HasKey("review") && a_stage == "1-10")
                {
                    // The review flag is written before the popup opens, so the popup appears only
                    // on the first clear of "1-10"; init_user_allchar_game deletes this key, which
                    // makes the popup possible again.
                    PlayerPrefs.SetInt("review", 1);
                    G_POPUP.instance.pop_review_open();
                }
            }
		}

		// g_i_stage_end_no takes the numeric stage_no of the cleared stage before any reward is
		// applied.
		List<DB_game_set_stageEnemy> l_mun_set_stage = dbManager.Query<DB_game_set_stageEnemy>("SELECT stage_reward1, stage_no FROM game_set_stage  WHERE stage_no_text = ?", a_stage);


        ////////////////////////////////////////
        //게임 엔드 스테이지 번호 gClint에 저장
        ////////////////////////////////////////

        G_CLIENT_DATA.instance.g_i_stage_end_no = l_mun_set_stage[0].stage_no;

        JSONObject select_game_stage_json = new JSONObject(JSONObject.Type.ARRAY);
		select_game_stage_json.AddField("stage_reward1", l_mun_set_stage[0].stage_reward1);
		

		// stage_reward1 holds four "&"-separated entries of the form "value,weight". For a made-up
		// "500,6&12,2&20,1&3,1", the weights 6, 2, 1 and 1 decide which entry pays out. The first
		// numbers are a gold amount, two equip_no values and a char_no. Fewer than four entries
		// makes the reward_list indexing throw.
		string[] reward_list = select_game_stage_json.GetField("stage_reward1").str.Split('&');

		string[] item1_list = reward_list[0].Split(',');
		string[] item2_list = reward_list[1].Split(',');
		string[] item3_list = reward_list[2].Split(',');
		string[] item4_list = reward_list[3].Split(',');
		
		// This is a weighted draw: with the example weights, case 1 wins 6 times in 10, case 2
		// twice, and cases 3 and 4 once each.
		int rand = play_reward_calc(System.Convert.ToInt32(item1_list[1]),System.Convert.ToInt32(item2_list[1]),System.Convert.ToInt32(item3_list[1]),System.Convert.ToInt32(item4_list[1]));

        /////////////////////////////////////////////////////
        //강제로 보상 제어값 입력(테스트모드만 가능)
        /////////////////////////////////////////////////////

        if (G_CLIENT_DATA.instance.g_b_testMode)
        {
            // Test mode can force the outcome, but only values 1 to 4 are accepted; anything else
            // keeps the random draw.
            if(G_CLIENT_DATA.instance.g_i_testModeRewardCase >= 1 && G_CLIENT_DATA.instance.g_i_testModeRewardCase <= 4)
            {
                rand = G_CLIENT_DATA.instance.g_i_testModeRewardCase;
            }            
        }

        // The returned object always carries "reward" (the case number) plus the fields of the
        // chosen case.
        JSONObject reward = new JSONObject(JSONObject.Type.ARRAY);
		reward.AddField("reward", rand);

		switch(rand)
		{
		// Gold case: adds the first entry's value to user_gold through update_end_reward1, which
		// applies the amount with no cap.
		case 1:
			update_end_reward1(System.Convert.ToInt32(item1_list[0]));
			reward.AddField("gold", System.Convert.ToInt32(item1_list[0]));
			break;
		case 2:
			update_end_reward2(System.Convert.ToInt32(item2_list[0]));
			reward.AddField("equip", System.Convert.ToInt32(item2_list[0]));

			////////////////////////////////////////////
			//드랍 아이템 정보 가져오기
			////////////////////////////////////////////
			
			List<DB_user_get_equip> l_user_get_equip = dbManager.Query<DB_user_get_equip>("SELECT equip_kind FROM user_get_equip  WHERE equip_no = " + System.Convert.ToInt32(item2_list[0]));

			// Case 2 inserts the item first and then reads equip_kind back from user_get_equip by
			// equip_no, so the row just inserted provides a match. If the player already held the
			// same equip_no, the first matching row is the one read.
			reward.AddField("equip_no", System.Convert.ToInt32(item2_list[0]));
			reward.AddField("equip_kind", l_user_get_equip[0].equip_kind);

			break;
		case 3:
			update_end_reward2(System.Convert.ToInt32(item3_list[0]));

			////////////////////////////////////////////
			//드랍 아이템 정보 가져오기(보유갯수 여유로 고안된 처리)
			////////////////////////////////////////////
				
			List<DB_game_set_equip> l_user_get_equip_lv = dbManager.Query<DB_game_set_equip>("SELECT equip_kind FROM game_set_equip  WHERE equip_no = " + System.Convert.ToInt32(item3_list[0]));

				
			// Case 3 grants an item the same way but takes equip_kind from the game_set_equip
			// master row, and unlike case 2 it adds no "equip" field.
			reward.AddField("equip_no", System.Convert.ToInt32(item3_list[0]));
			reward.AddField("equip_kind", l_user_get_equip_lv[0].equip_kind);

			break;
		case 4:
				
			// Case 4 grants the character with slot 0, outside the formation. For an owned
			// character this raises its card count or level instead, and the alert popup opens
			// either way.
			update_end_reward3(System.Convert.ToInt32(item4_list[0]), 0);
			reward.AddField("char", System.Convert.ToInt32(item4_list[0]));
                on_pop_getcharacter();
			break;
		}

		//스테이지 증가
		update_stage(a_stage);

		// update_stage runs after the reward on every path, so by the time this object is returned
		// user_stage may already point past a_stage.
		return reward;
	}

	//보상 지급 처리
	public void update_end_reward1(int a_gold)
	{
		//코인 보상
		List<DB_user_set> l_market = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold =  user_gold + " + a_gold + "");
	}

	/// <summary>
	/// Grants one copy of an equipment: a new user_get_equip row, unequipped (equip_join 0,
	/// equip_char_id -1), with equip_up 0 and the master level. Each call inserts a separate row,
	/// so repeated grants of the same equip_no stack as separate items.
	/// </summary>
	public void update_end_reward2(int a_equip_no)
	{
		//아이템 보상
		////////////////////////////////////////////
		//드랍 아이템 정보 가져오기
		///////////////////////////////////////////

		List<DB_game_set_equip> l_user_set_equip = dbManager.Query<DB_game_set_equip>("SELECT equip_kind, equip_name, equip_level FROM game_set_equip WHERE equip_no = " + a_equip_no + "");

		// The master row is routed through a JSONObject so that GetField(...).i gives the integer
		// kind and level spliced into the INSERT; an unknown a_equip_no makes the [0] lookup throw
		// before anything is inserted.
		JSONObject equip_get_json = new JSONObject(JSONObject.Type.ARRAY);
		equip_get_json.AddField("equip_kind", l_user_set_equip[0].equip_kind);
		equip_get_json.AddField("equip_name", l_user_set_equip[0].equip_name);
		equip_get_json.AddField("equip_level", l_user_set_equip[0].equip_level);

		// The stored equip_name is a fixed literal, not the master name.
		List<DB_user_get_equip> l_market = dbManager.Query<DB_user_get_equip>("INSERT INTO user_get_equip (equip_no, equip_kind, equip_char_id, equip_name, equip_level, equip_up, equip_join)  VALUES(" + a_equip_no 
		                                                                      + "," + equip_get_json.GetField("equip_kind").i + ",-1,\"aaa,aaa,aaa,aaa\"," 
                                                                              + equip_get_json.GetField("equip_level").i + ",0,0)");
    }

	/// <summary>
	/// Grants a character or, if it is already owned, moves it up its upgrade ladder, then reports
	/// the resulting level and card count to the server. For a new character, a_char_index becomes
	/// char_join: 0 leaves it out of the formation and 1 to 3 put it in a slot, as
	/// init_user_first_game does.
	/// </summary>
	public void update_end_reward3(int a_char_no, int a_char_index)
	{
		//캐릭터 보상

        /////////////////////////////////////////////////////////
        //미션처리 (유닛 획득)
        /////////////////////////////////////////////////////////

        if (!PlayerPrefs.HasKey("mission_unit_get"))
        {
            // Uses the same rule as the adventure counter: it starts at 1 when no key exists, then
            // adds one per grant unless it is -1. It is counted even when the level-30 check below
            // returns early.
            G_CLIENT_DATA.instance.getset_mission_unit_get = 1;
        }
        else if (G_CLIENT_DATA.instance.getset_mission_unit_get != -1)
        {
            G_CLIENT_DATA.instance.getset_mission_unit_get += 1;
        }

        /////////////////////////////////////////////////////////

        // 이미 가진 캐릭터 보상은 레벨을 올려준다.
        List<DB_user_get_character> l_user_set_char_up = dbManager.Query<DB_user_get_character>("SELECT char_level ,char_card_get FROM user_get_character  WHERE char_no = " + a_char_no + "");

        if (l_user_set_char_up.Count != 0)
        {
            bool check_char_up_get = false;

            // A duplicate levels up once char_card_get + 1 reaches the band's requirement: 1 for
            // levels 1-5, 2 for 6-10, 3 for 11-15, 4 for 16-20 and 5 for 21-29; otherwise it only
            // adds a card. Example: level 12 with 1 card gives 3 > 2, so the card count becomes 2;
            // the next copy gives 3 > 3 false, so the character reaches level 13 with cards reset
            // to 0. Level 30 returns with nothing written or sent, and a level of 0 or above 30
            // only adds cards.
            if (1 <= l_user_set_char_up[0].char_level && l_user_set_char_up[0].char_level <= 5)
                check_char_up_get = true;
            else if (6 <= l_user_set_char_up[0].char_level && l_user_set_char_up[0].char_level <= 10)
            {
                if (2 > l_user_set_char_up[0].char_card_get + 1)
                    check_char_up_get = false;
                else
                    check_char_up_get = true;
            }
            else if (11 <= l_user_set_char_up[0].char_level && l_user_set_char_up[0].char_level <= 15)
            {
                if (3 > l_user_set_char_up[0].char_card_get + 1)
                    check_char_up_get = false;
                else
                    check_char_up_get = true;
            }
            else if (16 <= l_user_set_char_up[0].char_level && l_user_set_char_up[0].char_level <= 20)
            {
                if (4 > l_user_set_char_up[0].char_card_get + 1)
                    check_char_up_get = false;
                else
                    check_char_up_get = true;
            }
            else if (21 <= l_user_set_char_up[0].char_level && l_user_set_char_up[0].char_level <= 29)
            {
                if (5 > l_user_set_char_up[0].char_card_get + 1)
                    check_char_up_get = false;
                else
                    check_char_up_get = true;
            }
            else if (l_user_set_char_up[0].char_level == 30)
                return;

            if (!check_char_up_get)
            {
                List<DB_user_get_character> l_user_get_equip = dbManager.Query<DB_user_get_character>("UPDATE user_get_character SET  char_card_get = char_card_get +1  WHERE char_no = " + a_char_no + "");
            }
            else
            {

                // The level-up also resets char_card_get to 0, so each level within a band costs
                // the same number of copies.
                List<DB_user_get_character> l_user_get_equip = dbManager.Query<DB_user_get_character>("UPDATE user_get_character SET  char_level = char_level +1,char_card_get= 0  WHERE char_no = " + a_char_no + "");
            }


        }
        else
		{
			// For a new character the stats come from game_set_character, but the inserted level
			// is always 1 whatever character_level says, and char_card_get starts at 0.
			List<DB_game_set_char> l_game_set_char = dbManager.Query<DB_game_set_char>("SELECT character_name, character_level, character_power, character_def, character_hp FROM game_set_character WHERE character_no = " + a_char_no);
			
			JSONObject character_get_json = new JSONObject(JSONObject.Type.ARRAY);
			character_get_json.AddField("character_name", l_game_set_char[0].character_name);
			character_get_json.AddField("character_level", l_game_set_char[0].character_level);
			character_get_json.AddField("character_power", l_game_set_char[0].character_power);
			character_get_json.AddField("character_def", l_game_set_char[0].character_def);
			character_get_json.AddField("character_hp", l_game_set_char[0].character_hp);
			
			// The name is stored as base64 of its UTF-8 bytes, the same form select_user_info
			// decodes for the nickname; select_user_get_char_list does not read this column.
			byte[] utf8_bytes = Encoding.UTF8.GetBytes(l_game_set_char[0].character_name);
			string l_s_ency = System.Convert.ToBase64String(utf8_bytes);
			
			List<DB_user_get_character> l_char_new = dbManager.Query<DB_user_get_character>("INSERT INTO user_get_character (char_no,char_name,char_level,char_power,char_def,char_hp,char_join,char_card_get)  VALUES(" + a_char_no 
			                                                                       + ",\"" + l_s_ency + "\"," + 1 + "," + character_get_json.GetField("character_power").i + "," + character_get_json.GetField("character_def").i + "," + character_get_json.GetField("character_hp").i + ","+a_char_index+",0)");

		}

        //////////////////////////////////////////////////
        //서버로 캐릭터 정보 전송
        //////////////////////////////////////////////////
        
        List<DB_user_get_character> l_user_set_char_up_update = dbManager.Query<DB_user_get_character>("SELECT char_level ,char_card_get FROM user_get_character  WHERE char_no = " + a_char_no + "");
        // Re-reads the row after the write so the server gets the values actually stored. This
        // runs for new and duplicate grants alike but is skipped by the level-30 return.
        G_HTTP.instance.myCharacter(a_char_no.ToString(), l_user_set_char_up_update[0].char_level.ToString(), l_user_set_char_up_update[0].char_card_get.ToString());

        //////////////////////////////////////////////////
    }

    ////////////////////////////////////////////////////
    //서버 최초 연동시 로칼에 저장된 캐릭터 성장정보 서버로 1회 전송처리
    ////////////////////////////////////////////////////

    public void update_charcter_oneload()
    {
        // Uploads local character progress once: the PlayerPrefs key is written before any send,
        // so later calls skip the whole block.
        if (!PlayerPrefs.HasKey("character_update"))
        {
            PlayerPrefs.SetInt("character_update", 0);
        
            // Characters at level 0 are excluded; each remaining row is sent with the same three
            // values update_end_reward3 reports.
            List<DB_user_get_character> l_user_set_char_up = dbManager.Query<DB_user_get_character>("SELECT char_no, char_level ,char_card_get FROM user_get_character  WHERE char_level != " + 0 + "");

            if (l_user_set_char_up.Count != 0)
            {
                for (int i = 0; i < l_user_set_char_up.Count; i++)
                {
                    G_HTTP.instance.myCharacter(l_user_set_char_up[i].char_no.ToString(), l_user_set_char_up[i].char_level.ToString(), l_user_set_char_up[i].char_card_get.ToString());                
                }            
            }
        }
    }

     ////////////////////////////////////////////////////

	public JSONObject update_game_end_exp(string a_id, string a_stage)
	{
		// 스테이지에 따른 미션, 보상에 따른 exp

		List<DB_game_set_stageEnemy> l_set_stage = dbManager.Query<DB_game_set_stageEnemy>("SELECT stage_no, stage_kind FROM game_set_stage WHERE stage_no_text = ?", a_stage);

		// Stage kind and number set the EXP gain, and user_set's first row gives the current level
		// and exp; with no matching stage the [0] reads throw before anything is written.
		List<DB_user_set> l_user_set_exp = dbManager.Query<DB_user_set>("SELECT user_level, user_exp FROM user_set");

		// A stage_kind outside 1-10 leaves get_exp at 0, so the level-up check still runs but with
		// no gain.
		int get_exp = 0;

		// Each kind is a base plus stage_no times a factor: kind 3 with stage_no 25 gives 50 + 25
		// * 3 = 125, and kind 1 with stage_no 4 gives 34.
		if(l_set_stage[0].stage_kind == 1)
		{
			get_exp = 30 + l_set_stage[0].stage_no;
		}
		if(l_set_stage[0].stage_kind == 2)
		{
			get_exp = 40 + l_set_stage[0].stage_no * 2;
		}
		if(l_set_stage[0].stage_kind == 3)
		{
			get_exp = 50 + l_set_stage[0].stage_no * 3;
		}
		if(l_set_stage[0].stage_kind == 4)
		{
			get_exp = 80 + l_set_stage[0].stage_no * 5;
		}
		if(l_set_stage[0].stage_kind == 5)
		{
			get_exp = 120 + l_set_stage[0].stage_no * 8;
		}
		if(l_set_stage[0].stage_kind == 6)
		{
			get_exp = 200 + l_set_stage[0].stage_no * 10;
		}
		if(l_set_stage[0].stage_kind == 7)
		{
			get_exp = 350 + l_set_stage[0].stage_no * 15;
		}
		if(l_set_stage[0].stage_kind == 8)
		{
			get_exp = 500 + l_set_stage[0].stage_no * 20;
		}
		if(l_set_stage[0].stage_kind == 9)
		{
			get_exp = 800 + l_set_stage[0].stage_no * 35;
		}
		if(l_set_stage[0].stage_kind == 10)
		{
			get_exp = 1200 + l_set_stage[0].stage_no * 40;
		}

		int level = l_user_set_exp[0].user_level;
		int per_exp = l_user_set_exp[0].user_exp;
		
		
		// user_exp is a running total, so the threshold for leaving the current level is the sum
		// of the costs of every level below it.
		int level_up_exp = 0;

        // Each step i costs 100 + 20i below 20, 2500 + 80i for 20-49, 10000 + 700i for 50-99 and
        // 70000 + 2000i from 100 on. At level 3 the loop adds 100, 120 and 140, so leaving level 3
        // needs a total of 360.
        for (int i = 0; i < level; i++)
        {
            if (i < 20)
            {
                level_up_exp += ((100) + (i * 20));
            }
            else if (i >= 20 && i < 50)
            {
                level_up_exp += ((2500) + (i * 80));
            }
            else if (i >= 50 && i < 100)
            {
                level_up_exp += ((10000) + (i * 700));
            }
            else if (i >= 100)
            {
                level_up_exp += ((70000) + (i * 2000));
            }
        }

		// Above level 150 this whole branch is skipped, so no EXP is added at all.
		if(level <= 150)
		{
            // A call raises the level by at most one, even when the new total clears several
            // thresholds; the surplus stays in the total for the next check. Example: at level 1
            // (threshold 100) with 80 exp and a gain of 31 the total is 111, so the level becomes
            // 2 and check_level_reward receives 1, the level before the increase.
            if (level_up_exp <= get_exp + per_exp)
            {
                //레벨업
                List<DB_user_set> l_user_exp = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_exp =  user_exp + " + get_exp + ", user_level =  user_level + " + 1 + "");

                //레벨 보상 체크
                check_level_reward(level);

                //경험치 계산
                int user_exp_update = 0;

                // This loop repeats the threshold formula one step further, giving the total for
                // the new level.
                for (int i = 0; i < (level + 1); i++)
                {
                    if (i < 20)
                    {
                        user_exp_update += ((100) + (i * 20));
                    }
                    else if (i >= 20 && i < 50)
                    {
                        user_exp_update += ((2500) + (i * 80));
                    }
                    else if (i >= 50 && i < 100)
                    {
                        user_exp_update += ((10000) + (i * 700));
                    }
                    else if (i >= 100)
                    {
                        user_exp_update += ((70000) + (i * 2000));
                    }
                }
            }
            else
            {    //경험치 get => 총 업데이트
                  // Below the threshold, the gain is only added to the running total.
                  List<DB_user_set> l_user_exp1 = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_exp =  user_exp + " + get_exp + "");
            }
		}
		
		
		//json data clear
		m_json_get_user_Info = select_user_info (a_id);
		
		// select_user_info refills m_json_get_user_Info from the table, so the returned object
		// shows the new level and exp.
		return m_json_get_user_Info;
	}

    /// <summary>
    /// Level-up reward: a_level % 3 picks the currency (0 candy, 1 sausage, 2 gold) and the level
    /// band picks the amount. Level 7 gives 7 % 3 = 1, so 20 sausages; level 12 gives 0, so 200
    /// candy with item_no 142; level 41 gives 2, so 30000 gold. Above level 100 the candy amount
    /// and item_no stay as in the 41-100 band, while the sausage amount rises to 300.
    /// </summary>
    public void check_level_reward(int a_level)
    {
        ArrayList draw_sc = new ArrayList();

        int yul_reward = 0; // 확률 나머지 계산
        int reward_num = 0;
        int item_no = 0;

        yul_reward = a_level % 3;

        if (a_level <= 10)
        {
            if(yul_reward == 0)
            {
                reward_num = 100;         
                item_no = 141;
            }
            else if(yul_reward == 1)
            {
                reward_num = 20;
            }
            else
            {
                reward_num = 10000;
            }            
        }
        else if(10 < a_level && a_level <= 40)
        {
            if (yul_reward == 0)
            {
                reward_num = 200;
                item_no = 142;
            }
            else if (yul_reward == 1)
            {
                reward_num = 40;
            }
            else
            {
                reward_num = 20000;
            }
        }
        else if (40 < a_level && a_level <= 100)
        {
            if (yul_reward == 0)
            {
                reward_num = 300;
                item_no = 143;
            }
            else if (yul_reward == 1)
            {
                reward_num = 50;
            }
            else
            {
                reward_num = 30000;
            }
        }
        else
        {
            if (yul_reward == 0)
            {
                reward_num = 300;
                item_no = 143;
            }
            else if (yul_reward == 1)
            {
                reward_num = 300;
            }
            else
            {
                reward_num = 50000;
            }
        }

        string pop_text = string.Empty;

        if(yul_reward == 0)
        {
            List<DB_user_set> l_user_set_level_reward = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_candy =  user_candy + " + reward_num + "");

            // Any "&" in the language string is replaced by the amount before the popup shows it.
            pop_text = G_LANGUAGE.instance.m_string_levelup_candy.Replace("&", Convert.ToString(reward_num));
            // Only the candy branch calls buy_Item, with the item_no chosen by the band.
            G_HTTP.instance.buy_Item(item_no, 0);
        }
        else if (yul_reward == 1)
        {
            List<DB_user_set> l_user_set_level_reward = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage =  user_sausage + " + reward_num + "");

            pop_text = G_LANGUAGE.instance.m_string_levelup_sossage.Replace("&", Convert.ToString(reward_num));
        }
        else
        {
            List<DB_user_set> l_user_set_level_reward = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold =  user_gold + " + reward_num + "");

            pop_text = G_LANGUAGE.instance.m_string_levelup_gold.Replace("&", Convert.ToString(reward_num));
        }


        on_pop(pop_text);
    }

	/// <summary>
	/// Sets the bonus label text before the notice popup opens, so the popup shows this text.
	/// </summary>
	public void on_pop(string a_s_bonus_kind)
	{
		
		G_POPUP.instance.m_label_notice_bonus.text = a_s_bonus_kind.ToString();
		
		G_POPUP.instance.pop_noctice_open(4, 0);
	}

    /// <summary>
    /// update_game_end_reward calls this after a character reward; it passes no text of its own.
    /// </summary>
    public void on_pop_getcharacter()
    {
        G_POPUP.instance.pop_alert_open(1);
    }

	/// <summary>
	/// Converts a "chapter-stage" label into the linear index stored in user_stage: (chapter - 1) *
	/// 10 + stage, so "3-7" becomes 27 and "2-1" becomes 11. user_stage moves on only when it
	/// equals that index, so replaying an earlier stage leaves progress where it is.
	/// </summary>
	public void update_stage(string a_stage)
	{
		// A label without "-" makes the [1] index throw, and non-numeric parts make ToInt32 throw
		// FormatException.
		string[] a_stage_list = a_stage.Split(new char[] { '-' });

		int per_stage = ((System.Convert.ToInt32(a_stage_list[0]) - 1) * 10) + (System.Convert.ToInt32(a_stage_list[1]));
		
		List<DB_user_set> l_user_set_stage = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_stage = user_stage +1  WHERE user_stage = " + per_stage + "");
	
	}

	/// <summary>
	/// Builds a list in which each case number appears as many times as its weight, then picks one
	/// element uniformly. Weights 6, 2, 1 and 1 give ten slots, so case 1 comes up 60% of the time.
	/// A weight of 0 or less adds no slots; if every weight is, the list is empty and the index
	/// read throws.
	/// </summary>
	public int play_reward_calc(int list1, int list2, int list3, int list4)
	{
		
		ArrayList draw_sc = new ArrayList();

        for (int i = 0; i < list1; i++) {
            draw_sc.Add(1);
        }
        
        for (int i = 0; i < list2; i++) {
            draw_sc.Add(2);
        }
        
        for (int i = 0; i < list3; i++) {
            draw_sc.Add(3);
        }
        
        for (int i = 0; i < list4; i++) {
            draw_sc.Add(4);
        }
		
		// The int overload of Random.Range excludes the upper bound, so every index drawn is valid
		// and each slot is equally likely.
		int rand = UnityEngine.Random.Range(0, draw_sc.Count);
		
		return (int)draw_sc[rand];
	}

    /// <summary>
    /// Uniform pick from a list of boxed ints; update_equip_up fills it with 100 success and
    /// failure flags. An empty list throws on the index read, and a non-int element throws on the
    /// cast.
    /// </summary>
    public int draw_suffle_equip_up(ArrayList a_arr)
    {
        int rand = UnityEngine.Random.Range(0, a_arr.Count);

        return (int)a_arr[rand];
    }


	////////////////////////////////////////
	//광고보며 소시지 증가
	////////////////////////////////////////

	public void update_sausage_ad(string a_id)
	{
        
        // Adds a fixed 100 sausages with no cap, unlike the capped path of update_sausage.
        List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + 100 + "");
	}

	////////////////////////////////////////
	//무료 소시지 구입
	////////////////////////////////////////

	public void update_sausage_free(int a_count)
	{
		// Adds a_count straight to user_sausage, with no cap, no test-mode substitution and no
		// flag changes; a negative count subtracts.
		List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + a_count + "");
	}

	public void update_mission_sausage_free(GameObject a_obj, int a_count)
	{
		// Runs the same UPDATE as update_sausage_free.
		List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + a_count + "");
	}

    /////////////////////////////////////////
    //최초 결제팝업 창 처리
    /////////////////////////////////////////
    
    public void update_special_sausage_free()
    {
        /////////////////////////////////
        //소시지 구매
        /////////////////////////////////

        switch (G_CLIENT_DATA.instance.g_i_now_stage_no)
        {
            // Only stage numbers 1, 20, 40, 60 and 80 grant sausages (200, 200, 200, 300 and 300).
            // Any other g_i_now_stage_no grants nothing, yet the popup still closes and the notice
            // still opens.
            case 1:
                update_sausage_free(200);
                break;
            case 20:
                update_sausage_free(200);
                break;
            case 40:
                update_sausage_free(200);
                break;
            case 60:
                update_sausage_free(300);
                break;
            case 80:
                update_sausage_free(300);
                break;
        }

        // After the grant, special popup 0 closes and send_cs_login re-requests lobby data before
        // the notice appears.
        G_POPUP.instance.on_pop_special_button_close(0);
        // lobby 정보 갱신해주어
        G_CLIENT.instance.send_cs_login();
        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_sossage_get);

    }

    /////////////////////////////////////////
    //최초 결제팝업 창 처리
    /////////////////////////////////////////

    public void update_special_pack1()
    {
        /////////////////////////////////
        //소시지 구매
        /////////////////////////////////

        switch (G_CLIENT_DATA.instance.g_i_now_stage_no)
        {
            // Each case adds sausages plus five equipment items whose equip_no values step by 7
            // (0, 7, 14, 21 and 28 here), one update_end_reward2 insert each.
            case 1:
                update_sausage_free(300);
                ///////////////////////////////////////////////////////
                //장비 소시지, 해머, 번개, 하트, 골드 아템 1개씩 지급(제로)
                ///////////////////////////////////////////////////////

                
                update_end_reward2(0);
                update_end_reward2(7);
                update_end_reward2(14);
                update_end_reward2(21);
                update_end_reward2(28);

                break;

            case 20:
                update_sausage_free(300);
                ///////////////////////////////////////////////////////
                //장비 리얼, 힐링쿠키, 돌멩이, 가방, 식물 아템 1개씩 지급(리얼)
                ///////////////////////////////////////////////////////


                update_end_reward2(2);
                update_end_reward2(9);
                update_end_reward2(16);
                update_end_reward2(23);
                update_end_reward2(30);

                break;

            case 40:
                update_sausage_free(300);
                ///////////////////////////////////////////////////////
                //장비 징거, 딸기잼, 숲, 쓰러진나무, 언젠가를 꿈꾸며 아템 1개씩 지급(징거)
                ///////////////////////////////////////////////////////

                update_end_reward2(3);
                update_end_reward2(10);
                update_end_reward2(17);
                update_end_reward2(24);
                update_end_reward2(31);

                break;

            // Stages 40 and 60 grant the same five items; only the sausage amount differs (300
            // against 500).
            case 60:

                update_sausage_free(500);
                ///////////////////////////////////////////////////////
                //장비 징거, 딸기잼, 숲, 쓰러진나무, 언젠가를 꿈꾸며 아템 1개씩 지급(징거)
                ///////////////////////////////////////////////////////

                update_end_reward2(3);
                update_end_reward2(10);
                update_end_reward2(17);
                update_end_reward2(24);
                update_end_reward2(31);

                break;

            case 80:
                update_sausage_free(1000); 
                ///////////////////////////////////////////////////////
                //장비 마초, 마초파워, 식인버섯, 엘레핀, 마초마초 아템 1개씩 지급(마초)
                ///////////////////////////////////////////////////////

                update_end_reward2(4);
                update_end_reward2(11);
                update_end_reward2(18);
                update_end_reward2(25);
                update_end_reward2(32);
                
                break;
        }

        // Closes special popup 1, while update_special_sausage_free closes 0; stage numbers
        // outside the five cases still reach these three calls.
        G_POPUP.instance.on_pop_special_button_close(1);
        // lobby 정보 갱신해주어
        G_CLIENT.instance.send_cs_login();
        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_special_ok);

    }

    /////////////////////////////////////////
    //열쇠 추가
    /////////////////////////////////////////
    
    public void update_key_add()
    {
        /////////////////////////////////
        //소지금 100이하이면 구매 불가
        /////////////////////////////////

        List<DB_user_set> l_user_set_char = dbManager.Query<DB_user_set>("SELECT user_sausage FROM user_set");

        // Spends 100 sausages for 10 keys. A balance of exactly 100 is refused because the test is
        // <= 100, and the key count has no cap here, unlike in update_key.
        if(l_user_set_char[0].user_sausage <= 100)
        {
            G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_sossage_short);
        }
        else
        {
            /////////////////////////////////
            //소시지 구매 
            /////////////////////////////////
            
            List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage -" + 100 + ",  user_key = user_key +" + 10 + "");
            
            
            G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_key_ok);
            
            // lobby 정보 갱신해주어
            G_CLIENT.instance.send_cs_login();
        }
    }

    /////////////////////////////////////////
    //2차 결제팝업 창 처리
    /////////////////////////////////////////

    public void update_special_pack2(int buy_num)
    {
        /////////////////////////////////
        //소시지 구매
        /////////////////////////////////

        switch (buy_num)
        {
            // buy_num values 111-115 each grant a sausage amount and five items stepping by 7. Any
            // other number grants nothing but still closes popup 2 and shows the success notice.
            case 111: //scv  리얼, 힐링쿠키, 돌멩이, 가방, 식물 아템 1개씩 지급(리얼)

                update_sausage_free(500); 
                update_end_reward2(2);
                update_end_reward2(9);
                update_end_reward2(16);
                update_end_reward2(23);
                update_end_reward2(30);
                
                break;

            case 112: //marine

                update_sausage_free(500);
                //징거
                update_end_reward2(3);
                update_end_reward2(10);
                update_end_reward2(17);
                update_end_reward2(24);
                update_end_reward2(31);

                break;

            case 113: //dory

                update_sausage_free(1000);
                //자루
                update_end_reward2(4);
                update_end_reward2(11);
                update_end_reward2(18);
                update_end_reward2(25);
                update_end_reward2(32);

                break;

            case 114: //hand

                update_sausage_free(3000);
                //거인
                update_end_reward2(5);
                update_end_reward2(12);
                update_end_reward2(19);
                update_end_reward2(26);
                update_end_reward2(33);

                break;

            case 115: //silvess

                update_sausage_free(5000);
                //버섯
                update_end_reward2(6);
                update_end_reward2(13);
                update_end_reward2(20);
                update_end_reward2(27);
                update_end_reward2(34);

                break;
        }

        // Unlike the first-payment handlers, this path does not call send_cs_login, so lobby data
        // is not re-requested here.
        G_POPUP.instance.on_pop_special_button_close(2);

        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_special_ok);

    }

    /////////////////////////////////////////
    //이벤트 보너스 처리
    /////////////////////////////////////////

    public void update_special_event()
    {
        /////////////////////////////////
        //소시지 구매
        /////////////////////////////////
        
        update_sausage_free(100);
        
        // lobby 정보 갱신해주어
        G_CLIENT.instance.send_cs_login();
        // The flat 100-sausage bonus goes through update_sausage_free, so no cap applies; the
        // lobby refresh is requested before the notice opens.
        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_bring_ok);
        
    }

	////////////////////////////////////////
	//소시지 증가
	////////////////////////////////////////
	
	//force = 1 무조건 들어가 규칙 해제, = 0 규칙

	public void update_sausage(string a_id, int a_count, int force_case)
	{
        // Test mode replaces the requested amount with the configured full value before either
        // path runs, the forced one included.
        if (G_CLIENT_DATA.instance.g_b_testMode)
        {
            a_count = G_CLIENT_DATA.instance.g_i_testModeSossageCoinCandyFull;
        }

        List<DB_user_set> l_user_set_level = dbManager.Query<DB_user_set>("SELECT user_level,user_sausage FROM user_set");
		
		// force_case 1 adds a_count with no cap and returns before g_b_sausage_max is touched, so
		// the flag keeps whatever the last capped call left.
		if(force_case == 1)
		{
			List<DB_user_set> l_user_set_force = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + a_count + "");
			
			return;
		}
		
		// The flag starts true and is cleared only when the add goes through, so it ends true
		// whenever nothing was added.
		G_CLIENT_DATA.instance.g_b_sausage_max = true;

        //내꺼 계산
        if (l_user_set_level[0].user_level <= 48)
        {
            // The cap grows with level as 30 + level, for example 40 at level 10. The add must
            // leave the total strictly below the cap and is not clamped: with 35 held, adding 4
            // gives 39 and goes through, while adding 5 gives 40 and is dropped entirely.
            int max_sausage = (30 + l_user_set_level[0].user_level);
            
            if ((l_user_set_level[0].user_sausage + a_count) < max_sausage)
            {
                G_CLIENT_DATA.instance.g_b_sausage_max = false;
                List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + a_count + "");
            }

            if(G_CLIENT_DATA.instance.g_b_testMode)
            {
                // In test mode the balance is then set outright to the full value, overriding the
                // capped add.
                List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = " + G_CLIENT_DATA.instance.g_i_testModeSossageCoinCandyFull);
            }
            
        }
        else
        {
            // From level 49 the cap stays at 78, the value the formula reaches at level 48, so the
            // cap does not drop when level 48 becomes 49.
            int max_sausage = 78;
            
            if ((l_user_set_level[0].user_sausage + a_count) < max_sausage)
            {
                G_CLIENT_DATA.instance.g_b_sausage_max = false;
                List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = user_sausage +" + a_count + "");
            }

            if (G_CLIENT_DATA.instance.g_b_testMode)
            {
                List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_sausage = " + G_CLIENT_DATA.instance.g_i_testModeSossageCoinCandyFull);
            }
        }
    }

    
    /// <summary>
    /// Adds keys against a cap of 10 that is checked on the current count only, so 9 keys plus 5
    /// gives 14. At 10 or more, positive counts are dropped and g_b_key_max stays true, while
    /// negative counts still apply. send_cs_login runs whether or not the count changed.
    /// </summary>
    public void update_key(int a_count)
    {
        // Test mode replaces a_count with the full value, a negative count included.
        if (G_CLIENT_DATA.instance.g_b_testMode)
        {
            a_count = G_CLIENT_DATA.instance.g_i_testModeSossageCoinCandyFull;
        }

        List<DB_user_set> l_user_set_level = dbManager.Query<DB_user_set>("SELECT user_key FROM user_set");
        
        G_CLIENT_DATA.instance.g_b_key_max = true;
        //현재 열쇠는 무조건 10개로 고정//////////////////////////////////////
        if ((l_user_set_level[0].user_key) < 10)
        {
            G_CLIENT_DATA.instance.g_b_key_max = false;
            List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_key = user_key +" + a_count + "");
        }
        //열쇠 차감은 항상 처리
        else if(a_count < 0)
        {
            G_CLIENT_DATA.instance.g_b_key_max = false;
            List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_key = user_key +" + a_count + "");
        }
        /////////////////////////////////////////////////////////////////////

        G_CLIENT.instance.send_cs_login();
    }



	////////////////////////////////////////
	//유닛 포메이션 변경
	////////////////////////////////////////
	
	public void update_char_position(string a_id, ArrayList a_char_no)
	{
		// Rewrites the formation: every placed character (char_join > 0) is first reset to 0, then
		// a_char_no[i] goes into slot i + 1, so list order is slot order. Without the reset,
		// characters left out of the new list would keep their old slots.
		List<DB_user_get_character> l_user_get_equip = dbManager.Query<DB_user_get_character>("UPDATE user_get_character SET char_join = "+0 + " WHERE char_join > "+ 0 + "");
		
		// The loop bound is the cached m_json_get_char_list.Count, so entries of a_char_no past
		// that count are ignored; the elements must be boxed ints for the cast.
		for(int i = 0; i < m_json_get_char_list.Count; i++)
		{
			if(i < a_char_no.Count)
			{
				List<DB_user_get_character> l_user_up_cha = dbManager.Query<DB_user_get_character>("UPDATE user_get_character SET char_join = " +(i+1) + " WHERE char_no = " + (int)a_char_no[i] + "");
			}
		}
	}


    ///////////////////////////////////////////
    //재화 리셋 테스트 모드
    ///////////////////////////////////////////

    public void on_gold_cand_reset_testmode(int a_gold)
    {
        // Works only in test mode and sets both gold and candy to a_gold, replacing rather than
        // adding.
        if(G_CLIENT_DATA.instance.g_b_testMode)
        {
                List<DB_user_set> l_gold_candy = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold = " + a_gold + " ,user_candy = " + a_gold +"");           
        }
    }




    ////////////////////////////////////////
    //아이템 강화
    ////////////////////////////////////////

    public JSONObject update_equip_up(string a_id, int a_equip_auto_no)
    {
        // result stays 0 when no cached item has this equip_auto_no, so a missing item is reported
        // the same way as a failed upgrade, with no gold charged.
        int result = 0;

        int equip_up_coin = 0;
        
        //retrun -1 => 코인 부족
        //retrun 0 => 실패
        //retrun 1 => 성공

        int i = 0;
        // The item's level and upgrade count come from m_json_get_equip_list and the gold balance
        // from m_json_get_user_Info, not from the tables. Both caches have to be loaded first, and
        // the cached user_gold keeps its old value after the charge below.
        for ( i = 0; i < m_json_get_equip_list.Count; i++)
        {
            if (m_json_get_equip_list[i].GetField("equip_auto_no").i == a_equip_auto_no)
            {
                int equip_up = (int)m_json_get_equip_list[i].GetField("equip_level").i;
                int equip_per_up = (int)m_json_get_equip_list[i].GetField("equip_up").i;

                
                // Cost = (level + 1)^2 * 1000 + (level + 1) * equip_up * 1000. Level 2 with 3
                // upgrades costs 9 * 1000 + 3 * 3 * 1000 = 18000, and a fresh level-0 item costs
                // 1000.
                equip_up_coin = (equip_up + 1) * (equip_up + 1) * 1000 + (equip_up + 1) * (equip_per_up) * 1000;

                // The cost is deducted before the roll, so gold is spent whether or not the
                // upgrade succeeds.
                if (m_json_get_user_Info[0].GetField("user_gold").i >= equip_up_coin)
                {
                    //강화 횟수 코인 검사 ok
                    List<DB_user_set> l_user_set_sattage = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold = user_gold -" + equip_up_coin + "");
                }
                else
                {
                    //not
                    result = -1;
                    // With too little gold, result becomes -1 and the item is skipped with no roll
                    // and no charge.
                    continue;
                }

                
                // success_per is the failure chance: 0 upgrades give 0%, rising to 90% at 9 and
                // 100% from 10 on. An item at 10 or more upgrades is therefore charged and always
                // fails, and a negative count leaves 0%.
                int success_per = 0; // 실패 확률(%)

                switch (equip_per_up)
                {
                    case 0:
                        success_per = 0;
                        break;
                    case 1:
                        success_per = 20;
                        break;
                    case 2:
                        success_per = 40;
                        break;
                    case 3:
                        success_per = 50;
                        break;
                    case 4:
                        success_per = 60;
                        break;
                    case 5:
                        success_per = 70;
                        break;
                    case 6:
                        success_per = 75;
                        break;
                    case 7:
                        success_per = 80;
                        break;
                    case 8:
                        success_per = 85;
                        break;
                    case 9:
                        success_per = 90;
                        break;
                    default:
                        if (equip_per_up >= 10)
                            success_per = 100;
                        break;
                }


                // Builds 100 entries, 100 - success_per of them ones (success) and the rest zeros,
                // then draws one. At 3 upgrades that is 50 ones, a 50% chance.
                ArrayList arr_equip = new ArrayList();

                for(int j = 0; j < 100; j++)
                {

                    if(100 - success_per > j)
                    {
                        arr_equip.Add ( 1 );
                    }
                    else
                    {
                        arr_equip.Add ( 0 );
                    }
                }

                result = draw_suffle_equip_up(arr_equip);                
            }
        }

        //강화 성공, 실패 처리
        JSONObject equip_json = new JSONObject(JSONObject.Type.ARRAY);
        // The same "result" field is written on every branch; only a success also changes the
        // table.
        if(result == 0)
        {
            equip_json.AddField("result", result);
        }
        else if(result == 1)
        {
            equip_json.AddField("result", result);

            // The upgrade is written whether the item is worn or not.
            List<DB_user_get_equip> l_user_up_equip = dbManager.Query<DB_user_get_equip>("UPDATE user_get_equip SET equip_up = equip_up + " + 1 + " WHERE equip_auto_no = " + a_equip_auto_no + "");

        }
        else
        {
            equip_json.AddField("result", result);
        }
        return equip_json;
    }



	//캐릭터 장비 착용
	public void update_equip_tochar_install(string a_id, int a_char_no, int equip_auto_no, int a_equip_kind)
	{
        //같은 종류 착용 장비 해제
        List<DB_user_get_equip> l_user_get_equip = dbManager.Query<DB_user_get_equip>("UPDATE user_get_equip SET  equip_join = " + 0 + ", equip_char_id = " + -1 + " WHERE  equip_kind = " + a_equip_kind + " AND equip_char_id = " + a_char_no + "");

        //선택 착용
        List<DB_user_get_equip> l_user_get_equip_up = dbManager.Query<DB_user_get_equip>("UPDATE user_get_equip SET  equip_join = " + 1 + " , equip_char_id = " + a_char_no + " WHERE equip_auto_no = " + equip_auto_no + "");

	}

	//캐릭터 장비 해제
	public void update_equip_tochar_release(string a_id, int a_char_no, int equip_auto_no)
	{
        /////////////////////////////////////////////////////////
        //보유장비가 최대치일 경우 해제 불가
        /////////////////////////////////////////////////////////

        List<DB_user_get_equip> l_user_get_equip_equip_error = dbManager.Query<DB_user_get_equip>("SELECT equip_kind FROM user_get_equip WHERE equip_join = " + 0);

        // Unequipping is refused once the loose-item count has reached g_equip_max, the same limit
        // select_game_stage_join checks; the notice opens and nothing changes.
        if (l_user_get_equip_equip_error.Count >= G_CLIENT_DATA.instance.g_equip_max)
        {
            G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_equip_full);
            return;
        }

		// Only equip_join is cleared, and only when both equip_auto_no and the owning character
		// match; equip_char_id keeps the old owner.
		List<DB_user_get_equip> l_user_get_equip = dbManager.Query<DB_user_get_equip>("UPDATE user_get_equip SET equip_join = " + 0 + " WHERE equip_auto_no = " + equip_auto_no + " AND equip_char_id = " + a_char_no + "");
	}
	
	//아이템 판매
	public void update_equip_sell(string a_id, int equip_auto_no)
	{
		// The sell price comes from the master level of the item's equip_no, not from its upgrade
		// count; an equip_auto_no that no longer exists makes the [0] read throw before any gold
		// is paid.
		List<DB_user_get_equip> l_user_set_equip = dbManager.Query<DB_user_get_equip>("SELECT equip_no FROM user_get_equip WHERE equip_auto_no =" + equip_auto_no);
		
		List<DB_game_set_equip> l_game_set_equip = dbManager.Query<DB_game_set_equip>("SELECT equip_level FROM game_set_equip WHERE equip_no = " + l_user_set_equip[0].equip_no);

        int sum_coin = 0;

        // The price rises with level: 500, 1500, 3000, 10000, 50000 and 100000 for levels 0-5,
        // then 500000 from level 6. A level-3 item pays 10000, and a negative level matches no
        // branch and pays 0.
        if (l_game_set_equip[0].equip_level == 0)
            sum_coin = 500;
        else if (l_game_set_equip[0].equip_level == 1)
            sum_coin = 1500;
        else if (l_game_set_equip[0].equip_level == 2)
            sum_coin = 3000;
        else if (l_game_set_equip[0].equip_level == 3)
            sum_coin = 10000;
        else if (l_game_set_equip[0].equip_level == 4)
            sum_coin = 50000;
        else if (l_game_set_equip[0].equip_level == 5)
            sum_coin = 100000;
        else if (l_game_set_equip[0].equip_level >= 6)
            sum_coin = 500000;

        // Gold is credited before the row is deleted.
        List<DB_user_set> l_user_set_gold = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold = user_gold +" + sum_coin + "");

        // 판매
        List<DB_user_get_equip> l_user_remove_equip = dbManager.Query<DB_user_get_equip>("DELETE  FROM user_get_equip   WHERE equip_auto_no = " + equip_auto_no + "");
    }


    //아이템 판매 모두
    public void update_equip_allsell(string a_id, ArrayList a_equips, int a_sumCoast)
    {
        // Deletes each equip_auto_no in a_equips, then adds a_sumCoast once; the gold added is the
        // caller's total as given, not recomputed from the items.
        int get_equip = 0;
        
        for (int i = 0; i < a_equips.Count; i++)
        {
            // Convert.ToInt32 accepts any convertible boxed value, such as an int, a long or a
            // numeric string, unlike the direct (int) casts used elsewhere.
            get_equip = Convert.ToInt32(a_equips[i]);
            
            List<DB_user_get_equip> l_user_remove_equip_all = dbManager.Query<DB_user_get_equip>("DELETE FROM user_get_equip WHERE equip_auto_no = " + get_equip + "");
        }
        List<DB_user_set> l_user_set_gold_all = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_gold = user_gold +" + a_sumCoast + "");
    }


	//배틀 대결 리스트
	public JSONObject select_battle_choice_enemy(string a_id)
	{
		int i = 0;
		
		//json data clear
		m_json_get_vs_list.Clear ();
		
		// Copies every vs_set row into m_json_get_vs_list; the packed
		// vs_index_no_level_power_hp_def column is passed through exactly as stored.
		List<DB_vs_set> l_user_get_char = dbManager.Query<DB_vs_set>("SELECT vs_score,vs_id, vs_nick, vs_index_no_level_power_hp_def, vs_user_level, vs_win, vs_lose FROM vs_set");
		
		for(i=0; i < l_user_get_char.Count; i++)
		{
			JSONObject select_battle_char_json = new JSONObject(JSONObject.Type.ARRAY);
			select_battle_char_json.AddField("vs_score", l_user_get_char[i].vs_score);
			select_battle_char_json.AddField("vs_id", l_user_get_char[i].vs_id);
			select_battle_char_json.AddField("vs_nick", l_user_get_char[i].vs_nick);
			select_battle_char_json.AddField("vs_index_no_level_power_hp_def", l_user_get_char[i].vs_index_no_level_power_hp_def);
			select_battle_char_json.AddField("vs_user_level", l_user_get_char[i].vs_user_level);
			select_battle_char_json.AddField("vs_win", l_user_get_char[i].vs_win);
			select_battle_char_json.AddField("vs_lose", l_user_get_char[i].vs_lose);
			m_json_get_vs_list.Add(select_battle_char_json);
		}		
		
		return m_json_get_vs_list;
	}

    //배틀 결과
    public void update_battle_result(string a_id, int winlose)
    {
        ///////////////////////////////////////////////////////////
        //미션처리 (대결)
        ///////////////////////////////////////////////////////////

        if (!PlayerPrefs.HasKey("mission_battle"))
        {
            // Only the battle mission counter advances here, with the same rule as the other
            // counters: it starts at 1 and holds at -1.
            G_CLIENT_DATA.instance.getset_mission_battle = 1;
        }
        else if (G_CLIENT_DATA.instance.getset_mission_battle != -1)
        {
            G_CLIENT_DATA.instance.getset_mission_battle += 1;
        }
    }




    /////////////////////////////////////////////
    //기존 유저 스테이지 4-3 데이터 변경 처리
    /////////////////////////////////////////////
    public void init_stage_info_update()
    {
        // The PlayerPrefs key makes this patch run once, rewriting stage_reward1 of one
        // game_set_stage row in the "value,weight" format that update_game_end_reward parses.
        if (!PlayerPrefs.HasKey("stage_mod0912"))
        {
            //stage_reward1 =  로 나오는 내용 변경
            string change_stage_reward1 = "1200,700&30,100&31,60&9,140";

            List<DB_game_set_stageEnemy> l_mun_set_stage = dbManager.Query<DB_game_set_stageEnemy>("UPDATE game_set_stage SET  stage_reward1 =  \"" + change_stage_reward1 + "\" WHERE  rowid = 51  "); 


            // The key is written only after the UPDATE call returns, so an UPDATE that throws
            // leaves the patch to run again on the next call.
            PlayerPrefs.SetInt("stage_mod0912", 0);
        }
    }


    /////////////////////////////////////////////



	//처음시작 할 때 초기화
	public void init_user_first_game()
	{
		//모든 유닛 정보 초기화 => 캐릭터 기본 3개 지급
		List<DB_user_get_character> l_remove_char = dbManager.Query<DB_user_get_character>("DELETE FROM user_get_character  ");

		//모든 아이템 초기화
		List<DB_user_get_equip> l_remove_equip = dbManager.Query<DB_user_get_equip>("DELETE FROM user_get_equip  ");

        

        //기본 캐릭터 지급
        update_end_reward3(0, 1);
        // After wiping the owned characters and items, grants characters 0, 4 and 7 into formation
        // slots 1-3 through update_end_reward3. Each of these grants also advances the unit-get
        // mission and reports to the server. The user_set reset that follows then sets level 1,
        // stage 1 and the starting balances, and it does not touch the characters just granted.
        update_end_reward3(4, 2);
        update_end_reward3(7, 3);


        //시작 레벨 1로 초기화


        List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_exp =  \"" + 0 + "\", user_level =  \"" + 1 + "\", user_stage =  \"" + 1 + "\", user_sausage =  \"" + 31 + "\", user_candy =  \"" + 0 + "\", user_key =  \"" + 5 + "\", user_gold =  \"" + 0 + "\"");
	}


    //모든 캐릭터 지급
    public void init_user_allchar_game()
    {
        // Deleting the review key lets update_game_end_reward show the review popup again on the
        // next "1-10" clear.
        PlayerPrefs.DeleteKey("review");


        //시작 레벨 1로 초기화
        List<DB_user_set> l_user_set = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_exp =  \"" + 0 + "\", user_level =  \"" + 1 + "\", user_stage =  \"" + 100 + "\", user_sausage =  \"" + 500 + "\", user_candy =  \"" + 0 + "\", user_key =  \"" + 500 + "\", user_gold =  \"" + 10000000 + "\"");


        // Characters 0-15 are granted without wiping the table first, so any already owned take
        // the duplicate path and gain a card or a level instead of a new row. Only 0, 1 and 2 ask
        // for slots 1-3, and the slot applies to new rows only.
        update_end_reward3(0, 1);
        update_end_reward3(1, 2);
        update_end_reward3(2, 3);
        update_end_reward3(3, 0);
        update_end_reward3(4, 0);
        update_end_reward3(5, 0);
        update_end_reward3(6, 0);
        update_end_reward3(7, 0);
        update_end_reward3(8, 0);
        update_end_reward3(9, 0);
        update_end_reward3(10, 0);
        update_end_reward3(11, 0);
        update_end_reward3(12, 0);
        update_end_reward3(13, 0);
        update_end_reward3(14, 0);
        update_end_reward3(15, 0);

        //긴급패치

        update_end_reward2(0);
        // Items 0, 7, 14, 21 and 28 are inserted as new rows on every call, so repeated calls
        // stack copies.
        update_end_reward2(7);
        update_end_reward2(14);
        update_end_reward2(21);
        update_end_reward2(28);
    }



	//닉네임 변경
	public void update_nick(string a_id, string a_nick)
	{
		// Stores a_nick as given through a bound parameter; select_user_info base64-decodes this
		// column, so text that is not valid base64 reads back as "NICK".
		List<DB_user_set> l_user_set_char = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_nick =  ?", a_nick);
	}

	////////////////////////////////////////
	//서버에서 닉네임, 캔디 변경
	////////////////////////////////////////

	public void update_server_myInfo(string a_id, string a_candy, string a_nick, C_INFO.C_CHAP[] a_char)
	{

		//닉
		//캔디
		//캐릭 리스트
		//해당 캐릭터의 레벨

		List<DB_user_set> l_user_set_char = dbManager.Query<DB_user_set>("UPDATE user_set SET  user_nick =  ?, user_candy=  " + System.Convert.ToInt32(a_candy) + "", a_nick);


		// A server entry overwrites the local level and card count. EXP maps to char_card_get, and
		// a character missing locally is inserted with the server's level and count, unplaced.
		for(int i = 0; i < a_char.Length; i++)
		{
			// Server characters are matched one by one; ToInt32 on NUM, LV or EXP throws on
			// non-numeric text, as it does for candy in the UPDATE above. Unlike
			// update_end_reward3, these writes advance no mission counter and report nothing to
			// the server.
			List<DB_user_get_character> l_user_set_char1 = dbManager.Query<DB_user_get_character>("SELECT *  FROM user_get_character WHERE char_no = \"" + System.Convert.ToInt32(a_char[i].NUM) + "\"");

			if(l_user_set_char1.Count != 0)
			{
				List<DB_user_get_character> l_user_set_char2 = dbManager.Query<DB_user_get_character>("UPDATE user_get_character SET  char_level = " + System.Convert.ToInt32(a_char[i].LV) + ",char_card_get= " + System.Convert.ToInt32(a_char[i].EXP) + " WHERE char_no = " + System.Convert.ToInt32(a_char[i].NUM) + "");

			}
			else
			{
				// For a character missing locally, the stats still come from the master table;
				// only level and card count come from the server.
				List<DB_game_set_char> l_game_set_char = dbManager.Query<DB_game_set_char>("SELECT character_name, character_level, character_power, character_def, character_hp FROM game_set_character WHERE character_no = " + System.Convert.ToInt32(a_char[i].NUM));
			
				JSONObject character_get_json = new JSONObject(JSONObject.Type.ARRAY);
				character_get_json.AddField("character_name", l_game_set_char[0].character_name);
				character_get_json.AddField("character_level", l_game_set_char[0].character_level);
				character_get_json.AddField("character_power", l_game_set_char[0].character_power);
				character_get_json.AddField("character_def", l_game_set_char[0].character_def);
				character_get_json.AddField("character_hp", l_game_set_char[0].character_hp);
				
				byte[] utf8_bytes = Encoding.UTF8.GetBytes(l_game_set_char[0].character_name);
				string l_s_ency = System.Convert.ToBase64String(utf8_bytes);
				
				List<DB_user_get_character> l_char_new = dbManager.Query<DB_user_get_character>("INSERT INTO user_get_character (char_no,char_name,char_level,char_power,char_def,char_hp,char_join,char_card_get)  VALUES(" + System.Convert.ToInt32(a_char[i].NUM) 
				                                                                                                 + ",\"" + l_s_ency + "\"," + System.Convert.ToInt32(a_char[i].LV) + "," + character_get_json.GetField("character_power").i + "," + character_get_json.GetField("character_def").i + "," + character_get_json.GetField("character_hp").i + ",0," + System.Convert.ToInt32(a_char[i].EXP) + ")");


			}
        }
	}

    /// <summary>
    /// Egg cases 201-205 each draw uniformly from a fixed pool of three or four character numbers;
    /// 203, for example, picks 3, 5, 8 or 9 with 25% each. The pick goes through update_end_reward3
    /// with slot 0, so a duplicate adds cards or a level. Any other case returns -1 with nothing
    /// granted.
    /// </summary>
    public int on_egg_reward(int a_case)
    {
        ArrayList charactor_ids = new ArrayList();

		int char_id = 0;

        if(a_case == 201)
        {
            charactor_ids.Add(0);
            charactor_ids.Add(4);
			charactor_ids.Add(7);

			char_id = (int)charactor_ids[UnityEngine.Random.Range(0, charactor_ids.Count)];

        }
        else if(a_case == 202)
        {
            charactor_ids.Add(1);
            charactor_ids.Add(2);
			charactor_ids.Add(6);

			char_id = (int)charactor_ids[UnityEngine.Random.Range(0, charactor_ids.Count)];
		}
        else if(a_case == 203)
        {
            charactor_ids.Add(3);
            charactor_ids.Add(5);
            charactor_ids.Add(8);
			charactor_ids.Add(9);

			char_id = (int)charactor_ids[UnityEngine.Random.Range(0, charactor_ids.Count)];
        }
		else if(a_case == 204)
		{
			charactor_ids.Add(10);
			charactor_ids.Add(12);
			charactor_ids.Add(13);
			
			char_id = (int)charactor_ids[UnityEngine.Random.Range(0, charactor_ids.Count)];
		}
		else if(a_case == 205)
		{
			charactor_ids.Add(14);
			charactor_ids.Add(15);
			charactor_ids.Add(11);
			
			char_id = (int)charactor_ids[UnityEngine.Random.Range(0, charactor_ids.Count)];
		}
		else
		{
			return -1;
		}

										//여기에 캐릭터 지급

		update_end_reward3(char_id, 0);

		return char_id;
    }

	////////////////////////////////////////
	//특별보상 
	////////////////////////////////////////
	
	public void on_specail_reward(int a_case, int a_reward_index)
	{
		// Grants by pack (111-115) and tier (0-2). Sausages go through update_sausage with force
		// 1, so no cap applies, though test mode still substitutes the amount. Unknown pack or
		// tier values do nothing, and unlike update_special_pack2 no popup opens and no lobby
		// refresh is requested here.
		if(a_case == 111) //scv  리얼, 힐링쿠키, 돌멩이, 가방, 식물 아템 1개씩 지급(리얼)
		{
			switch(a_reward_index)
			{
			case 0:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 200, 1);
				break;
			case 1:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 300, 1);
                
                
                update_end_reward2(0);
                update_end_reward2(7);
                update_end_reward2(14);
                update_end_reward2(21);
                update_end_reward2(28);
                
                
                
                break;
			case 2:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
				
				
				update_end_reward2(2);
                update_end_reward2(9);
                update_end_reward2(16);
                update_end_reward2(23);
                update_end_reward2(30);
                
                
                break;
			}
		}
		else if(a_case == 112) //marine
		{
			
			switch(a_reward_index)
			{
			case 0:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 200, 1);
				break;
			case 1:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 300, 1);
				
				//리얼
				update_end_reward2(2);
                update_end_reward2(9);
                update_end_reward2(16);
                update_end_reward2(23);
                update_end_reward2(30);
                
                break;
			case 2:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
				
				//징거
				update_end_reward2(3);
                update_end_reward2(10);
                update_end_reward2(17);
                update_end_reward2(24);
                update_end_reward2(31);
                
                break;
			}
		}
		else if(a_case == 113) //dory
		{
			switch(a_reward_index)
			{
			case 0:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 200, 1);
				break;
			case 1:
				update_sausage(G_CLIENT_DATA.instance.getset_id, 300, 1);
				
				//징거
				update_end_reward2(3);
                update_end_reward2(10);
                update_end_reward2(17);
                update_end_reward2(24);
                update_end_reward2(31);
                
                break;
            case 2:
                update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
                
                //자루
                update_end_reward2(4);
                update_end_reward2(11);
                update_end_reward2(18);
                update_end_reward2(25);
                update_end_reward2(32);
                
                break;
            }
        }
        else if (a_case == 114) //hand
        {
            // Packs 114 and 115 give sausages only at tiers 0 and 1; tier 2 also adds five items
            // whose equip_no values step by 7.
            switch (a_reward_index)
            {
                case 0:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 300, 1);
                    break;
                case 1:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
                    break;
                case 2:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
                    
                    //거인
                    update_end_reward2(5);
                    update_end_reward2(12);
                    update_end_reward2(19);
                    update_end_reward2(26);
                    update_end_reward2(33);
                    
                    break;
            }
        }
        else if (a_case == 115) //silvess
        {
            switch (a_reward_index)
            {
                case 0:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 300, 1);
                    break;
                case 1:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 1000, 1);
                    break;
                case 2:
                    update_sausage(G_CLIENT_DATA.instance.getset_id, 500, 1);
                    //버섯
                    update_end_reward2(6);
                    update_end_reward2(13);
                    update_end_reward2(20);
                    update_end_reward2(27);
                    update_end_reward2(34);
                    break;
            }
        }
    }
}
