// Rewarded ads, buffs, timers, missions, versus battle and ranking, and the rules they
// rest on: G_TIMER's buff expiry and sausage regrowth, M_CHARACTER_VS's damage, V_BATTLE's end at
// three deaths, and init_my_vs_info's string as V_BATTLE.init_stage reads it back.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class EventTests
{
	/// <summary>
	/// Selects only the sausage and key columns of the single user_set row, so callers read only
	/// user_sausage and user_key from the result.
	/// </summary>
	static DB_user_set user()
	{
		return G_DB.instance.dbManager.Query<DB_user_set>("SELECT user_sausage, user_key FROM user_set")[0];
	}

	// Moves a G_TIMER end time, kept in PlayerPrefs over a pause, to a_seconds before now.
	static void move_back(string a_key, int a_seconds)
	{
		Harness.run("pause");
		// A positive a_seconds puts the end time in the past, so the timer is already due when the
		// game resumes; 1801 on keyTIme leaves it 1801 s overdue. ToBinary keeps the DateTime's
		// kind with its ticks, the form DateTime.FromBinary reads back.
		PlayerPrefs.SetString(a_key, UnbiasedTime.Instance.Now().AddSeconds(-a_seconds).ToBinary().ToString());
		Harness.run("resume");
	}

	static string b64(string a_text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(a_text));
	}

	/// <summary>
	/// a_fields alternates name and value, and an odd count throws on the missing value. The call
	/// blocks on Result, and EnsureSuccessStatusCode throws on a non-success status, failing the
	/// test.
	/// </summary>
	static void post(string a_php, params string[] a_fields)
	{
		var form = new Dictionary<string, string>();
		for (int i = 0; i < a_fields.Length; i += 2)
			form[a_fields[i]] = a_fields[i + 1];
		using (HttpClient client = new HttpClient())
			client.PostAsync(G_CLIENT_DATA.instance.g_url + a_php, new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
	}

	// A second player on the server, registered as G_HTTP would: join, nick, war.
	static void rival(string a_nick, string a_info)
	{
		// The id is the base 64 of "rival_" plus the nick, so each nick has its own account.
		// a_info is a team string: per fighter its slot, character number, level, attack, hp and
		// defence, with fighters joined by '&'.
		string id = b64("rival_" + a_nick);
		post("join.php", "ID", id);
		post("nick.php", "ID", id, "NICK", b64(a_nick));
		post("war.php", "ID", id, "INFO", a_info);
	}

	static M_CHARACTER_VS fighter(bool a_mine, int a_slot)
	{
		// a_mine picks my side or the enemy's side of V_BATTLE, and a_slot indexes that side's
		// fighters.
		GameObject[] side = a_mine ? V_BATTLE.instance.m_obj_chars : V_BATTLE.instance.m_obj_chars_enemy;
		return side[a_slot].GetComponent<M_CHARACTER_VS>();
	}

	// ---------------------------------------------------------------- 13 rewarded ads
	[Fact]
	public void rewarded_ad_3_gives_100_sausages_and_a_notice()
	{
		Harness.login();
		Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 1");
		string screen = Harness.show();
		// A new account starts with 31 sausages, so 131 is the reward of 100. A time scale of 1
		// shows the game runs at normal speed again after the ad.
		Assert.Contains("sausage_0: \"131\"", screen);
		Assert.Contains("pop_0/TEXT: \"" + G_LANGUAGE.instance.m_string_ad_view_sossage + "\"", screen);
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	public void an_ad_not_watched_grants_nothing_and_says_so(ShowResult a_result)
	{
		Harness.login();
		// The ad's outcome comes from Advertisement.test_result. The finally block puts Finished
		// back, so a failed assert leaves no skipped or failed ad for later tests.
		Advertisement.test_result = a_result;
		try
		{
			Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 1");
		}
		finally
		{
			Advertisement.test_result = ShowResult.Finished;
		}
		// 31 is the starting amount: nothing was granted.
		Assert.Equal(31, user().user_sausage);
		// Skipped and Failed each give their own notice.
		string said = a_result == ShowResult.Skipped ? G_LANGUAGE.instance.m_string_ad_no_view : G_LANGUAGE.instance.m_string_ad_fail;
		Assert.Equal(said, G_POPUP.instance.m_label_notice_ok.text);
		// the guard is lifted: the next tap plays an ad again
		Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 1");
		// 131 = 31 + 100, so the ad after the refused one pays.
		Assert.Equal(131, user().user_sausage);
	}

	[Fact]
	public void with_no_ad_ready_admob_rewards_the_same_way()
	{
		Harness.login();
		// With Advertisement not ready, the reward goes through AndroidAdMob, and test_load_fails
		// makes its video fail to load.
		Advertisement.test_ready = false;
		AndroidAdMob.test_load_fails = true;
		try
		{
			// a video that fails to load grants nothing, says so and lifts the guard
			Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 1");
			Assert.Equal(31, user().user_sausage);
			Assert.Equal(G_LANGUAGE.instance.m_string_ad_fail, G_POPUP.instance.m_label_notice_ok.text);
			AndroidAdMob.test_load_fails = false;
			Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 1", "tap Plugin_UnityAD ShowRewardedAd 3", "wait 1");
		}
		finally
		{
			Advertisement.test_ready = true;
			AndroidAdMob.test_load_fails = false;
		}
		// 31 + 2 × 100 = 231: both watched videos paid, and the failed load paid nothing.
		Assert.Equal(231, user().user_sausage);
		Assert.Equal(G_LANGUAGE.instance.m_string_ad_view_sossage, G_POPUP.instance.m_label_notice_ok.text);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ad_cases_4_to_13_grant_packs_and_random_rewards()
	{
		Harness.login();
		// 5: the event package (item 151) brings 100 sausages
		Harness.run("tap Plugin_UnityAD ShowRewardedAd 5", "wait 1");
		// 131 = 31 + the package's 100.
		Assert.Equal(131, user().user_sausage);
		Assert.Equal(G_LANGUAGE.instance.m_string_bring_ok, G_POPUP.instance.m_label_notice_ok.text);
		// 6-13: whatever the draw, a reward popup opens
		for (int i = 0; i < 4; i++)
		{
			// Closing first lets each assert see only the popup this draw opened, since case 6
			// draws its reward at random.
			G_POPUP.instance.pop_close();
			Harness.run("tap Plugin_UnityAD ShowRewardedAd 6", "wait 1");
			Assert.True(G_POPUP.instance.obj_pop[10].activeSelf);
			Assert.NotEqual("", G_POPUP.instance.m_label_ad_reward.text);
		}
	}

	[Fact]
	public void the_ad_offer_opens_every_120_s_while_ads_are_enabled()
	{
		Harness.login();
		// Before any ad is watched, 130 s pass without the offer.
		Harness.run("wait 130");
		Assert.False(G_POPUP.instance.obj_pop[9].activeSelf);
		// The count runs from the watched ad: the offer is still closed at 118 s and open by 121
		// s.
		Harness.run("tap Plugin_UnityAD ShowRewardedAd 3", "wait 118");
		Assert.False(G_POPUP.instance.obj_pop[9].activeSelf);
		Harness.run("wait 3");
		Assert.True(G_POPUP.instance.obj_pop[9].activeSelf);
		// Closing the offer starts the 120 s again, so it is open once more after 121 s.
		Harness.run("tap G_POPUP on_pop_ad_rewards_close", "wait 121");
		Assert.True(G_POPUP.instance.obj_pop[9].activeSelf);
	}

	// ---------------------------------------------------------------- 14 buffs
	[Fact]
	public void buff_tap_plays_an_ad_then_toggles_the_buff()
	{
		Harness.login();
		G_TIMER timer = G_TIMER.instance;
		// Buff 0 is defence: the tap plays an ad, then the defence count is 1 and the buff is
		// switched on.
		Harness.run("tap G_TIMER on_buff 0", "wait 1");
		Assert.Equal(1, G_CLIENT_DATA.instance.getset_buff_def);
		Assert.Equal(G_LANGUAGE.instance.m_string_ad_view_def, G_POPUP.instance.m_label_notice_ok.text);
		Assert.True(timer.m_b_buff_def);
		Assert.True(timer.m_obj_defBuff_rotate.activeSelf);
		// switched on in the lobby, it works in the stage
		Harness.run("tap G_POPUP pop_close", "tap G_CLIENT send_cs_game_init 1-1", "wait 4");
		// In the stage, the defence buff gives the character a factor of 1.5.
		Assert.Equal(1.5f, V_GAME.instance.m_obj_chars[0].GetComponent<M_CHARACTER>().m_f_defBuff);
		// A second tap only switches the buff off; getset_buff_def stays 1 because the buff's time
		// is not spent.
		Harness.run("tap G_TIMER on_buff 0", "wait 1");
		Assert.False(timer.m_b_buff_def);
		Assert.False(timer.m_obj_defBuff_rotate.activeSelf);
		Assert.Equal(1, G_CLIENT_DATA.instance.getset_buff_def);
	}

	[Fact]
	public void buffs_in_a_stage_raise_defence_attack_and_speed_until_their_time_is_up()
	{
		Harness.login();
		Harness.run("tap G_CLIENT send_cs_game_init 1-1", "wait 4");
		// Buff 0 is defence (1.5), buff 2 is attack (1.2) and buff 1 is speed, which doubles
		// Time.timeScale, as the later taps of 0 and 1 show.
		Harness.run("tap G_TIMER on_buff 0", "tap G_TIMER on_buff 2", "tap G_TIMER on_buff 1", "wait 0.5");
		M_CHARACTER c = V_GAME.instance.m_obj_chars[0].GetComponent<M_CHARACTER>();
		Assert.Equal(1.5f, c.m_f_defBuff);
		Assert.Equal(1.2f, c.m_f_powerBuff);
		Assert.Equal(2f, Time.timeScale);
		// the attack buff's times are up; the others go on
		move_back("buff_ad_attack_TIme", 1);
		move_back("buff_iap_attack_TIme", 1);
		Harness.run("wait 1.5");
		// The attack buff ends: its count drops to 0 and its factor returns to 1.
		Assert.Equal(0, G_CLIENT_DATA.instance.getset_buff_attack);
		Assert.Equal(1f, c.m_f_powerBuff);
		Assert.Equal(1.5f, c.m_f_defBuff);
		Assert.Equal(2f, Time.timeScale);
		// toggled off in the stage
		Harness.run("tap G_TIMER on_buff 0", "tap G_TIMER on_buff 1");
		Assert.Equal(1f, c.m_f_defBuff);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void a_buff_ends_only_when_both_its_ad_and_bought_times_are_up()
	{
		Harness.login();
		Harness.run("tap G_TIMER on_buff 0", "wait 1");
		Harness.run("pause");
		// The ad time is past while the bought time is 60 s ahead, so the buff must go on.
		PlayerPrefs.SetString("buff_ad_def_TIme", UnbiasedTime.Instance.Now().AddSeconds(-1).ToBinary().ToString());
		PlayerPrefs.SetString("buff_iap_def_TIme", UnbiasedTime.Instance.Now().AddSeconds(60).ToBinary().ToString());
		Harness.run("resume", "wait 1.5");
		Assert.Equal(1, G_CLIENT_DATA.instance.getset_buff_def);
		// Now both times are past, so the next check ends the buff.
		move_back("buff_iap_def_TIme", 1);
		Harness.run("wait 1.5");
		Assert.Equal(0, G_CLIENT_DATA.instance.getset_buff_def);
		Assert.False(G_TIMER.instance.m_b_buff_def);
		Assert.False(G_TIMER.instance.m_obj_defBuff_rotate.activeSelf);
	}

	// ---------------------------------------------------------------- 15 timers
	[Fact]
	public void timers_give_a_sausage_a_key_and_the_event_menu_when_due()
	{
		Harness.login();
		// 20 is below level 1's cap of 31, so the sausage timer runs; the login reloads the
		// changed row.
		G_DB.instance.dbManager.Query<DB_user_set>("UPDATE user_set SET user_sausage = 20");
		Harness.run("tap G_CLIENT send_cs_login");
		move_back("keyTIme", 1801); // two due while paused
		move_back("eventTIme", 1);
		Harness.run("wait 185"); // the clock follows the game's time
		string screen = Harness.show();
		// About 180 s in, one sausage takes 20 to 21 and the count restarts, so the label shows
		// just under three minutes. The keys go from the starting 5 to 7 with the two overdue
		// ones.
		Assert.Contains("sausage_0: \"21\"", screen);
		Assert.Matches("sausage_timer: \"\\[ffff00\\]Time\\[-\\] 2:5\\d\"", screen);
		Assert.Equal(7, user().user_key);
		Assert.Contains("event_menu", screen);
		// not yet due: nothing more
		Harness.run("wait 5");
		Assert.Equal(21, user().user_sausage);
		Assert.Equal(7, user().user_key);
	}

	[Fact]
	public void timers_stop_at_the_sausage_cap_and_at_10_keys()
	{
		Harness.login();
		// 10 keys is the key limit and 31 sausages is level 1's cap, so neither due timer gives
		// anything and the sausage timer label is gone.
		G_DB.instance.dbManager.Query<DB_user_set>("UPDATE user_set SET user_key = 10");
		move_back("saussageTIme", 1);
		move_back("keyTIme", 1);
		Harness.run("wait 1.5");
		Assert.Equal(31, user().user_sausage);
		Assert.Equal(10, user().user_key);
		Assert.DoesNotContain("sausage_timer", Harness.show());
	}

	[Fact]
	public void sausages_and_keys_owed_while_quit_are_given_at_the_next_start()
	{
		Harness.login();
		G_DB.instance.dbManager.Query<DB_user_set>("UPDATE user_set SET user_sausage = 15");
		Harness.run("quit");
		DateTime kept = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("saussageTIme")));
		// At quit, the sausage end time is kept about 180 s ahead.
		Assert.InRange((kept - UnbiasedTime.Instance.Now()).TotalSeconds, 170, 181);
		// 30 minutes gone: one sausage due at the end time and ten more after it; two key periods
		// and a bit gone: three keys
		Action<int, int> restart = (a_sausage_past, a_key_past) => {
			// The end times are written as past times. GameHost.start then restarts the host on
			// the same data folder and server url, followed by a new login.
			PlayerPrefs.SetString("saussageTIme", DateTime.Now.AddSeconds(-a_sausage_past).ToBinary().ToString());
			PlayerPrefs.SetString("keyTIme", DateTime.Now.AddSeconds(-a_key_past).ToBinary().ToString());
			Host.GameHost.start(G_CLIENT_DATA.instance.g_url, Harness.data_path, SystemLanguage.English);
			Harness.run("wait 2", "tap LogIn ConncetButtonPress", "wait 2");
		};
		restart(1801, 3700);
		// 15 + 1 + 1800 / 180 = 26 sausages, and 5 + 3 = 8 keys.
		Assert.Equal((26, 8), (user().user_sausage, user().user_key));
		// 100 s past the end: the one sausage due; a key still 10 minutes away: none yet
		Harness.run("quit");
		// A negative a_key_past puts the key end time 600 s ahead.
		restart(100, -600);
		// 26 + 1 = 27 sausages; the keys stay at 8.
		Assert.Equal((27, 8), (user().user_sausage, user().user_key));
	}

	// ---------------------------------------------------------------- 16 missions
	[Fact]
	public void missions_show_their_counters_and_a_claim_marks_one()
	{
		Harness.login();
		Harness.run("tap G_POPUP pop_open 14");
		string screen = Harness.show();
		Assert.Contains("mission_0: \"Receive\"", screen);
		Assert.Contains("mission_1: \"0/5\"", screen);
		Assert.Contains("mission_2: \"0/3\"", screen);
		Assert.Contains("mission_4: \"Receive\"", screen);
		Assert.True(G_INIT.instance.m_obj_mission_mark.activeSelf);
		// Item 124 claims the unit mission: -1 marks it claimed, and with nothing left to claim
		// the mission mark hides.
		Harness.run("tap G_HTTP buy_Item 124 0", "wait 1");
		Assert.Equal(-1, PlayerPrefs.GetInt("mission_unit_get"));
		Assert.Equal(G_LANGUAGE.instance.m_string_mission_reward_ok, G_POPUP.instance.m_label_notice_ok.text);
		Assert.Contains("candy_0: \"20\"", Harness.show()); // the server stand-in's amount
		Assert.False(G_INIT.instance.m_obj_mission_mark.activeSelf);
		// a claimed mission counts no more
		G_DB.instance.update_end_reward3(1, 0);
		Assert.Equal(-1, PlayerPrefs.GetInt("mission_unit_get"));
	}

	// ---------------------------------------------------------------- 17 versus battle
	[Theory]
	[InlineData("1,1,1,1,10,0&2,2,1,1,10,0&3,3,1,1,10,0", "pop_5/TEXT: \"WIN  Rival\"", "1. Hero  10")]
	[InlineData("1,1,9,900,9000,90&2,2,9,900,9000,90&3,3,9,900,9000,90", "pop_6/TEXT: \"LOSE  Rival\"", "1. Rival  10")]
	public void versus_fighters_fight_by_themselves_and_the_result_is_reported(string a_rival_team, string a_popup, string a_first)
	{
		Harness.login();
		rival("Rival", a_rival_team);
		// Registers my nick on the server, so the ranking can list me.
		Harness.run("tap G_HTTP check_nick Hero", "wait 1");
		Harness.run("tap G_HTTP vs_myPower", "wait 1", "tap G_HTTP vs_find 0", "wait 1");
		Assert.Equal("Rival", G_CLIENT_DATA.instance.g_vs_user_nick);
		// Scene 3 is the battle, and 60 s are left for the fighters to end it on their own.
		Harness.run("tap G_SCENE Scene_change 3", "wait 60");
		Assert.Contains(a_popup, Harness.show());
		Harness.run("tap G_HTTP vs_rank 1", "wait 1");
		Assert.Equal(a_first, G_INIT.instance.m_label_vs_rank[0].text);
		// The battle counts once for the battle mission, win or lose.
		Assert.Equal(1, PlayerPrefs.GetInt("mission_battle"));
	}

	[Fact]
	public void versus_damage_follows_power_and_defence_within_reach()
	{
		Harness.login();
		Harness.run("tap G_HTTP vs_myPower", "wait 1", "tap G_HTTP vs_find 0", "wait 1", "tap G_SCENE Scene_change 3");
		M_CHARACTER_VS f = fighter(false, 0);
		// Fixed defence and hp let the damage be traced by hand.
		f.m_i_char_def = 10;
		f.m_f_char_hp = f.m_f_char_hp_first = 100;
		// 0.1 * 20 + 0.8 * (20 - 10) = 10
		f.on_char_suffer(20, f.gameObject);
		Assert.Equal(90f, f.m_f_char_hp, 3);
		// The score label shows the damage of the last hit.
		Assert.Equal("10", f.m_label_score.text);
		// The hp bar is hp over starting hp: 90 / 100.
		Assert.Equal(0.9f, f.m_slider_hp.value, 3);
		// 0.1 * 5 + 0.8 * (5 - 10) < 0: nothing
		f.on_char_suffer(5, f.gameObject);
		Assert.Equal(90f, f.m_f_char_hp, 3);
		Assert.Equal("0", f.m_label_score.text);
		// out of reach (0.8 or more): nothing
		GameObject far = new GameObject("far");
		// At 0.8 away the blow is already out of reach.
		far.transform.position = f.transform.position + new Vector3(0.8f, 0f, 0f);
		f.on_char_suffer(200, far);
		Assert.Equal(90f, f.m_f_char_hp, 3);
		// a melee blow from out of reach: nothing either
		M_CHARACTER_VS mine = fighter(true, 0);	// Momo: melee
		mine.m_obj_enemy = f.gameObject;
		// My melee fighter punches from 2 away.
		mine.transform.position = f.transform.position + new Vector3(2f, 0f, 0f);
		mine.on_punch(0);
		Assert.Equal(90f, f.m_f_char_hp, 3);
		// hp at 0: dead
		f.on_char_suffer(110, f.gameObject);
		Assert.Equal(M_CHARACTER_VS.E_CHARSTATE.DEATH, f.e_state);

		// a shot retired by a hit flies its whole 0.3 s when fired again
		Harness.run("wait 0.02");	// the shots hide themselves as they start
		// All fighters are disabled so none moves or fires while the shot is timed. The time scale
		// is set to 1 so the waits match the shot's flight time.
		foreach (GameObject o in V_BATTLE.instance.m_obj_chars)
			o.GetComponent<M_CHARACTER_VS>().enabled = false;
		foreach (GameObject o in V_BATTLE.instance.m_obj_chars_enemy)
			o.GetComponent<M_CHARACTER_VS>().enabled = false;
		Time.timeScale = 1f;
		GameObject target = fighter(false, 1).gameObject;
		mine.m_obj_enemy = target;
		// Fired at the target, the shot hits within 0.1 s and is retired.
		mine.m_obj_fire.on_fire(target.transform.position, 1, 0f);
		Harness.run("wait 0.1");
		Assert.False(mine.m_obj_fire.b_fire);
		// Fired 5 past the target, it must still be flying at 0.26 s, within its 0.3 s.
		mine.m_obj_fire.on_fire(target.transform.position + new Vector3(5f, 0f, 0f), 1, 0f);
		Harness.run("wait 0.26");
		Assert.True(mine.m_obj_fire.b_fire);
	}

	[Fact]
	public void a_battle_ends_at_the_third_death_of_a_side()
	{
		Harness.login();
		Harness.run("tap G_HTTP vs_myPower", "wait 1", "tap G_HTTP vs_find 0", "wait 1", "tap G_SCENE Scene_change 3");
		V_BATTLE battle = V_BATTLE.instance;
		// The first argument is the slot and the second the side, 1 the enemy's and 0 mine, as the
		// win at the enemy's third death shows.
		battle.on_char_change_after_death(0, 1);
		battle.on_char_change_after_death(1, 1);
		battle.on_char_change_after_death(0, 0);
		battle.on_char_change_after_death(1, 0);
		Assert.False(G_POPUP.instance.obj_pop[5].activeSelf);
		Assert.False(G_POPUP.instance.obj_pop[6].activeSelf);
		battle.on_char_change_after_death(2, 1);
		// The enemy's third death wins: popup 5 is the win and popup 6 the loss.
		Assert.True(G_POPUP.instance.obj_pop[5].activeSelf);
		Assert.False(G_POPUP.instance.obj_pop[6].activeSelf);
		// deaths counted after it (a close battle) keep the win, reported once
		battle.on_char_change_after_death(2, 0);
		battle.on_char_change_after_death(0, 1);
		Harness.run("wait 1");
		Assert.False(G_POPUP.instance.obj_pop[6].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("mission_battle"));
		// a new battle counts from 0 again; my third death loses
		G_POPUP.instance.pop_close();
		// Opening the battle scene again starts both death counts from 0.
		Harness.run("tap G_SCENE Scene_change 3");
		battle.on_char_change_after_death(0, 0);
		battle.on_char_change_after_death(1, 0);
		battle.on_char_change_after_death(2, 0);
		Assert.True(G_POPUP.instance.obj_pop[6].activeSelf);
		Assert.False(G_POPUP.instance.obj_pop[5].activeSelf);
	}

	[Fact]
	public void my_versus_info_reads_back_as_the_same_fighters()
	{
		Harness.login();
		// Character 4 goes to level 4, one item is added, and every item is worn by character 7 at
		// level 2, so both level and equipment shape the string.
		G_DB.instance.dbManager.Query<DB_user_set>("UPDATE user_get_character SET char_level = 4 WHERE char_no = 4");
		G_DB.instance.update_end_reward2(0);
		G_DB.instance.dbManager.Query<DB_user_set>("UPDATE user_get_equip SET equip_char_id = 7, equip_join = 1, equip_level = 2");
		// The login reloads the changed rows before init_my_vs_info reads them.
		Harness.run("tap G_CLIENT send_cs_login");
		// Fed back as the opponent's info, my own string builds the enemy side, so each pair of
		// fighters must match.
		G_CLIENT_DATA.instance.g_vs_user_info = G_INIT.instance.init_my_vs_info();
		Harness.run("tap G_SCENE Scene_change 3");
		for (int i = 0; i < 3; i++)
		{
			M_CHARACTER_VS mine = fighter(true, i), theirs = fighter(false, i);
			Assert.Equal(mine.m_i_char_no, theirs.m_i_char_no);
			Assert.Equal(mine.m_i_char_power, theirs.m_i_char_power);
			Assert.Equal(mine.m_f_char_hp, theirs.m_f_char_hp);
			Assert.Equal(mine.m_i_char_def, theirs.m_i_char_def);
		}
		// slot 2's level 4 and slot 3's equipment count as init_character(0) counts them
		Assert.Equal("1,0,1,33,330,11&2,4,4,42,420,14&3,7,1,42,330,11", G_CLIENT_DATA.instance.g_vs_user_info);
	}

	// ---------------------------------------------------------------- 18 ranking and profiles
	[Fact]
	public void ranking_score_and_another_players_team()
	{
		Harness.login();
		// The rival's team is a single fighter: character 4 at level 3, attack 50, hp 400, defence
		// 20.
		rival("Rival", "1,4,3,50,400,20");
		Harness.run("tap G_HTTP check_nick Hero", "wait 1");
		G_CLIENT_DATA.instance.g_vs_user_nick = "Rival";
		// vs_winlose 1 reports a win over g_vs_user_nick: Hero gets 10 and Rival stays at 0.
		Harness.run("tap G_HTTP vs_winlose 1", "wait 1");
		Harness.run("tap G_HTTP vs_rank 1", "wait 1", "tap G_HTTP vs_view_enemy Rival", "wait 1");
		string screen = Harness.show();
		Assert.Contains("rank_0: \"1. Hero  10\"", screen);
		Assert.Contains("rank_1: \"2. Rival  0\"", screen);
		Assert.Equal("1", G_INIT.instance.m_label_vs_my_rank.text);
		Assert.Contains("vs_view_char_0: \"Bobo Lv3  ATK 50  HP 400  DEF 20\"", screen);
		// vs_score fills my own nick and score labels.
		Harness.run("tap G_HTTP vs_score", "wait 1");
		Assert.Equal("Hero", G_INIT.instance.m_label_vs_my_nick.text);
		Assert.Equal("10", G_INIT.instance.m_label_vs_my_score.text);
		// a player with no team
		Harness.run("tap G_HTTP vs_view_enemy Nobody", "wait 1");
		Assert.Equal(G_LANGUAGE.instance.m_string_vs_data_x, G_INIT.instance.m_label_vs_view_char[0].text);
	}
}
