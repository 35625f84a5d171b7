using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class G_HTTP : MonoBehaviour
{
    public static G_HTTP instance;
    bool network_peer;
    float t = 0f; //네트워크 체크 타이머
    float t1 = 20f;
    float r = 600f; //공지 체크 타이머
    float r1 = 600f;



    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }
    public void vs_rank(int a_league_kind)
    {
        StartCoroutine("send_vs_rank", a_league_kind);
    }
    public void vs_winlose(int a_winlose)
    {
        StartCoroutine("send_vs_winlose", a_winlose);
    }
    public void vs_find(int a_case)
    {
        StartCoroutine(send_vs_find(a_case));
    }
    public void vs_score()
    {
        StartCoroutine("send_vs_score");
    }
    public void vs_myPower()
    {
        StartCoroutine("send_vs_myPower_update");
    }
    public void myInfo()
    {
        StartCoroutine("get_myInfo");
    }
    public void myCharacter(string a_char_no,string a_level,string a_exp)
    {
        StartCoroutine(send_myCharacter(a_char_no, a_level, a_exp));
    }
    public void buy_Item(int a_item_case,int a_item_count)
    {
        StartCoroutine(send_buy_Item(a_item_case, a_item_count));

    }
    public void check_nick(string a_nick)
    {
        StartCoroutine("send_check_nick", a_nick);
    }
    public void join()
    {
        StartCoroutine("send_join");
    }
    public void login()
    {
        StartCoroutine("send_login");
    }
    public void vs_view_enemy(string a_nick)
    {
        StartCoroutine("send_vs_view_enemy", a_nick);
    }
    void Update()
    {
        if (network_peer)
        {
            t += Time.deltaTime;

            if (t > t1)
            {
                check_internet();
                t = 0f;
            }
        }

        r += Time.deltaTime;

        if (r > r1)
        {
            StartCoroutine(send_notice());
            r = 0f;
        }

    }

    IEnumerator send_notice()
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "notice.php";
        WWW www = new WWW(url);


        while (!www.isDone && www.error == null)
            yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "1":
                    if (G_CLIENT_DATA.instance.getset_langauge == 0)
                    {
                        G_POPUP.instance.pop_notice_ok_open("약 30분간 서버 점검을 진행합니다.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 1)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Check the server for about 30 minutes.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 2)
                    {
                        G_POPUP.instance.pop_notice_ok_open("检查服务器大约30分钟。");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 3)
                    {
                        G_POPUP.instance.pop_notice_ok_open("サーバーを約30分間点検してください。");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 4)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Kiểm tra máy chủ trong khoảng 30 phút.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 5)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Periksa server sekitar 30 menit.");
                    }
                    else
                    {
                        G_POPUP.instance.pop_notice_ok_open("Check the server for about 30 minutes.");
                    }
                    break;
                case "2":
                    if (G_CLIENT_DATA.instance.getset_langauge == 0)
                    {
                        G_POPUP.instance.pop_notice_ok_open("약 60분간 서버 점검을 진행합니다.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 1)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Check the server for about 60 minutes.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 2)
                    {
                        G_POPUP.instance.pop_notice_ok_open("检查服务器大约60分钟。");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 3)
                    {
                        G_POPUP.instance.pop_notice_ok_open("サーバーを約60分間点検してください。");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 4)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Kiểm tra máy chủ trong khoảng 60 phút.");
                    }
                    else if (G_CLIENT_DATA.instance.getset_langauge == 5)
                    {
                        G_POPUP.instance.pop_notice_ok_open("Periksa server sekitar 60 menit.");
                    }
                    else
                    {
                        G_POPUP.instance.pop_notice_ok_open("Check the server for about 60 minutes.");
                    }
                    break;
            }
        }
    }

    public void check_internet()
    {
        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_check_internet);
        G_POPUP.instance.pop_close_roading();
        reset_internet();
        StopAllCoroutines();
    }

    public void reset_internet()
    {
        network_peer = false;
        t = 0f;
    }

    IEnumerator send_vs_rank(int a_league_kind)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "rank.php?";
        WWWForm form = new WWWForm();

        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);

        int legue_data = 0;
        if (a_league_kind == 1)//잉여킹
        {
            legue_data = 0;
        }
        else //일꾼
        {
            legue_data = 1;
        }

        form.AddField("LEAGUE", legue_data);

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_VS myObject = new C_VS();
            myObject = JsonUtility.FromJson<C_VS>(www.text);
            int my_rank = myObject.MYRANK;
            string my_score = myObject.MYSCORE;
            string my_nick = myObject.MYNICK;
            C_VS.ARANK[] my_Rank = myObject.RANK;

            G_INIT.instance.init_battle_ranking(a_league_kind, my_rank, my_score, my_nick, my_Rank);
        }

    }

    IEnumerator send_vs_view_enemy(string a_ncik)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "userwarinfo.php?";
        WWWForm form = new WWWForm();

        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(a_ncik);
        string encodedNick = System.Convert.ToBase64String(IDEncoding);
        form.AddField("NICK", encodedNick);

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_VS_ENEMYINFO myObject = new C_VS_ENEMYINFO();
            myObject = JsonUtility.FromJson<C_VS_ENEMYINFO>(www.text);
            string my_Info = myObject.INFO;

            G_INIT.instance.init_battle_enemy_info(my_Info);
        }

    }


    IEnumerator send_vs_score()
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "score.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);


        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_VS_SC_MYINFO myObject = new C_VS_SC_MYINFO();
            myObject = JsonUtility.FromJson<C_VS_SC_MYINFO>(www.text);
            string my_nick = myObject.NICK;
            string my_score = myObject.SCORE;


            G_INIT.instance.init_battle_myInfo(my_nick, my_score);
        }

    }

    IEnumerator send_vs_winlose(int a_winlose)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "winlose.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("MYID",encodedID);
        form.AddField("YOUID", G_CLIENT_DATA.instance.g_vs_user_nick);
        form.AddField("WINLOSE", a_winlose);


        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "0":
                    //현재 나의 데이터 로컬 동기화
                    G_DB.instance.update_battle_result(G_CLIENT_DATA.instance.getset_id, a_winlose);
                    break;
                case "-1":

                    break;
                case "-2":

                    break;
            }


        }

    }

    IEnumerator send_vs_find(int a_case)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "search.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);
        int myCandy =  System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_candy").i);

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_VS myObject = new C_VS();
            myObject = JsonUtility.FromJson<C_VS>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "0":
                    {
                        string my_id = myObject.MYID;
                        string my_nick = myObject.MYNICK;
                        string my_info = myObject.MYINFO;
                        string you_id = myObject.YOUID;
                        string you_nick = myObject.YOUNICK;
                        string you_info = myObject.YOUINFO;
                        G_CLIENT_DATA.instance.g_vs_user_nick = you_nick;
                        G_INIT.instance.init_battle_enemy_character(you_info);
                        G_CLIENT_DATA.instance.g_vs_user_info = you_info;
                    }
                    break;
                default:
                   
                    {
                        G_POPUP.instance.pop_notice_ok_open("ERROR CODE: " + result);

                    }
                    break;
            }


        }

    }

    IEnumerator send_vs_myPower_update()
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url +"war.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);
        form.AddField("INFO", G_INIT.instance.init_my_vs_info());

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "0":

                    break;
                case "-1":

                    break;             
            }


        }

    }


    IEnumerator get_myInfo()
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "Member_Info.php";

        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);


        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_INFO myObject = new C_INFO();
            myObject = JsonUtility.FromJson<C_INFO>(www.text);
            string result = myObject.ErrorCode;
           if (result == "0")
            {
                

                string user_nick =  myObject.NICK;
                string user_gem = myObject.GEM;

                C_INFO.C_CHAP[] myChap = myObject.CHAP;
                

                byte[] NickDecodedBytes = System.Convert.FromBase64String(user_nick);
                string user_nick_decoded = System.Text.Encoding.UTF8.GetString(NickDecodedBytes);

                byte[] bytesForEncoding = System.Text.Encoding.UTF8.GetBytes(user_nick_decoded);
                string encodedNick = System.Convert.ToBase64String(bytesForEncoding) ;

                G_DB.instance.update_server_myInfo(G_CLIENT_DATA.instance.getset_id, user_gem, encodedNick, myChap);
                G_CLIENT.instance.send_cs_login();


            }
            else
            {
                G_POPUP.instance.pop_notice_ok_open("INFO RESULT ERROR " + result);
            }
           
        }

    }


    IEnumerator send_myCharacter(string a_num, string a_lv, string a_exp)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "Chapter.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);
        form.AddField("NUM", a_num);
        form.AddField("LV", a_lv);
        form.AddField("EXP", a_exp);

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "0":
                    myInfo();
                    break;
                case "-1":
                    break;
                case "-2":
                    break;
                case "-3":
                    break;
                case "-4":
                    break;
                case "-5":
                    break;
                default:
                    {
                        G_POPUP.instance.pop_notice_ok_open("ERROR : "+result);
                    }
                    break;
            }

        }
    }

    IEnumerator send_buy_Item(int a_item_case, int a_item_count)
    {
        //해당 아이템의 구매조건
        if (!InternetStatus())
        {

            yield break;
        }
        if (calc_stage(a_item_case) != 0)
        {       
            G_POPUP.instance.pop_close_roading();
            G_POPUP.instance.pop_notice_ok_open("" + calc_stage(a_item_case) + G_LANGUAGE.instance.m_string_stage_clear);
            G_POPUP.instance.pop_close_roading();
            yield break;
        }

        int myCandy = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_candy").i);

		//광고 보고 구매시 사탕 체크 안함
		if (!(a_item_case >= 161 && a_item_case <= 165)) {
			//캔디 체크
			if (calc_candy (a_item_case, myCandy) == false) {	
				G_POPUP.instance.pop_close_roading ();

				if (a_item_case >= 101 && a_item_case <= 105) {
					G_POPUP.instance.pop_notice_ok_open (G_LANGUAGE.instance.m_string_no_cash);
				} else {
					G_POPUP.instance.pop_notice_ok_open (G_LANGUAGE.instance.m_string_no_candy);
				}


				G_POPUP.instance.pop_close_roading ();
				yield break;
			}
		}

        string url = G_CLIENT_DATA.instance.g_url + "Item_Buy.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);
        form.AddField("ID", encodedID);
        form.AddField("IDX", a_item_case.ToString());
        form.AddField("GEM", myCandy.ToString());
        form.AddField("ETC", "GOLD:"+ G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_gold").i.ToString()+" , SOUSAGE:" + G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_sausage").i.ToString());

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;

            switch (result)
            {
                case "0":

                    //서버 업데이트
                    myInfo();//캔디(프리미엄임) 개수 업데이트

                    //에그 아이템
                    if (a_item_case >= 201 && a_item_case <= 205)
                    {
                        //랜덤 가챠 결과
                        int reult = G_DB.instance.on_egg_reward(a_item_case);                     
                        G_POPUP.instance.on_egg_effect_play(reult, a_item_case);

                    }
                    //팩 아이템
                    if (a_item_case >= 111 && a_item_case <= 115)
                    {
                        G_DB.instance.update_special_pack2(a_item_case);

                    }
                    //패치 아이템
                    if (a_item_case >= 141 && a_item_case <= 143)
                    {
                        int mine_result = 0;
                        if (a_item_case == 141)
                        {
                            mine_result = 100;
                        }
                        else if (a_item_case == 142) {
                            mine_result = 200;
                        }
                        else if (a_item_case == 143) {
                            mine_result = 300;
                        }
                        G_POPUP.instance.pop_close_roading();
                    }

                    //닭갈비 부위
                    if (a_item_case >= 211 && a_item_case <= 216)
                    {
                        G_DB.instance.update_end_reward1(a_item_count);
                        G_POPUP.instance.pop_close_roading();
                        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_buy_ok);
                    }

                    if (a_item_case >= 221 && a_item_case <= 224)
                    {
                        G_DB.instance.update_sausage(G_CLIENT_DATA.instance.getset_id, a_item_count, 1);
                        G_POPUP.instance.pop_close_roading();
                        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_buy_ok);

                    }

                    if (a_item_case >= 101 && a_item_case <= 105)
                    {
                        StartCoroutine("get_myInfo");
                        G_POPUP.instance.pop_close_roading();
                        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_buy_ok);

                    }

					if (a_item_case >= 161 && a_item_case <= 165)
					{
						StartCoroutine("get_myInfo");
						G_POPUP.instance.pop_close_roading();
						//광고 보고 보상
						G_POPUP.instance.on_pop_ad_reward2(a_item_case);
						
					}


                    if (a_item_case == 231)
                    {
                        StartCoroutine("get_myInfo");
                        vs_find(1);

                    }

                    if (a_item_case == 151)
                    {
                        G_DB.instance.update_special_event();
                    }

                    if (a_item_case >= 121 && a_item_case <= 124)
                    {
                        switch (a_item_case)
                        {
                            case 121:
                                G_CLIENT_DATA.instance.getset_mission_adventure = -1;
                                break;
                            case 122:
                                G_CLIENT_DATA.instance.getset_mission_battle = -1;
                                break;
                            case 123:
                                G_CLIENT_DATA.instance.getset_mission_equip_levelup = -1;
                                break;
                            case 124:
                                G_CLIENT_DATA.instance.getset_mission_unit_get = -1;
                                break;
                        }
                        G_POPUP.instance.pop_close_roading();
                        G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_mission_reward_ok);
                    }
                    
                    G_CLIENT.instance.send_cs_login();

                    break;
                case "-1":
                    G_POPUP.instance.pop_notice_ok_open("-1 ERROR");
                    break;
                case "-2":
                    G_POPUP.instance.pop_notice_ok_open("-2 ITEM INDEX ERROR");
                    break;
                case "-3":
                    G_POPUP.instance.pop_notice_ok_open("-3 ID ERROR");
                    break;
                case "-4":
                    G_POPUP.instance.pop_notice_ok_open("-4 ID ERROR");
                    break;
                case "-5":
                    G_POPUP.instance.pop_notice_ok_open("-5 ITEM ERROR");
                    break;
                case "-8":
                    G_POPUP.instance.pop_notice_ok_open("-8 CANDY ERROR");
                    break;

                case "-9":
                    G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_already_get);
                    break;

                case "-10":
                    G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_today_get);
                    break;

                default:
                    {
                        G_POPUP.instance.pop_notice_ok_open("ERROR :"+result);
                    }
                    break;
            }

        }
        G_CLIENT.instance.send_cs_login();
    }

    public int calc_stage(int a_item_case)
    {
        //해당 아이템의 구매조건
        int return_value = 0;

        if (a_item_case >= 201 && a_item_case <= 205)
        {
            if (a_item_case == 201)
            {
                return_value = 0;
            }
            else if (a_item_case == 202)
            {
                int stae_data = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_stage").i);

                if (stae_data <= 20)
                {
                    return_value = 2;
                }
            }
            else if (a_item_case == 203)
            {
                int stae_data = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_stage").i);

                if (stae_data <= 40)
                {
                    return_value = 4;
                }
            }
            else if (a_item_case == 204)
            {
                int stae_data = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_stage").i);

                if (stae_data <= 60)
                {
                    return_value = 6;
                }
            }
            else if (a_item_case == 205)
            {
                int stae_data = System.Convert.ToInt32(G_CLIENT_DATA.instance.g_json_user_get_info[0].GetField("user_stage").i);

                if (stae_data <= 80)
                {
                    return_value = 8; //80단계
                }
            }

        }

        return return_value;

    }


    public bool calc_candy(int a_item_case, int a_candy)
    {
        //해당 아이템의 구매조건
        bool return_value = false;


        //계란 구매
        if (a_item_case >= 201 && a_item_case <= 205)
        {
            if (a_item_case == 201)
            {
                int candy = 50;
                if (a_candy >= candy)
                {
                    return_value = true;
                }
                else
                {
                    return_value = false;
                }

            }
            else if (a_item_case == 202)
            {
                int candy = 150;
                if (a_candy >= candy)
                {
                    return_value = true;
                }
                else
                {
                    return_value = false;
                }
            }
            else if (a_item_case == 203)
            {
                int candy = 200;
                if (a_candy >= candy)
                {
                    return_value = true;
                }
                else
                {
                    return_value = false;
                }

            }
            else if (a_item_case == 204)
            {
                int candy = 300;
                if (a_candy >= candy)
                {
                    return_value = true;
                }
                else
                {
                    return_value = false;
                }

            }
            else if (a_item_case == 205)
            {
                int candy = 400;
                if (a_candy >= candy)
                {
                    return_value = true;
                }
                else
                {
                    return_value = false;
                }

            }

        }

        //팩 구매

        if (a_item_case >= 111 && a_item_case <= 115)
        {
            if (G_CLIENT_DATA.instance.g_b_serviceVer)
            {
                return_value = true;
            }
            else
            {
                return_value = false;
            }

        }


        //닭갈비 구매
        if (a_item_case >= 211 && a_item_case <= 216)
        {
                if (a_item_case == 211)
                {
                    int candy = 125;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 212)
                {
                    int candy = 250;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }
                }
                else if (a_item_case == 213)
                {
                    int candy = 750;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 214)
                {
                    int candy = 1250;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 215)
                {
                    int candy = 1750;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 216)
                {
                    int candy = 2500;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }

        }

        //닭갈비 구매 소시지
        if (a_item_case >= 221 && a_item_case <= 224)
        {

            {
                if (a_item_case == 221)
                {
                    int candy = 125;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 222)
                {
                    int candy = 300;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }
                }
                else if (a_item_case == 223)
                {
                    int candy = 450;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }
                else if (a_item_case == 224)
                {
                    int candy = 800;
                    if (a_candy >= candy)
                    {
                        return_value = true;
                    }
                    else
                    {
                        return_value = false;
                    }

                }

               
            }

        }



		if (a_item_case >= 101 && a_item_case <= 105)
		{
			if (G_CLIENT_DATA.instance.g_b_serviceVer)
			{
				return_value = true;
			}
			else
			{
				return_value = false;
			}
		}

		//에그 5회 떄리기
		if (a_item_case == 231)
		{
			if (a_item_case == 231)
			{

				int candy = 5;
				if (a_candy >= candy)
				{
					return_value = true;
				}
				else
				{
					return_value = false;
				}

			}
		}

		//이벤트 패키지
		if (a_item_case == 151)
		{
			return_value = true;
		}


		//미션 감자 획득
		if (a_item_case >= 121 && a_item_case <= 124)
		{
			return_value = true;
		}

		//미션 팩 획득
		if (a_item_case >= 141 && a_item_case <= 143)
		{
			return_value = true;
		}	


		return return_value;
    }





    IEnumerator send_check_nick(string a_nick)
    {
        if (!InternetStatus())
        {

            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "nick.php?";
        WWWForm form = new WWWForm();
        byte[] IDEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedID = System.Convert.ToBase64String(IDEncoding);

        byte[] NickEncoding = System.Text.Encoding.UTF8.GetBytes(a_nick);
        string encodedNick = System.Convert.ToBase64String(NickEncoding);

        form.AddField("ID", encodedID);
        form.AddField("NICK", encodedNick);

        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {


            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;
            switch (result)
            {
                case "0":
                    G_CLIENT.instance.send_cs_user_nick(G_CLIENT_DATA.instance.getset_id, encodedNick);
                    G_CLIENT.instance.send_cs_login();
                    myInfo();
                    V_TUTORIAL.instance.on_tutorial_true();
                    G_POPUP.instance.pop_close();
                    break;
                case "-1":
                    G_CLIENT.instance.send_cs_user_nick(G_CLIENT_DATA.instance.getset_id, encodedNick);
                    G_CLIENT.instance.send_cs_login();
                    myInfo();
                    V_TUTORIAL.instance.on_tutorial_true();
                    G_POPUP.instance.pop_close();
                    break;
                case "-2":
                    G_POPUP.instance.obj_pop[15].transform.Find("TEXT").transform.GetComponent<UILabel>().text
                        = "닉네임이 이미사용중입니다." + "\n" +
                          "다른 닉네임을 사용해 주세요.";
                    break;

            }

        }

    }

    //계정 생성
    IEnumerator send_join()
    {
        if (!InternetStatus())
        {
            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "join.php?";
        WWWForm form = new WWWForm();
        byte[] bytesForEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedString = System.Convert.ToBase64String(bytesForEncoding);
        form.AddField("ID", encodedString);

      if (G_CLIENT_DATA.instance.g_b_oneStore)
      {
            form.AddField("GAMEKIND", "2");
      }
      else if (Application.platform == RuntimePlatform.Android)
      {
        form.AddField("GAMEKIND", "1");
      }
      else
      {
            form.AddField("GAMEKIND", "3");
      }



        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {
            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;
            Debug.Log(result);
            switch (result)
            {
                case "0":
                    login();
                    break;
                case "-1":
                    break;
            }
        }
    }

    IEnumerator send_login()
    {
        if (!InternetStatus())
        {
            yield break;
        }

        string url = G_CLIENT_DATA.instance.g_url + "check_id.php?";
        WWWForm form = new WWWForm();
        byte[] bytesForEncoding = System.Text.Encoding.UTF8.GetBytes(G_CLIENT_DATA.instance.getset_id);
        string encodedString = System.Convert.ToBase64String(bytesForEncoding);
        form.AddField("ID", encodedString);



        WWW www = new WWW(url, form);
        G_POPUP.instance.pop_open(19);
        network_peer = true;


        while (!www.isDone && www.error == null)
            yield return www;
        reset_internet();
        G_POPUP.instance.pop_close_roading();

        if (string.IsNullOrEmpty(www.error))
        {

            C_Login myObject = new C_Login();
            myObject = JsonUtility.FromJson<C_Login>(www.text);
            string result = myObject.ErrorCode;
            string[] serverTime = myObject.Time.Split(' ');
            string result_time = serverTime[0];
            string ver = myObject.Ver;

			#if UNITY_ANDROID
			if (System.Convert.ToInt32(ver) > System.Convert.ToInt32(G_CLIENT_DATA.instance.g_game_version))
			{
				G_POPUP.instance.pop_close_roading();
				G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_def_version);
				yield return new WaitForSeconds(2.0f);
				UnityEngine.Application.OpenURL("https://play.google.com/store/apps/details?id=com.daltatia.larvaaction");
				yield break;
			}
			#endif

            //미션 시간 초기화
            if (!PlayerPrefs.HasKey("mission_time"))
            {
                //초기화
                G_CLIENT_DATA.instance.getset_mission_time = result_time;
                G_CLIENT_DATA.instance.getset_mission_adventure = 0;

                G_CLIENT_DATA.instance.getset_mission_equip_levelup = 0;

                G_CLIENT_DATA.instance.getset_mission_battle = 0;

                G_CLIENT_DATA.instance.getset_mission_unit_get = 0;

                G_CLIENT_DATA.instance.getset_mission_login = 0;

                G_POPUP.instance.on_mission_btn(0);
            }
            else
            {
                if (G_CLIENT_DATA.instance.getset_mission_time == result_time)
                {

                    G_CLIENT_DATA.instance.getset_mission_adventure = G_CLIENT_DATA.instance.getset_mission_adventure;

                    G_CLIENT_DATA.instance.getset_mission_equip_levelup = G_CLIENT_DATA.instance.getset_mission_equip_levelup;

                    G_CLIENT_DATA.instance.getset_mission_battle = G_CLIENT_DATA.instance.getset_mission_battle;

                    G_CLIENT_DATA.instance.getset_mission_unit_get = G_CLIENT_DATA.instance.getset_mission_unit_get;

                    G_CLIENT_DATA.instance.getset_mission_login = G_CLIENT_DATA.instance.getset_mission_login;

                    G_POPUP.instance.on_mission_btn(0);
                }

                else
                {
                    //초기화
                    G_CLIENT_DATA.instance.getset_mission_time = result_time;

                    G_CLIENT_DATA.instance.getset_mission_adventure = 0;

                    G_CLIENT_DATA.instance.getset_mission_equip_levelup = 0;

                    G_CLIENT_DATA.instance.getset_mission_battle = 0;

                    G_CLIENT_DATA.instance.getset_mission_unit_get = 0;

                    G_CLIENT_DATA.instance.getset_mission_login = 0;

                    G_POPUP.instance.on_mission_btn(0);

                }



            }


            
            //미션 로그인 초기화
            if (!PlayerPrefs.HasKey("mission_login"))
            {
                G_CLIENT_DATA.instance.getset_mission_login = 1;
                
            }
            else
            {
                if (G_CLIENT_DATA.instance.getset_mission_login == 0)
                {
                    G_CLIENT_DATA.instance.getset_mission_login = 1;
                    
                }

            }
            

            Debug.Log(result + "ss");

            switch (result)
            {
                case "0":
                    {
						
                        //튜토리얼 패키지 아이템 구매 초기화 
                        G_DB.instance.init_stage_info_update();
                        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SetKey("SCREEN", "MAIN");
                        SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>.Instance.SendView("Home Screen");

                        G_CLIENT_DATA.instance.getset_tutorial = 0;
                        G_CLIENT.instance.send_cs_login();
                        myInfo();          
                        G_SCENE.instance.Scene_change(1);
                        G_DB.instance.update_charcter_oneload();
                    }
                    break;
                //튜토리얼 클리어 변수 삭제
                case "-1":
                    {
                        PlayerPrefs.DeleteKey("tutorial");
                        G_CLIENT.instance.send_cs_login();
                        myInfo();
                        G_SCENE.instance.Scene_change(1);
                    }
                    break;
                //첫 실행 시 계정 생성
                case "-2":
                    { 
                        PlayerPrefs.DeleteKey("tutorial");
                        G_DB.instance.init_user_first_game();
                        StartCoroutine("send_join");
                    }
                    break;
                case "-3":
                    G_POPUP.instance.pop_notice_ok_open("Sorry. You are BLOCKED. \n Please send mail to company");
                    break;
                default:
                    G_POPUP.instance.pop_notice_ok_open("Sorry. You Can't Login");
                    break;
            }

        }

        else
        {
            G_POPUP.instance.pop_notice_ok_open("err_login :" + www.error +"G_CLIENT_DATA.instance.getset_id:"+ G_CLIENT_DATA.instance.getset_id);
        }

    }
    public bool InternetStatus()
    {

        network_peer = false;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {           
            G_POPUP.instance.pop_close();
            G_POPUP.instance.pop_close_roading();
            G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_no_internet);
            if (G_SCENE.instance.g_i_now_scene == 0) {
                G_SCENE.instance.Scene_change(0);
            }
            else
            {
                G_SCENE.instance.Scene_change(1);
            }



            return false;
        }
        else
        {
            return true;
        }
    }



}
