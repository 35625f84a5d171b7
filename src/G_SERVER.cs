/*
 * Answers client requests from the local G_DB data layer instead of a network. Each recv_cs_
 * method runs any G_DB update first and then the G_DB selects that reflect it. It returns their
 * results in a JSONObject array whose slot order is fixed per method, so callers read each result
 * by index. The class holds no state besides the singleton reference, and every method reaches
 * G_DB through its static instance, so that instance must exist before any call.
 */
using UnityEngine;
using System.Collections;

public class G_SERVER : MonoBehaviour {
	public static G_SERVER instance; // 자신의 객체 반환을 위해 정의

	// Use this for initialization
	void Awake (){
		// Only the first G_SERVER to wake claims the slot; later copies leave it unchanged and
		// cannot be reached through instance.
		if(!instance)
			instance = this;
	}

	//-----------------------------------------------------------------------
	// Client->Server Query
	//-----------------------------------------------------------------------
	public JSONObject[] recv_cs_login(string a_id){
		// Slots 1 and 2 hold owned characters and equipment, 3 the menu language, and 4 and 5 the
		// set character and equipment lists; slots 6 and 7 are queried without the user id.
		JSONObject[] a_object_array = new JSONObject[8];

		a_object_array[0] = G_DB.instance.select_user_info(a_id); // 유저 정보 가져옴 0 
 		a_object_array[1] = G_DB.instance.select_user_get_char_list(a_id);
		a_object_array[2] = G_DB.instance.select_user_get_equip_list(a_id);
		a_object_array[3] = G_DB.instance.select_menu_language(a_id);
		a_object_array[4] = G_DB.instance.select_user_set_char_list(a_id);
		a_object_array[5] = G_DB.instance.select_user_set_equip_list(a_id);
		a_object_array[6] = G_DB.instance.select_stage_alllist(); // 모든 스테이지 리스트 알아옴 
		a_object_array[7] = G_DB.instance.select_stage_enemy_info(); // 적 정보 리스트 

		return a_object_array;
	}

	public JSONObject[] recv_cs_game_init(string a_id, string a_stage){ // 게임 진입시
		JSONObject[] a_object_array = new JSONObject[2];

		a_object_array[0] = G_DB.instance.select_game_stage_join(a_id, a_stage); // 게임 진입 스테이지 정보
		// User info is read after the join call, so any change the join makes to the user row is
		// included in slot 1.
		a_object_array[1] = G_DB.instance.select_user_info(a_id); // 유저 정보 가져옴 1 

		return a_object_array;
	}
	
	public JSONObject[] recv_cs_game_end(string a_id, string a_stage){ // 게임종료시

		JSONObject[] a_object_array = new JSONObject[3];

		a_object_array[0] = G_DB.instance.update_game_end_reward(a_id, a_stage); // 보상정보 갱신 0
		// The reward field of the update result picks which list is re-read into slot 1: 1 user
		// info, 2 or 3 equipment, 4 characters; any other value leaves slot 1 null, so callers
		// must check it.
		switch((int)a_object_array[0].GetField("reward").i){
			case 1:
				a_object_array[1] = G_DB.instance.select_user_info(a_id);
				break;
			case 2:
				a_object_array[1] = G_DB.instance.select_user_get_equip_list(a_id);
				break;
			case 3:
				a_object_array[1] = G_DB.instance.select_user_get_equip_list(a_id);
				break;
			case 4:
				a_object_array[1] = G_DB.instance.select_user_get_char_list(a_id);
				break;
		}

		// Experience is updated after the reward step, and its result lands in slot 2 whichever
		// branch ran.
		a_object_array[2] = G_DB.instance.update_game_end_exp(a_id, a_stage); // 경험치 갱신 2

		return a_object_array;
	}

	public JSONObject[] recv_cs_char_change(string a_id, ArrayList a_char_no){ // 캐릭터 위치 변경

		JSONObject[] a_object_array = new JSONObject[1];

		// The position update's return value is not kept; only the character list re-read
		// afterwards is returned.
		G_DB.instance.update_char_position(a_id, a_char_no); // 캐릭터 위치 갱신
		a_object_array[0] = G_DB.instance.select_user_get_char_list(a_id); // 캐릭터 리스트 가져옴 0 

		return a_object_array;
	}

