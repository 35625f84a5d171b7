// Formation, equipment, the shop, in-app purchase, player data from the server and the special
// rewards, then the G_DB and G_HTTP rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	static List<T> query<T>(string a_sql) where T : new()
	{
		// Runs a_sql on G_DB's own connection and maps the rows to T.
		return G_DB.instance.dbManager.Query<T>(a_sql);
	}

	static void sql(string a_sql)
	{
		// Used for statements whose rows are not needed; the result is dropped.
		query<DB_user_set>(a_sql);
	}

	static DB_user_set user()
	{
		return query<DB_user_set>("SELECT * FROM user_set")[0];
	}

	static DB_user_get_character character(int a_char_no)
	{
		// FirstOrDefault gives null for a character not owned.
		return query<DB_user_get_character>("SELECT * FROM user_get_character WHERE char_no = " + a_char_no).FirstOrDefault();
	}

	static List<DB_user_get_equip> equips()
	{
		return query<DB_user_get_equip>("SELECT * FROM user_get_equip");
	}

	// The G_DB caches that update_equip_up reads, as a login fills them.
	static void reload()
	{
		G_CLIENT.instance.send_cs_login();
	}

	static string b64(string a_text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(a_text));
	}

	// A request to the game server as G_HTTP makes it, under this device's id.
	static JsonElement server(string a_page, params string[] a_fields)
	{
		// Every request carries this device's id in base 64 as ID, as G_HTTP sends it; a field
		// named ID in a_fields replaces it.
		var form = new Dictionary<string, string> { { "ID", b64(G_CLIENT_DATA.instance.getset_id) } };
		// The i + 1 bound drops a last name that has no value.
		for (int i = 0; i + 1 < a_fields.Length; i += 2)
			form[a_fields[i]] = a_fields[i + 1];
		using (var http = new HttpClient())
		{
			// Blocks on the reply and parses it as JSON; a reply that is not JSON throws.
			string text = http.PostAsync(G_CLIENT_DATA.instance.g_url + a_page, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			return JsonDocument.Parse(text).RootElement;
		}
	}

	// ---- jobs ----

	[Fact]
	public void formation_puts_the_chosen_characters_in_slots_1_to_3()
	{
		Harness.login();
		// 4,0,7 puts Bobo (4) in slot 1, Momo (0) in slot 2 and Coco (7) in slot 3; the bracket on
		// each label is the slot.
		string screen = Harness.run("tap G_CLIENT send_cs_char_change G_CLIENT_DATA.getset_id 4,0,7", "show");
		Assert.Contains("char_0: \"Momo Lv1 [2]\"", screen);
		Assert.Contains("char_1: \"Bobo Lv1 [1]\"", screen);
		Assert.Contains("char_2: \"Coco Lv1 [3]\"", screen);
		Assert.Equal(1, character(4).char_join);
	}

	[Fact]
	public void equipment_upgrades_installs_releases_and_sells()
	{
		Harness.login();
		// 1 Zero Hammer and 2 Basic Hammer (kind 1), 3 Zero Sausage (kind 0)
		Harness.run("tap G_DB update_end_reward2 7", "tap G_DB update_end_reward2 8", "tap G_DB update_end_reward2 0", "tap G_CLIENT send_cs_login");

		// The items are numbered 1, 2 and 3 in the order granted. Upgrading item 3 with no gold is
		// refused and its count stays 0.
		string screen = Harness.run("tap G_CLIENT send_cs_equip_update G_CLIENT_DATA.getset_id 3", "show");
		Assert.Contains("notice_9/TEXT: \"" + G_LANGUAGE.instance.m_string_no_gold + "\"", screen);
		Assert.Equal(0, equips()[2].equip_up);

		// 1000 gold pays the first upgrade of a grade 0 item, (0 + 1)^2 × 1000 + (0 + 1) × 0 ×
		// 1000 = 1000, and an item with no upgrades cannot fail.
		screen = Harness.run("tap G_DB update_end_reward1 1000", "tap G_CLIENT send_cs_login",
			"tap G_CLIENT send_cs_equip_update G_CLIENT_DATA.getset_id 3", "show");
		Assert.Contains("pop_7/TEXT: \"SUCCESS\"", screen);
		Assert.Contains("equip_2: \"Zero Sausage Lv0 +1\"", screen);
		Assert.Contains("gold_0: \"0\"", screen); // the lobby reloads the gold it took
		Assert.Equal(0, user().user_gold);

		// After the id come character, item and kind; a second kind 1 item on Momo takes the first
		// one off.
		screen = Harness.run("tap G_CLIENT send_cs_equip_install G_CLIENT_DATA.getset_id 0 1 1",
			"tap G_CLIENT send_cs_equip_install G_CLIENT_DATA.getset_id 0 2 1", "show");
		Assert.Contains("equip_0: \"Zero Hammer Lv0\"", screen);
		Assert.Contains("equip_1: \"Basic Hammer Lv1 (Momo)\"", screen);
		Assert.Contains("character: \"Momo\nBasic Hammer Lv1\"", screen);

		screen = Harness.run("tap G_CLIENT send_cs_equip_release G_CLIENT_DATA.getset_id 0 2", "show");
		Assert.Contains("equip_1: \"Basic Hammer Lv1\"", screen);

		// Item 2, a grade 1 hammer, sells for 1500.
		screen = Harness.run("tap G_CLIENT send_cs_equip_sell G_CLIENT_DATA.getset_id 2", "show");
		Assert.Contains("gold_0: \"1500\"", screen);
		Assert.Equal(2, equips().Count);

		// The trailing 1000 is the caller's sum, added as it stands.
		screen = Harness.run("tap G_CLIENT send_cs_equip_all_sell G_CLIENT_DATA.getset_id 1,3 1000", "show");
		Assert.Contains("gold_0: \"2500\"", screen);
		Assert.Empty(equips());
		Assert.DoesNotContain("equip_0:", screen);
	}

	[Fact]
	public void shop_sells_eggs_meat_sausages_and_a_battle_search_for_candy()
	{
		Harness.login(a_candy: 1000);
		string screen = Harness.run("tap G_HTTP buy_Item 202 1", "wait 1", "show");
		// At stage 1, egg 202 is refused with the number calc_stage asks, 2, and no candy is
		// taken.
		Assert.Contains("pop_0/TEXT: \"2" + G_LANGUAGE.instance.m_string_stage_clear + "\"", screen);
		Assert.Contains("candy_0: \"1000\"", screen);

		// Egg 201 costs 50 and raises one starter a level, so the three levels sum to 4.
		screen = Harness.run("tap G_POPUP pop_close", "tap G_HTTP buy_Item 201 1", "wait 2", "show");
		Assert.Contains("candy_0: \"950\"", screen);
		string got = G_POPUP.instance.m_label_egg_result.text;
		Assert.Contains(got, new[] { "Momo", "Bobo", "Coco" });
		Assert.Equal(4, character(0).char_level + character(4).char_level + character(7).char_level);

		// Meat 211 gives 5000 gold for 125 candy, and sausages 221 give 100 for 125: 31 + 100 =
		// 131.
		screen = Harness.run("tap G_HTTP buy_Item 211 5000", "wait 2", "tap G_HTTP buy_Item 221 100", "wait 2", "show");
		Assert.Contains("gold_0: \"5000\"", screen);
		Assert.Contains("sausage_0: \"131\"", screen);
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_buy_ok + "\"", screen);

		// The battle search 231 costs 5: 950 − 125 − 125 − 5 = 695.
		screen = Harness.run("tap G_HTTP vs_myPower", "wait 2", "tap G_HTTP buy_Item 231 1", "wait 2", "show");
		Assert.Contains("candy_0: \"695\"", screen);
		Assert.Contains("vs_enemy_char_0: \"Momo Lv", screen);

		// The key trade takes 100 sausages for 10 keys, going past the limit of 10 that update_key
		// keeps.
		screen = Harness.run("tap G_DB update_key_add", "show");
		Assert.Contains("sausage_0: \"31\"", screen);
		Assert.Equal(15, user().user_key);
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_key_ok + "\"", screen);
	}

	[Fact]
	public void in_app_purchase_declined_grants_nothing()
	{
		Harness.login();
		// The store declines unpaid purchases, so neither the game nor the server gains candy.
		string screen = Harness.run("tap G_IAP on_buy 101", "wait 2", "tap G_HTTP myInfo", "wait 2", "show");
		Assert.Contains("candy_0: \"0\"", screen);
		Assert.Equal("0", server("Member_Info.php").GetProperty("GEM").GetString());

		// approved by the store but its receipt refused: still nothing
		UnityEngine.Purchasing.UnityPurchasing.approve_next_purchase = true;
		screen = Harness.run("tap G_IAP on_buy 102", "wait 2", "show");
		Assert.Contains("pop_0/TEXT: \"SSORY. PURCHASE CANCLED\"", screen);
		Assert.Equal(0, user().user_candy);
		Assert.Equal("0", server("Member_Info.php").GetProperty("GEM").GetString());
	}

	[Fact]
	public void player_data_comes_from_the_server_and_growth_goes_to_it()
	{
		Harness.login(a_candy: 70);
		// Set on the server under this device's id; Chapter's NUM, LV and EXP become character,
		// level and card count, as the asserts show.
		server("nick.php", "NICK", b64("Zed"));
		server("Chapter.php", "NUM", "4", "LV", "6", "EXP", "1");
		server("Chapter.php", "NUM", "9", "LV", "3", "EXP", "2");
		string screen = Harness.run("tap G_HTTP myInfo", "wait 2", "show");
		Assert.Contains("\"Zed\"", screen);
		Assert.Contains("candy_0: \"70\"", screen);
		Assert.Contains("\"Bobo Lv6 [2]\"", screen);
		Assert.Equal(1, character(4).char_card_get);
		Assert.Equal((3, 2), (character(9).char_level, character(9).char_card_get)); // missing here: added as the server has it, unplaced
		Assert.Equal(0, character(9).char_join);

		// A card of Momo lifts level 1 to 2, and the new level reaches the server.
		Harness.run("tap G_DB update_end_reward3 0 0", "wait 2");
		JsonElement chap = server("Member_Info.php").GetProperty("CHAP").EnumerateArray().First(c => c.GetProperty("NUM").GetString() == "0");
		Assert.Equal("2", chap.GetProperty("LV").GetString());
	}

	[Fact]
	public void special_offers_grant_their_sausages_and_equipment()
	{
		Harness.login();
		// The free offer gives 200: 31 + 200 = 231.
		string screen = Harness.run("set G_CLIENT_DATA g_i_now_stage_no 1", "tap G_DB update_special_sausage_free", "show");
		Assert.Contains("sausage_0: \"231\"", screen);
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_sossage_get + "\"", screen);
		Assert.DoesNotContain("special_button_0", screen);

		// Together these give 900 more sausages and grades 0 and 2 in all five kinds, where
		// equip_no is grade + 7 × kind.
		screen = Harness.run("tap G_DB update_special_pack1", "tap G_DB update_special_pack2 111", "tap G_DB update_special_event", "show");
		Assert.Contains("sausage_0: \"1131\"", screen);
		Assert.Equal(new[] { 0, 7, 14, 21, 28, 2, 9, 16, 23, 30 }, equips().Select(e => e.equip_no));
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_bring_ok + "\"", screen);
		Assert.DoesNotContain("special_button_1", screen);
		Assert.DoesNotContain("special_button_2", screen);
	}

	// ---- rules ----

	[Fact]
	public void special_rewards_and_test_mode_grant_what_they_say()
	{
		Harness.login();
		// on_specail_reward: case, index -> sausages (no cap), equipment of that grade in all five kinds (-1 none)
		int[,] table = {
			{ 111, 0, 200, -1 }, { 111, 1, 300, 0 }, { 111, 2, 500, 2 },
			{ 112, 0, 200, -1 }, { 112, 1, 300, 2 }, { 112, 2, 500, 3 },
			{ 113, 0, 200, -1 }, { 113, 1, 300, 3 }, { 113, 2, 500, 4 },
			{ 114, 0, 300, -1 }, { 114, 1, 500, -1 }, { 114, 2, 500, 5 },
			{ 115, 0, 300, -1 }, { 115, 1, 1000, -1 }, { 115, 2, 500, 6 },
		};
		for (int i = 0; i < table.GetLength(0); i++)
		{
			// Each row starts from 31 sausages and no equipment.
			sql("DELETE FROM user_get_equip");
			sql("UPDATE user_set SET user_sausage = 31");
			G_DB.instance.on_specail_reward(table[i, 0], table[i, 1]);
			Assert.Equal(31 + table[i, 2], user().user_sausage);
			int g = table[i, 3];
			// Grade g in all five kinds is equip_no g, g + 7, g + 14, g + 21, g + 28.
			Assert.Equal(g < 0 ? new int[0] : new[] { g, g + 7, g + 14, g + 21, g + 28 }, equips().Select(e => e.equip_no));
		}

		G_DB.instance.update_mission_sausage_free(null, 100);
		// The last row left 531; 100 more gives 631.
		Assert.Equal(631, user().user_sausage);

		// gold and candy reset only in test mode; there, sausages and keys take its amount
		G_DB.instance.on_gold_cand_reset_testmode(777);
		// Outside test mode the call changes nothing: gold stays 0.
		Assert.Equal(0, user().user_gold);
		G_CLIENT_DATA.instance.g_b_testMode = true;
		G_CLIENT_DATA.instance.g_i_testModeSossageCoinCandyFull = 999;
		G_DB.instance.on_gold_cand_reset_testmode(777);
		Assert.Equal(777, user().user_gold);
		Assert.Equal(777, user().user_candy);
		// In test mode update_sausage sets the amount to 999 instead of adding 1.
		G_DB.instance.update_sausage(G_CLIENT_DATA.instance.getset_id, 1, 0);
		Assert.Equal(999, user().user_sausage);
		// In test mode update_key adds the test amount to the starting 5, and the limit of 10 does
		// not stop it.
		G_DB.instance.update_key(1);
		Assert.Equal(5 + 999, user().user_key);
		G_CLIENT_DATA.instance.g_b_testMode = false;

		sql("DELETE FROM user_get_equip");
		G_DB.instance.init_user_allchar_game();
		DB_user_set u = user();
		// The reset account starts at level 1 on stage 100, with large stocks of sausages, keys
		// and gold.
		Assert.Equal((1, 100, 500, 500, 10000000), (u.user_level, u.user_stage, u.user_sausage, u.user_key, u.user_gold));
		Assert.Equal(16, query<DB_user_get_character>("SELECT * FROM user_get_character").Count);
		Assert.Equal(2, character(0).char_level); // a card of one already owned
		// Character 1 is placed in slot 2.
		Assert.Equal(2, character(1).char_join);
		Assert.Equal(new[] { 0, 7, 14, 21, 28 }, equips().Select(e => e.equip_no));
	}

	[Fact]
	public void sausages_stop_at_the_level_cap_unless_forced()
	{
		Harness.login();
		// level, sausages, add, force -> sausages, at max
		int[,] table = {
			{ 1, 20, 5, 0, 25, 0 },
			{ 1, 25, 6, 0, 25, 1 },    // 31 reaches the cap 30 + 1: all dropped
			{ 1, 31, 100, 1, 131, 0 }, // forced: no cap
			{ 48, 70, 7, 0, 77, 0 },
			{ 48, 71, 7, 0, 71, 1 },
			{ 60, 70, 7, 0, 77, 0 },
			{ 60, 80, 1, 0, 80, 1 },   // above level 48 the cap stays 78
		};
		// The cap is 30 + level, at most 78. An add that would reach it is dropped whole and sets
		// g_b_sausage_max, so 71 + 7 = 78 at level 48 adds nothing. A forced add ignores the cap.
		for (int i = 0; i < table.GetLength(0); i++)
		{
			sql("UPDATE user_set SET user_level = " + table[i, 0] + ", user_sausage = " + table[i, 1]);
			// Cleared on each row so the flag reflects this add alone.
			G_CLIENT_DATA.instance.g_b_sausage_max = false;
			G_DB.instance.update_sausage(G_CLIENT_DATA.instance.getset_id, table[i, 2], table[i, 3]);
			Assert.Equal(table[i, 4], user().user_sausage);
			Assert.Equal(table[i, 5] == 1, G_CLIENT_DATA.instance.g_b_sausage_max);
		}
	}

	[Fact]
	public void keys_are_added_only_below_ten_and_taken_always()
	{
		Harness.login();
		int[,] table = { { 9, 5, 14, 0 }, { 10, 1, 10, 1 }, { 10, -1, 9, 0 } }; // keys, add -> keys, at max
		// An add needs fewer than 10 keys before it and may then pass 10 (9 + 5 = 14). At 10 the
		// add is dropped and g_b_key_max is set, while taking a key works at any count.
		for (int i = 0; i < table.GetLength(0); i++)
		{
			sql("UPDATE user_set SET user_key = " + table[i, 0]);
			G_DB.instance.update_key(table[i, 1]);
			Assert.Equal(table[i, 2], user().user_key);
			Assert.Equal(table[i, 3] == 1, G_CLIENT_DATA.instance.g_b_key_max);
		}
	}

	[Fact]
	public void key_trade_needs_more_than_100_sausages()
	{
		Harness.login();
		sql("UPDATE user_set SET user_sausage = 100");
		// Exactly 100 is too few: nothing changes and the shortage notice shows.
		G_DB.instance.update_key_add();
		Assert.Equal((100, 5), (user().user_sausage, user().user_key));
		Assert.Equal(G_LANGUAGE.instance.m_string_sossage_short, G_POPUP.instance.m_label_notice_ok.text);
	}

	[Fact]
	public void duplicate_cards_level_up_by_the_level_band()
	{
		Harness.login();
		// level, cards -> level, cards after one more card of character 0
		int[,] table = {
			{ 1, 0, 2, 0 }, { 5, 0, 6, 0 }, { 6, 0, 6, 1 }, { 6, 1, 7, 0 }, { 11, 1, 11, 2 }, { 11, 2, 12, 0 },
			{ 16, 2, 16, 3 }, { 16, 3, 17, 0 }, { 21, 3, 21, 4 }, { 21, 4, 22, 0 }, { 30, 0, 30, 0 },
		};
		// A level costs one card below level 6, two from 6, three from 11, four from 16 and five
		// from 21, and the spare count returns to 0 on each level gained. At level 30 a card
		// changes nothing.
		for (int i = 0; i < table.GetLength(0); i++)
		{
			sql("UPDATE user_get_character SET char_level = " + table[i, 0] + ", char_card_get = " + table[i, 1] + " WHERE char_no = 0");
			G_DB.instance.update_end_reward3(0, 0);
			Assert.Equal((table[i, 2], table[i, 3]), (character(0).char_level, character(0).char_card_get));
		}
		// Character 9 is not owned, so it joins at level 1 in slot 2 with no cards.
		G_DB.instance.update_end_reward3(9, 2); // a new one: level 1 in the given slot
		Assert.Equal((1, 2, 0), (character(9).char_level, character(9).char_join, character(9).char_card_get));
	}

	[Fact]
	public void upgrade_costs_gold_by_level_and_fails_by_its_count()
	{
		Harness.login();
		G_DB.instance.update_end_reward2(16); // Real Bolt, level 2
		int no = equips()[0].equip_auto_no;
		// up sets the upgrade count and gold, reloads the caches and returns result: 1 upgraded, 0
		// failed, -1 refused with nothing taken.
		Func<int, int, int> up = (a_ups, a_gold) => {
			sql("UPDATE user_get_equip SET equip_up = " + a_ups);
			sql("UPDATE user_set SET user_gold = " + a_gold);
			reload();
			return (int)G_DB.instance.update_equip_up("", no).GetField("result").i;
		};

		// 3 upgrades done: (2+1)^2 * 1000 + (2+1) * 3 * 1000 = 18000
		Assert.Equal(-1, up(3, 17999));
		Assert.Equal((17999, 3), (user().user_gold, equips()[0].equip_up));
		// Exactly enough: all 18000 is taken.
		up(3, 18000);
		Assert.Equal(0, user().user_gold);
		Assert.Equal(1, up(0, 9000)); // none done: never fails
		Assert.Equal((0, 1), (user().user_gold, equips()[0].equip_up));
		// 9000 + 3 × 10 × 1000 = 39000.
		Assert.Equal(0, up(10, 39000)); // ten done: always fails, gold still taken
		Assert.Equal((0, 10), (user().user_gold, equips()[0].equip_up));
		sql("UPDATE user_get_equip SET equip_join = 1, equip_char_id = 0");
		Assert.Equal(1, up(0, 9000)); // worn: upgraded all the same
		Assert.Equal(1, equips()[0].equip_up);

		// failure chance: 1 -> 20 %, 3 -> 50 %, 5 -> 70 %, 9 -> 90 %
		UnityEngine.Random.InitState(7);
		foreach (var (ups, wins) in new[] { (1, 320), (3, 200), (5, 120), (9, 40) })
		{
			up(ups, 100000000);
			int n = 0;
			for (int i = 0; i < 400; i++)
				n += (int)G_DB.instance.update_equip_up("", no).GetField("result").i;
			Assert.InRange(n, wins - 30, wins + 30);
		}
	}

	[Fact]
	public void equipment_sells_by_its_grade()
	{
		Harness.login();
		// Prices of grades 0 to 6.
		int[] price = { 500, 1500, 3000, 10000, 50000, 100000, 500000 };
		for (int level = 0; level < price.Length; level++)
		{
			// Item 7 + level is the hammer of that grade.
			G_DB.instance.update_end_reward2(7 + level);
			int gold = user().user_gold;
			G_DB.instance.update_equip_sell("", equips()[0].equip_auto_no);
			Assert.Equal(gold + price[level], user().user_gold);
			Assert.Empty(equips());
		}
		G_DB.instance.update_end_reward2(0);
		G_DB.instance.update_end_reward2(1);
		G_DB.instance.update_end_reward2(2);
		int keep = equips()[2].equip_auto_no;
		// The loop left 665000, the sum of the seven prices; the two items sold add only the 1234
		// given.
		G_DB.instance.update_equip_allsell("", new ArrayList { equips()[0].equip_auto_no, equips()[1].equip_auto_no }, 1234);
		Assert.Equal(665000 + 1234, user().user_gold); // the caller's sum
		Assert.Equal(keep, equips().Single().equip_auto_no);
	}

	[Fact]
	public void install_swaps_the_same_kind_and_release_needs_room_in_the_bag()
	{
		Harness.login();
		G_DB.instance.update_end_reward2(7);  // 1 hammer
		G_DB.instance.update_end_reward2(8);  // 2 hammer
		G_DB.instance.update_end_reward2(14); // 3 bolt
		// The arguments are character, item and kind: the hammers are kind 1 and the bolt kind 2.
		G_DB.instance.update_equip_tochar_install("", 0, 1, 1);
		G_DB.instance.update_equip_tochar_install("", 0, 3, 2);
		// Same kind as hammer 1, so hammer 1 comes off with no owner (-1), while the kind 2 bolt
		// stays.
		G_DB.instance.update_equip_tochar_install("", 0, 2, 1); // Momo's other hammer comes off, the bolt stays
		var e = equips();
		Assert.Equal(new[] { (0, -1), (1, 0), (1, 0) }, e.Select(x => (x.equip_join, x.equip_char_id)));

		// 20 more free items make 21 with the freed hammer.
		for (int i = 0; i < 20; i++)
			G_DB.instance.update_end_reward2(0);
		G_DB.instance.update_equip_tochar_release("", 0, 2); // 21 free ones: refused
		Assert.Equal(1, equips()[1].equip_join);
		Assert.Equal(G_LANGUAGE.instance.m_string_equip_full, G_POPUP.instance.m_label_notice_ok.text);

		// Deleting one leaves 20 free, and the release goes through.
		sql("DELETE FROM user_get_equip WHERE equip_auto_no = 4");
		G_DB.instance.update_equip_tochar_release("", 0, 2);
		Assert.Equal((0, 0), (equips()[1].equip_join, equips()[1].equip_char_id)); // freed, its owner kept
	}

	[Fact]
	public void first_game_resets_the_account_to_the_starters()
	{
		Harness.login();
		// A character, an item and changed stats, all undone by the reset.
		G_DB.instance.update_end_reward3(9, 0);
		G_DB.instance.update_end_reward2(7);
		sql("UPDATE user_set SET user_level = 9, user_exp = 5, user_stage = 12, user_sausage = 3, user_candy = 4, user_key = 1, user_gold = 900");
		G_DB.instance.init_user_first_game();
		var chars = query<DB_user_get_character>("SELECT * FROM user_get_character");
		// Only Momo, Bobo and Coco remain, at level 1 in slots 1 to 3.
		Assert.Equal(new[] { (0, 1, 1), (4, 1, 2), (7, 1, 3) }, chars.Select(c => (c.char_no, c.char_level, c.char_join)));
		Assert.Empty(equips());
		DB_user_set u = user();
		Assert.Equal((1, 0, 1, 31, 0, 5, 0), (u.user_level, u.user_exp, u.user_stage, u.user_sausage, u.user_candy, u.user_key, u.user_gold));
	}

	[Fact]
	public void calc_stage_asks_for_the_egg_islands()
	{
		Harness.login();
		// stage -> what eggs 201-205 and meat 211 ask for (0: allowed)
		var table = new Dictionary<int, int[]> {
			{ 20, new[] { 0, 2, 4, 6, 8, 0 } },
			{ 21, new[] { 0, 0, 4, 6, 8, 0 } },
			{ 41, new[] { 0, 0, 0, 6, 8, 0 } },
			{ 61, new[] { 0, 0, 0, 0, 8, 0 } },
			{ 81, new[] { 0, 0, 0, 0, 0, 0 } },
		};
		// Eggs 202 to 205 ask 2, 4, 6 and 8 until the stage passes 20, 40, 60 and 80 in turn; egg
		// 201 and meat 211 are always allowed.
		int[] items = { 201, 202, 203, 204, 205, 211 };
		foreach (var row in table)
		{
			sql("UPDATE user_set SET user_stage = " + row.Key);
			// Reloading lets the cache hold the new stage.
			reload();
			Assert.Equal(row.Value, items.Select(G_HTTP.instance.calc_stage));
		}
	}

	[Fact]
	public void calc_candy_prices_each_item()
	{
		Harness.start();
		// item, candy -> allowed
		var table = new (int, int, bool)[] {
			(201, 49, false), (201, 50, true), (202, 149, false), (202, 150, true), (203, 199, false), (203, 200, true),
			(204, 299, false), (204, 300, true), (205, 399, false), (205, 400, true),
			(211, 124, false), (211, 125, true), (212, 250, true), (213, 749, false), (214, 1250, true), (215, 1749, false), (216, 2499, false), (216, 2500, true),
			(221, 124, false), (221, 125, true), (222, 299, false), (223, 450, true), (224, 799, false), (224, 800, true),
			(231, 4, false), (231, 5, true),
			(151, 0, true), (121, 0, true), (124, 0, true), (141, 0, true), (143, 0, true),
			(101, 100000, false), (111, 100000, false), (999, 100000, false),
		};
		// Each price is the least amount allowed, e.g. 201 needs 50, 205 needs 400 and 216 needs
		// 2500. Items 151, 121, 124, 141 and 143 cost nothing, while 101, 111 and the unknown 999
		// are refused at any amount.
		foreach (var (item, candy, ok) in table)
			Assert.True(ok == G_HTTP.instance.calc_candy(item, candy), item + " with " + candy);

		G_CLIENT_DATA.instance.g_b_serviceVer = true; // the store's own items: only in the service version
		Assert.True(G_HTTP.instance.calc_candy(101, 0));
		// Items 101 and 115 pass even with 0 candy.
		Assert.True(G_HTTP.instance.calc_candy(115, 0));
		G_CLIENT_DATA.instance.g_b_serviceVer = false;
	}

	[Fact]
	public void shop_refuses_without_candy_and_grants_nothing()
	{
		Harness.login(a_candy: 40);
		// 40 is below egg 201's 50, so it is refused: the server keeps 40 and no starter gains a
		// level.
		string screen = Harness.run("tap G_HTTP buy_Item 201 1", "wait 2", "show");
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_no_candy + "\"", screen);
		Assert.Equal("40", server("Member_Info.php").GetProperty("GEM").GetString());
		Assert.Equal(3, character(0).char_level + character(4).char_level + character(7).char_level);
	}
}
