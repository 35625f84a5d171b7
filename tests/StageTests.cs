// The adventure stage with its skills, allies and character death, and the rules it rests on: the
// fill of M_FILLAMOUNT, the damage of M_CHARACTER and M_ENEMY, and G_DB's stage entry, reward draw,
// experience and progress.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>
	/// Reads the first row of user_set; each test takes that row as the logged-in player and reads
	/// it again after every step, so the values are never stale.
	/// </summary>
	static DB_user_set user()
	{
		return G_DB.instance.dbManager.Query<DB_user_set>("SELECT * FROM user_set")[0];
	}

	/// <summary>
	/// Runs a raw statement through the query call with DB_user_set as the row type and throws the
	/// rows away, so it serves UPDATE statements.
	/// </summary>
	static void sql(string a_sql)
	{
		G_DB.instance.dbManager.Query<DB_user_set>(a_sql);
	}

	/// <summary>
	/// A slot indexes V_GAME's character objects in party order, so slot 0 is the first fighter of
	/// the party.
	/// </summary>
	static M_CHARACTER fighter(int a_slot)
	{
		return V_GAME.instance.m_obj_chars[a_slot].GetComponent<M_CHARACTER>();
	}

	static M_ENEMY enemy(int a_index)
	{
		return V_GAME.instance.m_obj_enemy[a_index].GetComponent<M_ENEMY>();
	}

	/// <summary>
	/// Sums the hp of enemies 0 to 2, so a test can tell that some enemy was hurt without knowing
	/// which one the shot reached.
	/// </summary>
	static float enemy_hp()
	{
		float hp = 0;
		for (int i = 0; i < 3; i++)
			hp += enemy(i).m_f_enemy_hp;
		return hp;
	}

	/// <summary>
	/// The UPDATE has no WHERE clause, so it sets level and experience on every user_set row at
	/// once.
	/// </summary>
	static void set_user(int a_level, int a_exp)
	{
		sql("UPDATE user_set SET user_level = " + a_level + ", user_exp = " + a_exp);
	}

	// ---------------------------------------------------------------- jobs

	[Fact]
	public void auto_play_clears_the_stage_with_reward_experience_and_next_stage()
	{
		Harness.login();
		// 80 + the stage's 31 passes the 100 that level 1 needs: a level-up with its reward.
		set_user(1, 80);
		// At 1.5 s the stage screen is up but no enemy has spawned; by 3.5 s all three stand with
		// full hp bars.
		string screen = Harness.run("tap G_CLIENT send_cs_game_init 1-1", "wait 1.5", "show");
		Assert.Contains("2_Stage/stage_title: \"2\"", screen);
		Assert.DoesNotContain("enemy_0", screen);
		screen = Harness.run("wait 2", "show");
		Assert.Contains("2_Stage/bg/enemy_0/hp/bar: slider 1", screen);
		Assert.Contains("2_Stage/bg/enemy_2/hp/bar: slider 1", screen);

		// Auto play is left to run for 90 s, long enough for the stage to end and its finish popup
		// to open.
		Harness.run("set G_CLIENT_DATA g_b_auto true", "wait 90");
		screen = Harness.show();
		Assert.Contains("Popups/pop_4/TEXT", screen);
		DB_user_set u = user();
		// The stage's draw: 300 gold, equipment 7 or 21, or character 2; whichever the popup names is kept.
		string reward = G_POPUP.instance.m_label_stage_finish.text;
		// The reward is drawn at random, so the test reads the popup text and checks only the
		// store that matches it.
		if (reward == "GOLD +300")
			Assert.Equal(300, u.user_gold);
		else if (reward.StartsWith("EQUIP "))
			Assert.Single(G_DB.instance.dbManager.Query<DB_user_get_equip>("SELECT * FROM user_get_equip WHERE equip_no IN (7, 21)"));
		else
		{
			Assert.Equal("CHARACTER Lulu", reward);
			Assert.Single(G_DB.instance.dbManager.Query<DB_user_get_character>("SELECT * FROM user_get_character WHERE char_no = 2"));
		}
		// 80 + 31 = 111: the experience is kept whole after the level-up and is not reduced by the
		// 100 spent on it.
		Assert.Equal(111, u.user_exp);
		Assert.Equal(2, u.user_level);
		// Level 1's reward is 20 sausages; the stage was free (the tutorial is not over).
		Assert.Equal(51, u.user_sausage);
		Assert.Contains("notice_4/TEXT: \"" + G_LANGUAGE.instance.m_string_levelup_sossage.Replace("&", "20") + "\"", screen);
		Assert.Equal(2, u.user_stage);
	}

	[Fact]
	public void manual_play_moves_the_player_and_its_shot_hits_an_enemy()
	{
		Harness.login();
		Harness.run("tap G_CLIENT send_cs_game_init 1-1", "wait 3.5");
		// The x position is recorded first; holding right for 2 s must move the player more than
		// 0.3 units.
		float x = V_GAME.instance.m_obj_character.transform.position.x;
		Harness.run("axis Horizontal 1", "wait 2", "axis Horizontal 0");
		Assert.True(V_GAME.instance.m_obj_character.transform.position.x > x + 0.3f);

		float hp = enemy_hp();
		Harness.run("tap M_CHARACTER on_punch 0", "wait 1");
		Assert.True(enemy_hp() < hp);
		// The enemies fight back once they are near or hit.
		Harness.run("wait 2");
		Assert.True(fighter(0).m_f_char_hp < fighter(0).m_f_char_hp_first);

		// Hurt past the x limit, the player is held at the edge.
		ThidPersonExampleController.instance.b_attack = false;
		ThidPersonExampleController.instance.b_suffer = true;
		Transform player = V_GAME.instance.m_obj_character.transform;
		player.position = new Vector3(2f, player.position.y, player.position.z);
		Harness.run("wait 0.02");
		Assert.Equal(1.5f, player.position.x, 3);
	}

	[Fact]
	public void entering_a_stage_is_refused_without_sausages_or_with_a_full_bag()
	{
		Harness.login();
		// Tutorial 1 makes entry cost sausages; taking 29 of the 31 leaves 2, which the lobby
		// shows and which is too few to enter.
		Harness.run("set G_CLIENT_DATA getset_tutorial 1", "tap G_DB update_sausage G_CLIENT_DATA.getset_id -29 1");
		string screen = Harness.run("tap G_CLIENT send_cs_game_init 1-1", "show");
		Assert.Contains("pop_1/notice_5/TEXT: \"" + G_LANGUAGE.instance.m_string_no_sossage + "\"", screen);
		Assert.Contains("1_Lobby/top/sausage_0: \"2\"", screen);
		Assert.DoesNotContain("2_Stage", screen);

		// Sausages are restored and the popup closed, then g_equip_max items fill the bag, so the
		// refusal now comes from the bag alone.
		Harness.run("tap G_DB update_sausage G_CLIENT_DATA.getset_id 29 1", "tap G_POPUP pop_close");
		for (int i = 0; i < G_CLIENT_DATA.instance.g_equip_max; i++)
			G_DB.instance.update_end_reward2(0);
		screen = Harness.run("tap G_CLIENT send_cs_game_init 1-1", "show");
		Assert.Contains("pop_1/notice_6/TEXT: \"" + G_LANGUAGE.instance.m_string_go_equip + "\"", screen);
		Assert.DoesNotContain("2_Stage", screen);
	}

	[Fact]
	public void skill_gauges_fill_and_each_skill_kind_fires_its_effect()
	{
		Harness.login();
		// Rex (9) leads Momo and Coco: his skills are a stronger shot, a power buff, the allies and
		// the transform into Rex Max (10), whose second skill is the speed buff.
		G_DB.instance.update_end_reward3(9, 0);
		G_DB.instance.update_end_reward2(21);	// a heart (50 hp) that Rex wears
		sql("UPDATE user_get_equip SET equip_char_id = 9, equip_join = 1");
		// The party becomes 9, 0 and 7 in that order, so slot 0, the fighter checked below, is
		// Rex.
		Harness.run("tap G_CLIENT send_cs_char_change G_CLIENT_DATA.getset_id 9,0,7", "tap G_CLIENT send_cs_game_init 1-1", "wait 3.5");
		M_CHARACTER rex = fighter(0);
		Assert.Equal(9, rex.m_i_char_no);

		// Level 1 opens the first slot only; its gauge refills from empty, a fifteenth each 0.1 s or so.
		M_FILLAMOUNT gauge = V_GAME.instance.m_btn_skillSlot[0].GetComponent<M_FILLAMOUNT>();
		gauge.draw_zero();	// emptied, as after a use
		Harness.run("wait 3");
		// 3 s gives about 0.18, so a full gauge takes roughly 14 to 20 s; the further 16 s wait,
		// 19 s in all, reaches full and shows the ready mark.
		Assert.InRange(gauge.us.fillAmount, 0.15f, 0.21f);
		Assert.Equal(0f, V_GAME.instance.m_btn_skillSlot[1].GetComponent<M_FILLAMOUNT>().us.fillAmount);
		Assert.DoesNotContain("skill_slot_0/ready", Harness.show());
		Harness.run("wait 16");
		Assert.Contains("skill_slot_0/ready", Harness.show());

		int power = rex.m_i_char_power;
		// Skill 1 fires a shot that carries twice the fighter's power, while his own power stays
		// unchanged.
		Harness.run("tap M_CHARACTER on_punch 1");
		Assert.Equal(power * 2, rex.m_obj_fire.m_i_power);
		// Skill 2 doubles his power and shows special 0; after 4.5 s the buff has ended and both
		// are back.
		Harness.run("wait 1", "tap M_CHARACTER on_punch 2");
		Assert.Equal(power * 2, rex.m_i_char_power);
		Assert.True(rex.m_obj_specials[0].activeSelf);
		Harness.run("wait 4.5");
		Assert.Equal(power, rex.m_i_char_power);
		Assert.False(rex.m_obj_specials[0].activeSelf);

		// Skill 4 transforms Rex into number 10 and swaps the running sprite.
		Harness.run("tap M_CHARACTER on_punch 4");
		Assert.Equal(10, rex.m_i_char_no);
		Assert.Contains("char_0: sprite char_11_run", Harness.show());
		// In the transformed form the second skill sets speed to one third instead of 0.5 and
		// shows special 1; after 7.5 s all of it reverts with the form.
		Harness.run("tap M_CHARACTER on_punch 2");
		Assert.Equal(0.3333333333f, rex.m_f_char_speed);
		Assert.True(rex.m_obj_specials[1].activeSelf);
		Harness.run("wait 7.5");
		Assert.Equal(9, rex.m_i_char_no);
		Assert.Equal(0.5f, rex.m_f_char_speed);
		Assert.False(rex.m_obj_specials[1].activeSelf);
		// the revert leaves his health as it was: the heart is counted once
		float health = rex.m_f_char_hp;
		// A second revert call must not add the heart's 50 hp again.
		rex.reset_char_change();
		Assert.Equal(health, rex.m_f_char_hp);

		float hp = enemy_hp();
		// Skill 3 brings two allies on screen within 0.1 s; they hurt the enemies within 4.5 s and
		// are gone 1 s after that.
		string screen = Harness.run("tap M_CHARACTER on_punch 3", "wait 0.1", "show");
		Assert.Contains("2_Stage/friend_0: sprite char_01_run", screen);
		Assert.Contains("2_Stage/friend_1: sprite char_08_run", screen);
		Harness.run("wait 4.5");
		Assert.True(enemy_hp() < hp);
		Harness.run("wait 1");
		Assert.False(V_GAME.instance.m_char_friend[0].activeSelf);
		Assert.False(V_GAME.instance.m_char_friend[1].activeSelf);
	}

	[Fact]
	public void a_dead_fighter_gives_way_to_the_next_and_the_last_death_loses_the_stage()
	{
		Harness.login();
		Harness.run("tap G_CLIENT send_cs_game_init 1-1", "wait 3.5");
		// With 1 hp the first enemy hit kills; walking right for 1.5 s brings the fighter into
		// reach.
		fighter(0).m_f_char_hp = 1;
		Harness.run("axis Horizontal 1", "wait 1.5", "axis Horizontal 0", "wait 2");
		Assert.Equal(M_CHARACTER.E_CHARSTATE.DEATH, fighter(0).e_state);
		// The index of the fighter in play moves from 0 to 1, the dead fighter leaves the player
		// group and its HUD gauge is empty.
		Assert.Equal(1, G_CLIENT_DATA.instance.g_i_gamePlay_char);
		string screen = Harness.show();
		Assert.DoesNotContain("player/char_0", screen);
		Assert.Contains("player/char_1: sprite char_05", screen);
		Assert.Contains("hud/char_icon_0/gauge: sprite  fill 0", screen);

		// With the two others at 1 hp, the third death ends the stage: the title turns to GAME
		// OVER, no reward popup opens and the stage does not advance.
		fighter(1).m_f_char_hp = 1;
		fighter(2).m_f_char_hp = 1;
		screen = Harness.run("wait 4", "show");
		Assert.Equal(M_CHARACTER.E_CHARSTATE.DEATH, fighter(2).e_state);
		Assert.Contains("stage_title: \"[FF0000FF]GAME OVER[-]\"", screen);
		Assert.DoesNotContain("Popups/pop_4", screen);
		Assert.Equal(1, user().user_stage);
	}

	// ---------------------------------------------------------------- rules

	[Fact]
	public void fill_amount_fills_by_steps_marks_full_once_and_resets()
	{
		Harness.login();
		Harness.run("tap G_CLIENT send_cs_game_init 1-1");
		// Slot 2 is closed at level 1, so only these calls move it.
		M_FILLAMOUNT f = V_GAME.instance.m_btn_skillSlot[1].GetComponent<M_FILLAMOUNT>();
		GameObject ready = f.m_obj_autoring;
		// A fill of 1.5 gives 0.1, and the stored field follows the image's amount.
		f.draw_fill(1.5f);
		Assert.Equal(0.1f, f.us.fillAmount, 4);
		Assert.Equal(f.us.fillAmount, f.m_f_fillAmount);
		// A gauge not yet full is not emptied.
		f.draw_zero();
		Assert.Equal(0.1f, f.us.fillAmount, 4);
		// A fill of 14 more is still short of full; one more reaches it, which shows the ready
		// ring once and sets m_fill_max.
		f.draw_fill(14f);
		Assert.False(ready.activeSelf);
		f.draw_fill(1f);
		Assert.True(ready.activeSelf && f.m_fill_max);
		// With the ring hidden by hand, a further fill on a full gauge does not show it again;
		// draw_max_check does, and clears m_fill_max.
		ready.SetActive(false);
		f.draw_fill(1f);
		Assert.False(ready.activeSelf);
		f.draw_max_check();
		Assert.True(ready.activeSelf);
		Assert.False(f.m_fill_max);
		// On a full gauge draw_zero empties it and hides the ring, and a check after that shows
		// nothing.
		f.draw_zero();
		Assert.Equal(0f, f.us.fillAmount);
		Assert.False(ready.activeSelf);
		f.draw_max_check();
		Assert.False(ready.activeSelf);

		// A dead fighter's gauge empties, turns its frame red and stays empty.
		f.draw_init();
		Assert.Equal(1f, f.us.fillAmount);
		f.m_special_active = true;
		f.draw_death();
		Harness.run("wait 1");
		Assert.Equal(0f, f.us.fillAmount);
		Assert.False(ready.activeSelf);
		Color red = f.transform.parent.GetComponent<UISprite>().color;
		Assert.True(red.r > 0.99f && red.g < 0.01f);
		f.draw_init();
		Assert.False(f.m_b_death);
		Assert.True(f.transform.parent.GetComponent<UISprite>().color.g > 0.3f);
	}

	[Fact]
	public void damage_is_a_tenth_of_the_power_plus_most_of_what_passes_the_defence()
	{
		Harness.login();
		Harness.run("tap G_CLIENT send_cs_game_init 1-1");
		// Momo at level 1: 30 + 3 power, 10 + 1 defence, 300 + 30 hp; enemy 2 at level 1: 18 + 2,
		// 3 + 1 defence, 110 + 10 hp.
		M_CHARACTER momo = fighter(0);
		// These are level 1 stats read as base plus one level's growth, e.g. power 30 + 3 = 33.
		Assert.Equal(new[] { 33, 11, 330 }, new[] { momo.m_i_char_power, momo.m_i_char_def, (int)momo.m_f_char_hp });
		M_ENEMY e = enemy(0);
		Assert.Equal(new[] { 20, 4, 120 }, new[] { e.m_i_enemy_power, e.m_i_enemy_def, e.m_i_enemy_hp_first });

		// 10 + 0.8 * (100 - 11); doubled defence: 10 + 0.8 * (100 - 22); below the defence: nothing.
		momo.on_char_suffer(100, null, 0, null);
		Assert.Equal(330 - 81.2f, momo.m_f_char_hp, 3);
		momo.m_f_defBuff = 2f;
		momo.on_char_suffer(100, null, 0, null);
		Assert.Equal(330 - 81.2f - 72.4f, momo.m_f_char_hp, 3);
		momo.on_char_suffer(10, null, 0, null);
		Assert.Equal(330 - 81.2f - 72.4f, momo.m_f_char_hp, 3);
		Assert.Equal(M_CHARACTER.E_CHARSTATE.SUFFER, momo.e_state);
		momo.on_char_suffer(1000, null, 0, null);
		Assert.Equal(M_CHARACTER.E_CHARSTATE.DEATH, momo.e_state);

		// 5 + 0.8 * (50 - 4); a weak hit is floored at 0; the last hit kills.
		e.on_enemy_suffer(50, 1);
		Assert.Equal(120 - 41.8f, e.m_f_enemy_hp, 3);
		Assert.Equal((120 - 41.8f) / 120, e.m_slider_hp.value, 3);
		e.on_enemy_suffer(3, 1);
		Assert.Equal(120 - 41.8f, e.m_f_enemy_hp, 3);
		e.on_enemy_suffer(200, 1);
		Assert.Equal(M_ENEMY.E_ENEMYSTATE.DEATH, e.e_state);

		// The shot carries the power times the power buff, every third normal hit 1.5 times that.
		Harness.run("wait 4");
		M_CHARACTER bobo = fighter(1);
		Assert.Equal(1, G_CLIENT_DATA.instance.g_i_gamePlay_char);
		List<int> shots = new List<int>();
		bobo.m_f_powerBuff = 1.2f;
		for (int i = 0; i < 3; i++)
		{
			Harness.run("tap M_CHARACTER on_punch 0", "wait 0.6");
			shots.Add(bobo.m_obj_fire.m_i_power);
		}
		Assert.Equal(new[] { 39, 39, 59 }, shots);
	}

	[Fact]
	public void stage_entry_costs_the_stage_sausages_only_after_the_tutorial()
	{
		Harness.login();
		// Before the tutorial ends, entering 1-1 costs nothing: the 31 sausages stay.
		JSONObject join = G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-1")[0];
		Assert.Equal(31, user().user_sausage);
		Assert.NotNull(join.GetField("sausage_error"));

		PlayerPrefs.SetInt("tutorial", 1);
		// Once the tutorial is done, 1-10 costs 5 sausages (31 to 26), and 1-1 with 3 in stock
		// takes all 3.
		G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-10");
		Assert.Equal(26, user().user_sausage);
		sql("UPDATE user_set SET user_sausage = 3");
		join = G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-1")[0];
		Assert.Equal(0, user().user_sausage);
		Assert.NotNull(join.GetField("sausage_error"));
		Assert.NotNull(join.GetField("equip_error"));
		join = G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-1")[0];
		Assert.Null(join.GetField("sausage_error"));

		// Equipment worn does not fill the bag.
		sql("UPDATE user_set SET user_sausage = 30");
		// g_equip_max items fill the bag; one of them is then marked worn before the next entry is
		// checked.
		for (int i = 0; i < G_CLIENT_DATA.instance.g_equip_max; i++)
			G_DB.instance.update_end_reward2(0);
		sql("UPDATE user_get_equip SET equip_join = 1 WHERE equip_auto_no = 1");
		Assert.NotNull(G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-1")[0].GetField("equip_error"));
		G_DB.instance.update_end_reward2(0);
		Assert.Null(G_DB.instance.select_game_stage_join(G_CLIENT_DATA.instance.getset_id, "1-1")[0].GetField("equip_error"));
	}

	[Fact]
	public void reward_draw_follows_the_weights_and_each_kind_is_granted()
	{
		Harness.login();
		// Each argument weighs one reward kind, 1 to 4: a single non-zero weight always returns
		// its kind, weights on kinds 2 and 4 only ever return 2 or 4, and all-zero weights throw.
		Assert.Equal(1, G_DB.instance.play_reward_calc(5, 0, 0, 0));
		Assert.Equal(4, G_DB.instance.play_reward_calc(0, 0, 0, 1));
		for (int i = 0; i < 50; i++)
			Assert.Contains(G_DB.instance.play_reward_calc(0, 3, 0, 2), new[] { 2, 4 });
		Assert.ThrowsAny<ArgumentException>(() => G_DB.instance.play_reward_calc(0, 0, 0, 0));

		// Stage 1-2 pays "400,700&14,150&28,100&3,50"; test mode forces the case.
		string id = G_CLIENT_DATA.instance.getset_id;
		// Test mode picks the reward case, 1 to 4, in place of the draw, one for each part of the
		// stage's reward string.
		G_CLIENT_DATA.instance.g_b_testMode = true;
		G_CLIENT_DATA.instance.g_i_testModeRewardCase = 1;
		Assert.Equal(400, G_DB.instance.update_game_end_reward(id, "1-2").GetField("gold").i);
		Assert.Equal(400, user().user_gold);
		G_CLIENT_DATA.instance.g_i_testModeRewardCase = 2;
		Assert.Equal(2, G_DB.instance.update_game_end_reward(id, "1-2").GetField("equip_kind").i);
		G_CLIENT_DATA.instance.g_i_testModeRewardCase = 3;
		Assert.Equal(4, G_DB.instance.update_game_end_reward(id, "1-2").GetField("equip_kind").i);
		List<DB_user_get_equip> equips = G_DB.instance.dbManager.Query<DB_user_get_equip>("SELECT * FROM user_get_equip ORDER BY equip_auto_no");
		// The two equipment rewards are stored in the order granted, 14 then 28, and neither is
		// worn.
		Assert.Equal(new[] { 14, 28 }, equips.ConvertAll(q => q.equip_no).ToArray());
		Assert.All(equips, q => Assert.Equal(0, q.equip_join));
		G_CLIENT_DATA.instance.g_i_testModeRewardCase = 4;
		// Case 4 grants character 3 and opens popup 2.
		Assert.Equal(3, G_DB.instance.update_game_end_reward(id, "1-2").GetField("char").i);
		Assert.Single(G_DB.instance.dbManager.Query<DB_user_get_character>("SELECT * FROM user_get_character WHERE char_no = 3"));
		Assert.True(G_POPUP.instance.obj_pop[2].activeSelf);
		// Test mode is a flag on the shared client data, so it is switched back off for later
		// draws.
		G_CLIENT_DATA.instance.g_b_testMode = false;
	}

	[Fact]
	public void experience_levels_up_once_per_stage_by_the_level_cost_bands()
	{
		Harness.login();
		string id = G_CLIENT_DATA.instance.getset_id;
		// (level, exp, stage) -> (level, exp): 1-1 gives 30 + 1, 10-10 gives 1200 + 100 * 40.
		int[,] cases = {
			{ 1, 0, 1, 1, 31 }, { 1, 69, 1, 2, 100 }, { 1, 0, 100, 2, 5200 },
			{ 21, 9868, 1, 21, 9899 }, { 21, 9869, 1, 22, 9900 }, { 151, 0, 100, 151, 0 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			set_user(cases[i, 0], cases[i, 1]);
			// Stage 1 stands for 1-1 and any other value for 10-10.
			G_DB.instance.update_game_end_exp(id, cases[i, 2] == 1 ? "1-1" : "10-10");
			Assert.Equal(new[] { cases[i, 3], cases[i, 4] }, new[] { user().user_level, user().user_exp });
		}
	}

	[Fact]
	public void level_rewards_cycle_sausages_gold_candy_by_band()
	{
		Harness.login();
		// level -> sausage, gold, candy added
		int[,] cases = {
			{ 1, 20, 0, 0 }, { 2, 0, 10000, 0 }, { 3, 0, 0, 100 }, { 10, 20, 0, 0 }, { 11, 0, 20000, 0 },
			{ 40, 40, 0, 0 }, { 42, 0, 0, 300 }, { 101, 0, 50000, 0 }, { 103, 300, 0, 0 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			DB_user_set before = user();
			G_DB.instance.check_level_reward(cases[i, 0]);
			DB_user_set after = user();
			Assert.Equal(new[] { cases[i, 1], cases[i, 2], cases[i, 3] },
				new[] { after.user_sausage - before.user_sausage, after.user_gold - before.user_gold, after.user_candy - before.user_candy });
			Assert.True(G_POPUP.instance.obj_notice[4].activeSelf);
		}
	}

	[Fact]
	public void stage_progress_moves_only_from_the_furthest_stage()
	{
		Harness.login();
		// A stage is numbered (chapter - 1) * 10 + its number, so 3-4 is 24 and 2-10 is 20;
		// progress rises by one only when the cleared stage equals user_stage, so clearing 1-1
		// again leaves 2.
		G_DB.instance.update_stage("1-1");
		Assert.Equal(2, user().user_stage);
		G_DB.instance.update_stage("1-1");
		Assert.Equal(2, user().user_stage);
		sql("UPDATE user_set SET user_stage = 24");
		G_DB.instance.update_stage("3-4");
		Assert.Equal(25, user().user_stage);
		sql("UPDATE user_set SET user_stage = 20");
		G_DB.instance.update_stage("2-10");
		Assert.Equal(21, user().user_stage);
	}
}
