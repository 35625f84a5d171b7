/*
 * Fills the game's UI text from a comma-separated Resources text file named "language", taking one
 * column per line by a language index held in G_CLIENT_DATA. Awake claims the static instance if
 * it is free, sets the index from the device language when no "langauge" PlayerPrefs key exists,
 * loads the file, then calls draw_menu_language. That method also switches the shop price labels
 * between won and dollar text and shows m_obj_kakao only for index 0. Each row's text ends up
 * either in a UILabel's text or in a public string field that no label here is set from.
 */
using UnityEngine;

public class G_LANGUAGE : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake; the first instance keeps it, because later instances only assign
    /// it while it is null or destroyed.
    /// </summary>
    static public G_LANGUAGE instance;
    /// <summary>
    /// Activated by draw_menu_language only when the language index is 0, and deactivated for every
    /// other index.
    /// </summary>
    public GameObject m_obj_kakao;

    /// <summary>
    /// Loaded from Resources in Awake; only its text is used afterwards.
    /// </summary>
    TextAsset m_txt_txtFile;
    /// <summary>
    /// Holds the whole text of the language file, not a path; draw_menu_language re-splits it on
    /// every call, so it must be set before that method runs.
    /// </summary>
    string m_txt_fileFullPath;
    /// <summary>
    /// One entry per line of the language file, rebuilt on each draw_menu_language call; row 0 is
    /// never read and rows 1 to 93 feed the fields below, so the file needs at least 94 lines.
    /// </summary>
    public string[] menuList;
    /// <summary>
    /// Rows 1 to 6 fill these six menu labels in declaration order.
    /// </summary>
    public UILabel          m_label_menu_char;
    public UILabel          m_label_menu_equip;
    public UILabel          m_label_menu_shop;
    public UILabel          m_label_menu_mission;
    public UILabel          m_label_menu_guild;
    public UILabel          m_label_menu_adventure;
    /// <summary>
    /// Every element of an array label field gets the same text from one row: m_label_menu_equip_up
    /// from row 7, m_label_menu_equip_sell from row 8, m_label_auto_play from row 14,
    /// m_label_go_main from row 16.
    /// </summary>
    public UILabel[]        m_label_menu_equip_up;
    public UILabel[]        m_label_menu_equip_sell;
    public UILabel          m_label_menu_equip_success_per;
    public UILabel          m_label_menu_equip_gold;
    public UILabel          m_label_menu_equip_allsell;
    public UILabel          m_label_menu_equip_install;
    public UILabel          m_label_menu_equip_uping;
    public UILabel[]        m_label_auto_play;
    public UILabel          m_label_start;
    public UILabel[]        m_label_go_main;
    public UILabel          m_label_map_choice;
    public UILabel          m_label_continue;
    public UILabel          m_label_replay;
    public UILabel          m_label_next;
    public UILabel          m_label_click_char_pos;
    public UILabel          m_label_mission_adventure;

    /// <summary>
    /// String fields take their row's text, but no label in this class is set from them; rows are
    /// not read in declaration order, for example m_string_candy_buy comes from row 48.
    /// </summary>
    public string           m_string_sell_gold_get;
    public string           m_string_item_install;
    public string           m_string_real_buy;
    public string           m_string_candy_buy;
    

    public UILabel          m_label_mission_login;
   
    public UILabel          m_label_mission_vs;

    public UILabel          m_label_mission_equip;

    public UILabel          m_label_mission_char;

    public string           m_string_no_buy;
    public string           m_string_6time;

    public UILabel          m_label_vs_find;
    public UILabel          m_label_vs;
    public UILabel          m_label_reward_vs;
    public UILabel          m_label_reset_vs;

    public string           m_string_levelup_gold;
	public string 			m_string_levelup_candy;
     public string           m_string_levelup_sossage;
    public string           m_string_sossage_get;

    public string           m_string_sossage_short;

    public string           m_string_key_ok;

    public string           m_string_special_ok;

    public string           m_string_bring_ok;   

    public string           m_string_equip_full;

    public string           m_string_mission_reward_ok;

    public string           m_string_quit;

    //중첩된 캐릭터 획득 스트링.    
    public string           m_string_get_char;

    //팩지 
    public string           m_string_pack_buy;

    //금화 
    public string           m_string_gold_buy;

    //광고 버프 알림 메세지 
    public string           m_string_ad_def;
    public string           m_string_ad_speed;
    public string           m_string_ad_attack;
    public string           m_string_ad_sossage;
            
    public string           m_string_buy_sossage;

    public string           m_string_no_key;

    public string           m_string_full_equip;

    public string           m_string_no_sossage;

    public string           m_string_go_equip;

     public string           m_string_no_gold;

     public string           m_string_check_internet;

     public string           m_string_stage_clear;

     public string           m_string_no_candy;

     public string           m_string_no_cash;

     public string           m_string_buy_ok;

     public string           m_string_already_get;

     public string           m_string_today_get;

     public string           m_string_already_nick;

     public string           m_string_def_version;

     public string           m_string_no_internet;

     public string           m_string_vs_data_x;

     public string           m_string_ad_no_more;

     public string           m_string_ad_view_def;
     public string           m_string_ad_view_speed;
     public string           m_string_ad_view_attack;
     public string           m_string_ad_view_sossage;    

     public string           m_string_ad_no_view;

     public string           m_string_ad_fail;

     public UILabel          m_label_tutorial_congraturation;

     public UILabel          m_label_tutorial_nick;

     public UILabel          m_label_tutorial_kind;

     public UILabel          m_label_tutorial_team;

     public UILabel          m_label_tutorial_equip;

     public UILabel          m_label_tutorial_shop;

     public UILabel          m_label_tutorial_menu_click;

     public UILabel          m_label_tutorial_island_click;

     public UILabel          m_label_tutorial_stage_click;

     public UILabel          m_label_tutorial_stage2_click;

     public UILabel          m_label_tutorial_joystic;

     public UILabel          m_label_tutorial_attack_click;

     public UILabel          m_label_tutorial_change;

     public UILabel          m_label_tutorial_auto;

     public UILabel          m_label_tutorial_bye;

     /// <summary>
     /// Six price labels, indices 0 to 5, all written by draw_menu_language; an array with fewer
     /// elements throws IndexOutOfRangeException there.
     /// </summary>
     public UILabel[] m_label_wonCoast;
     
    void Awake()
    {
        
        // Unity's bool conversion of a UnityEngine.Object is false when it is null or destroyed,
        // so a second G_LANGUAGE leaves the existing instance in place but still runs the rest of
        // its own Awake.
        if (instance == false)
            instance = this;

        // The index is derived from the device language only when nothing is stored under the
        // "langauge" key; otherwise the value already in G_CLIENT_DATA is used unchanged.
        if (!PlayerPrefs.HasKey("langauge"))
        {
            // G_CLIENT_DATA.instance must already be assigned or this throws;
            // Application.systemLanguage.ToString() gives enum names such as "Korean" or
            // "ChineseTraditional", and a device set to French maps to 1.
            G_CLIENT_DATA.instance.getset_langauge = language_parse(Application.systemLanguage.ToString());
           
        }
        // Resources.Load returns null when no asset named "language" is in a Resources folder, and
        // reading .text on the next line then throws a NullReferenceException.
        m_txt_txtFile = (TextAsset)Resources.Load("language");
        m_txt_fileFullPath = m_txt_txtFile.text;

        // Text is applied already in Awake, so every UILabel and GameObject field used by
        // draw_menu_language must be assigned in the Inspector before this object wakes.
        draw_menu_language();
    }

    void Start()
    {

    }
    /// <summary>
    /// Maps a SystemLanguage name to the column index used in each line of the language file:
    /// Korean 0, English 1, Chinese 2 (ChineseSimplified and ChineseTraditional too), Japanese 3,
    /// Vietnamese 4, Indonesian 5. Any other name falls back to 1, so unlisted languages read English.
    /// </summary>
    public int language_parse(string a_language)
    {

        
        // Every branch below assigns language, so this starting value is never the one returned.
        int language = 0;
        // Matches are exact, case-sensitive comparisons against the enum names.
        if (a_language == "Korean")
        {
          language = 0;
        }
        else if (a_language == "English")
        {
            language = 1;
        }
        else if (a_language == "Chinese" || a_language == "ChineseSimplified" || a_language == "ChineseTraditional")
        {
            language = 2;
        }
        else if (a_language == "Japanese")
        {
            language = 3;
        }
        else if (a_language == "Vietnamese")
        {
            language = 4;
        }
        else if (a_language == "Indonesian")
        {
            language = 5;
        }
        else
        {
            language = 1;
        }
         
        return language;
    }

    /// <summary>
    /// Reapplies all text for the current G_CLIENT_DATA.instance.getset_langauge, so calling it
    /// again after that index changes redraws every label and string; it needs Awake to have loaded
    /// the file first.
    /// </summary>
    public void draw_menu_language()
    {

        // Index 0 gets won prices and shows m_obj_kakao; every other index, including the fallback
        // 1, gets dollar prices and hides it. The [FFF800FF]…[-] wrapper is NGUI color markup that
        // tints only the currency symbol.
        if (G_CLIENT_DATA.instance.getset_langauge == 0) {

            m_label_wonCoast[0].text = "[FFF800FF]￦[-] 1100";
            m_label_wonCoast[1].text = "[FFF800FF]￦[-] 3300";
            m_label_wonCoast[2].text = "[FFF800FF]￦[-] 11000";
            m_label_wonCoast[3].text = "[FFF800FF]￦[-] 33000";
            m_label_wonCoast[4].text = "[FFF800FF]￦[-] 55000";
            m_label_wonCoast[5].text = "[FFF800FF]￦[-] 99000";
            m_obj_kakao.SetActive(true);

        } else {
            m_label_wonCoast[0].text = "[FFF800FF]$[-]  0.99";
            m_label_wonCoast[1].text = "[FFF800FF]$[-]  2.99";
            m_label_wonCoast[2].text = "[FFF800FF]$[-]  9.99";
            m_label_wonCoast[3].text = "[FFF800FF]$[-] 29.99";
            m_label_wonCoast[4].text = "[FFF800FF]$[-] 49.99";
            m_label_wonCoast[5].text = "[FFF800FF]$[-] 89.99";
            m_obj_kakao.SetActive(false);
        }


        // Splitting only on '\n' keeps every other character of each line, and an empty trailing
        // line still counts as an entry.
        menuList = m_txt_fileFullPath.Split('\n'); //모든 라인을 읽어옴
        // Each row is split on commas and the field at the language index is taken, so a
        // translation cannot contain a comma and each row needs at least index+1 fields; for the
        // row "A,B,C,D" and index 2 the text is "C", while a two-field row throws for any index
        // above 1.
        m_label_menu_char.text = menuList[1].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_equip.text = menuList[2].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_shop.text = menuList[3].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_mission.text = menuList[4].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_guild.text = menuList[5].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_adventure.text = menuList[6].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        

        for (int i = 0; i < m_label_menu_equip_up.Length; i++)
        {
            // Split runs again for each element and yields the same string each time.
            m_label_menu_equip_up[i].text = menuList[7].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        }

        for (int i = 0; i < m_label_menu_equip_sell.Length; i++)
        {
            m_label_menu_equip_sell[i].text = menuList[8].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        }

        // Rows 9 to 13 fill the five single equip labels.
        m_label_menu_equip_success_per.text = menuList[9].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_equip_gold.text = menuList[10].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_equip_allsell.text = menuList[11].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_equip_install.text = menuList[12].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_menu_equip_uping.text = menuList[13].Split(',')[G_CLIENT_DATA.instance.getset_langauge];


        for (int i = 0; i < m_label_auto_play.Length; i++)
        {
            m_label_auto_play[i].text = menuList[14].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        }

        // Row 15 is the start label, row 17 map choice, rows 18 to 20 continue, replay and next,
        // row 21 the character position prompt.
        m_label_start.text = menuList[15].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        for (int i = 0; i < m_label_go_main.Length; i++)
        {
            m_label_go_main[i].text = menuList[16].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        }
        m_label_map_choice.text = menuList[17].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_continue.text = menuList[18].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_replay.text = menuList[19].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_next.text = menuList[20].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_click_char_pos.text = menuList[21].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        // Rows 22 to 24 go to string fields, then rows 25 to 29 go back to mission labels, with
        // row 26 feeding m_label_mission_adventure, which is declared among the menu labels.
        m_string_sell_gold_get = menuList[22].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_item_install = menuList[23].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_real_buy = menuList[24].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_mission_login.text = menuList[25].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_mission_adventure.text = menuList[26].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_mission_vs.text = menuList[27].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_mission_equip.text = menuList[28].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_mission_char.text = menuList[29].Split(',')[G_CLIENT_DATA.instance.getset_langauge];



        // Rows 30 and 31 fill string fields only.
        m_string_no_buy = menuList[30].Split(',')[G_CLIENT_DATA.instance.getset_langauge];


        m_string_6time = menuList[31].Split(',')[G_CLIENT_DATA.instance.getset_langauge];


        // Rows 32 to 35 fill the four VS labels.
        m_label_vs_find.text = menuList[32].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_vs.text = menuList[33].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_reward_vs.text = menuList[34].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        m_label_reset_vs.text = menuList[35].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        
        // Rows 36 through 78 fill only string fields, one row each in the order written.
        m_string_levelup_gold = menuList[36].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_levelup_candy = menuList[37].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_levelup_sossage = menuList[38].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_sossage_get = menuList[39].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_sossage_short = menuList[40].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_key_ok = menuList[41].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_special_ok = menuList[42].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_bring_ok = menuList[43].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_equip_full = menuList[44].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_mission_reward_ok = menuList[45].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_quit = menuList[46].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_get_char = menuList[47].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_candy_buy = menuList[48].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_pack_buy = menuList[49].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_gold_buy = menuList[50].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_def = menuList[51].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_speed = menuList[52].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_attack = menuList[53].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_sossage = menuList[54].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_buy_sossage = menuList[55].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_key = menuList[56].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_full_equip = menuList[57].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_sossage = menuList[58].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_go_equip = menuList[59].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_gold = menuList[60].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_check_internet = menuList[61].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_stage_clear = menuList[62].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_candy = menuList[63].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_cash = menuList[64].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_buy_ok = menuList[65].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_already_get = menuList[66].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_today_get = menuList[67].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_already_nick = menuList[68].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_def_version = menuList[69].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_no_internet = menuList[70].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        
        m_string_vs_data_x = menuList[71].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

         m_string_ad_no_more = menuList[72].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_view_def = menuList[73].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_view_speed = menuList[74].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_view_attack = menuList[75].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_view_sossage = menuList[76].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_no_view = menuList[77].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_string_ad_fail = menuList[78].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        // Rows 79 to 93 fill the tutorial labels; row 93 is the last row read.
        m_label_tutorial_congraturation.text = menuList[79].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_nick.text = menuList[80].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_kind.text = menuList[81].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_team.text = menuList[82].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_equip.text = menuList[83].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_shop.text = menuList[84].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_menu_click.text = menuList[85].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_island_click.text = menuList[86].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_stage_click.text = menuList[87].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_stage2_click.text = menuList[88].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_joystic.text = menuList[89].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_attack_click.text = menuList[90].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_change.text = menuList[91].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_auto.text = menuList[92].Split(',')[G_CLIENT_DATA.instance.getset_langauge];

        m_label_tutorial_bye.text = menuList[93].Split(',')[G_CLIENT_DATA.instance.getset_langauge];
        
    }
}