	//-----------------------------------------------------------------------
	// Equipment Query
	//-----------------------------------------------------------------------
	public JSONObject[] recv_cs_equip_up(string a_id, int a_equip_num){ // 강화 
		JSONObject[] a_object_array = new JSONObject[2];

		// Slot 0 carries the upgrade result itself, and slot 1 the equipment list read after the
		// upgrade.
		a_object_array[0] = G_DB.instance.update_equip_up(a_id, a_equip_num);
		a_object_array[1] = G_DB.instance.select_user_get_equip_list(a_id);

		return a_object_array;
	}
	public JSONObject[] recv_cs_equip_install(string a_id, int a_char_no, int a_equip_no, int a_equip_kind){ // 특정 캐릭터에게 장착
		JSONObject[] a_object_array = new JSONObject[1];

		// As with release below, the install result is discarded and only the refreshed equipment
		// list comes back.
		G_DB.instance.update_equip_tochar_install(a_id, a_char_no, a_equip_no, a_equip_kind);
		a_object_array[0] = G_DB.instance.select_user_get_equip_list(a_id);

		return a_object_array;
	}
	public JSONObject[] recv_cs_equip_release(string a_id, int a_char_no, int a_equip_no){ // 특정 캐릭터에게 장착 해제
		JSONObject[] a_object_array = new JSONObject[1];

		G_DB.instance.update_equip_tochar_release(a_id, a_char_no, a_equip_no);
		a_object_array[0] = G_DB.instance.select_user_get_equip_list(a_id);
		
		return a_object_array;
	}

	public JSONObject[] recv_cs_equip_sell(string a_id, int a_equip_no){ // 단일 판매
		JSONObject[] a_object_array = new JSONObject[2];

		// User info is re-read into slot 0 and the equipment list into slot 1, after the sale.
		G_DB.instance.update_equip_sell(a_id, a_equip_no);
		a_object_array[0] = G_DB.instance.select_user_info(a_id);
		a_object_array[1] = G_DB.instance.select_user_get_equip_list(a_id);
		
		return a_object_array;
	}
	
	public JSONObject[] recv_cs_equip_all_sell(string a_id, ArrayList a_equips, int a_sumCoast){ // 복수 판매
		JSONObject[] a_object_array = new JSONObject[2];

		// The whole equipment list and the summed value go to G_DB in one call; slot order matches
		// recv_cs_equip_sell.
		G_DB.instance.update_equip_allsell(a_id, a_equips, a_sumCoast);
		a_object_array[0] = G_DB.instance.select_user_info(a_id);
		a_object_array[1] = G_DB.instance.select_user_get_equip_list(a_id);

		return a_object_array;
	}
	//-----------------------------------------------------------------------
	// Battle Query
	//-----------------------------------------------------------------------
	public JSONObject[] recv_cs_battle_choice_enemy(string a_id) {
		JSONObject[] a_object_array = new JSONObject[1];

		// One slot, holding whatever G_DB returns for this user.
		a_object_array[0] = G_DB.instance.select_battle_choice_enemy(a_id);

		return a_object_array;
	}

	public JSONObject[] recv_cs_user_nick(string a_id, string a_nick){
		// Here the update runs before the array is allocated; the returned user info still
		// reflects the new nick.
		G_DB.instance.update_nick(a_id, a_nick);
		JSONObject[] a_object_array = new JSONObject[1];
		a_object_array[0] = G_DB.instance.select_user_info(a_id);
		return a_object_array;
	}

	public JSONObject[] recv_cs_user_sausage(string a_id, int a_count){
		JSONObject[] a_object_array = new JSONObject[1];
		// Slot 0 returns user info re-read after the count is applied.
		G_DB.instance.update_sausage(a_id, a_count, 0);
		a_object_array[0] = G_DB.instance.select_user_info(a_id);
		return a_object_array;
	}
}
