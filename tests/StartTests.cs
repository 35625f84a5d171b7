// Start, login, tutorial, language, sound, notice and connection, back key, Google Play services
// and the small components, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game through Harness.start or Harness.login, drives it with text commands
/// passed to Harness.run (tap, wait, key, network, show), and then checks the screen dump, the
/// console output, PlayerPrefs, the server's answers or the local database.
/// </summary>
public class StartTests
{
	// Starts the host again on the same server and data folder, as a second start of the game.
	static void restart(SystemLanguage a_lang)
	{
		// Uses the same server address and data folder as the earlier start, so the saved
		// PlayerPrefs and database are still there;
		// login_makes_a_new_account_and_a_second_start_logs_the_same_id_in relies on this to find
		// the same id again.
		Host.GameHost.start(G_CLIENT_DATA.instance.g_url, Harness.data_path, a_lang);
	}

	// Runs a_action with the console captured, and returns what was written.
	static string log(Action a_action)
	{
		// The old writer is put back in the finally block, so a failing assertion inside a_action
		// does not leave later output captured; in that case the exception reaches the caller and
		// the captured text is dropped.
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { a_action(); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	static string b64(string a_text)
	{
		// Ids and nicks are sent as Base64 of their UTF-8 bytes; user_nick is stored in this form
		// too, which the tutorial test compares.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(a_text));
	}

	// A request to the game's server as G_HTTP sends it; returns the answer's text.
	static string post(string a_page, params string[] a_fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		// a_fields alternates names and values, so ("ID", x) makes one field; an odd count throws
		// at a_fields[i + 1], and a repeated name keeps its last value.
		for (int i = 0; i < a_fields.Length; i += 2)
			form[a_fields[i]] = a_fields[i + 1];
		using (HttpClient client = new HttpClient())
			return client.PostAsync(G_CLIENT_DATA.instance.g_url + a_page, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	static string column(int a_line, int a_lang)
	{
		// Reads row a_line and comma column a_lang; the columns follow language_parse's numbers,
		// so 0 is Korean, 1 English and 4 Vietnamese.
		return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "language.txt"))[a_line].Split(',')[a_lang];
	}

	[Fact]
	public void start_loads_the_game_with_intro_music_labels_and_store()
	{
		Harness.start(SystemLanguage.Korean);
		string output = log(() =>
		{
			restart(SystemLanguage.Korean);
			// The waits add up: at 0.5 s only the loading screen shows, at 1.2 s the first intro
			// frame, and at 1.9 s the second frame with the title music.
			string loading = Harness.run("wait 0.5", "show");
			Assert.Contains("Loading/progress", loading);
			Assert.DoesNotContain("0_Intro", loading);
			string first = Harness.run("wait 0.7", "show");
			Assert.Contains("0_Intro/intro_char_0: sprite intro_01", first);
			Assert.DoesNotContain("intro_char_1", first);
			Assert.DoesNotContain("Loading/", first);
			string second = Harness.run("wait 0.7", "show");
			Assert.Contains("0_Intro/intro_char_1: sprite intro_02", second);
			Assert.DoesNotContain("intro_char_0", second);
			Assert.Contains("music: bgm_title", second);
		});
		// Checked after log returns; the store product lines were written to the console during
		// the restart, so they appear in output.
		Assert.Equal("캐릭터", G_LANGUAGE.instance.m_label_menu_char.text);
		Assert.Contains("[Store] product com.daltatia.larvaaction_300candy", output);
		Assert.Contains("[Store] product com.daltatia.larvaaction_unlimitedaattack1day", output);
	}

	[Fact]
	public void login_makes_a_new_account_and_a_second_start_logs_the_same_id_in()
	{
		Harness.start(a_save: true);
		Harness.run("tap LogIn ConncetButtonPress", "wait 2");
		string id = PlayerPrefs.GetString("id");
		// A new id ends with the device language's name, English for this start.
		Assert.EndsWith("English", id);
		string screen = Harness.show();
		// A fresh account starts at level 1 with 31 sausage and no candy or gold.
		foreach (string s in new[] { "level_0: \"1\"", "sausage_0: \"31\"", "candy_0: \"0\"", "gold_0: \"0\"" })
			Assert.Contains("1_Lobby/top/" + s, screen);
		Assert.Contains("music: bgm_lobby", screen);
		List<DB_user_get_character> chars = G_DB.instance.dbManager.Query<DB_user_get_character>("SELECT * FROM user_get_character WHERE char_join > 0 ORDER BY char_join");
		// Characters 0, 4 and 7 join, in order of char_join.
		Assert.Equal(new[] { 0, 4, 7 }, chars.Select(c => c.char_no));
		DB_user_set user = G_DB.instance.dbManager.Query<DB_user_set>("SELECT * FROM user_set")[0];
		Assert.Equal(31, user.user_sausage);
		Assert.Equal(5, user.user_key);
		Assert.Equal(1, G_CLIENT_DATA.instance.getset_mission_login);
		Assert.Equal(0, G_CLIENT_DATA.instance.getset_mission_adventure);
		// Before a nick is set, check_id answers -1; once check_nick has run it answers 0, as the
		// second half of the test shows.
		Assert.Contains("\"ErrorCode\":\"-1\"", post("check_id.php", "ID", b64(id)));

		// a second start, the server's too: the same id is known and the saved game kept
		Harness.run("tap G_HTTP check_nick Hero", "wait 1", "tap G_DB update_sausage G_CLIENT_DATA.getset_id 10 1");
		// Restarts the server on the same server.json, so the account made above survives it.
		GameServer.Server.Start(G_CLIENT_DATA.instance.g_url, "1", 0, 0, Path.Combine(Harness.data_path, "server.json"));
		restart(SystemLanguage.English);
		// Waits for loading before login; the id must match even though the device language is now
		// English.
		Harness.run("wait 2", "tap LogIn ConncetButtonPress", "wait 2");
		Assert.Equal(id, G_CLIENT_DATA.instance.getset_id);
		Assert.Contains("\"ErrorCode\":\"0\"", post("check_id.php", "ID", b64(id)));
		screen = Harness.show();
		Assert.Contains("1_Lobby/top/sausage_0: \"41\"", screen);
		Assert.Contains("1_Lobby/top/nick_0: \"Hero\"", screen);
	}

	[Fact]
	public void tutorial_takes_a_free_nick_refuses_a_held_one_and_ends()
	{
		Harness.login();
		post("join.php", "ID", b64("other"));
		// A second account holds "Taken", so the player's check_nick for that name must be
		// refused.
		Assert.Contains("\"ErrorCode\":\"0\"", post("nick.php", "ID", b64("other"), "NICK", b64("Taken")));
		Assert.Contains("tutorial/page_0", Harness.show());
		// Two tutorial taps bring up the nick popup pop_15.
		Harness.run("tap V_TUTORIAL on_tutorial_true", "wait 0.1", "tap V_TUTORIAL on_tutorial_true", "wait 0.1");
		Assert.Contains("Popups/pop_15", Harness.show());

		Harness.run("tap G_HTTP check_nick Taken", "wait 1");
		string screen = Harness.show();
		// Refused: the popup stays with the in-use message in Korean, and the tutorial does not
		// reach page_2.
		Assert.Contains("Popups/pop_15/TEXT: \"닉네임이 이미사용중입니다.", screen);
		Assert.DoesNotContain("tutorial/page_2", screen);

		Harness.run("tap G_HTTP check_nick Bob", "wait 1");
		screen = Harness.show();
		Assert.DoesNotContain("pop_15", screen);
		Assert.Contains("tutorial/page_2", screen);
		Assert.Contains("1_Lobby/top/nick_0: \"Bob\"", screen);
		// The accepted nick is saved in Base64, both locally and on the server, where check_id now
		// answers 0.
		Assert.Equal(b64("Bob"), G_DB.instance.dbManager.Query<DB_user_set>("SELECT * FROM user_set")[0].user_nick);
		Assert.Contains("\"ErrorCode\":\"0\"", post("check_id.php", "ID", b64(G_CLIENT_DATA.instance.getset_id)));

		// Eight taps go from page 2 to page 10; pages 10 and 11 then advance by time alone.
		for (int i = 2; i <= 9; i++)
			Harness.run("tap V_TUTORIAL on_tutorial_true", "wait 0.1");
		Assert.Contains("tutorial/page_10", Harness.run("wait 3.5", "show"));
		Assert.Contains("tutorial/page_11", Harness.run("wait 1", "show"));
		// Four more taps pass the last pages; afterwards no page shows and the "tutorial" key is
		// set in PlayerPrefs.
		for (int i = 11; i <= 14; i++)
			Harness.run("tap V_TUTORIAL on_tutorial_true", "wait 0.1");
		Assert.DoesNotContain("tutorial/page_", Harness.show());
		Assert.True(PlayerPrefs.HasKey("tutorial"));
	}

	[Fact]
	public void labels_and_prices_follow_the_device_language_of_the_first_start()
	{
		Harness.start(SystemLanguage.Korean);
		G_LANGUAGE l = G_LANGUAGE.instance;
		Assert.Equal(column(1, 0), l.m_label_menu_char.text);
		Assert.Equal(column(70, 0), l.m_string_no_internet);
		// Korean shows won prices for slots 0 and 5 and keeps the kakao object active.
		Assert.Equal("[FFF800FF]￦[-] 1100", l.m_label_wonCoast[0].text);
		Assert.Equal("[FFF800FF]￦[-] 99000", l.m_label_wonCoast[5].text);
		Assert.True(l.m_obj_kakao.activeSelf);

		// The stored choice stays when the device language changes.
		restart(SystemLanguage.English);
		Harness.run("wait 2");
		Assert.Equal(column(1, 0), G_LANGUAGE.instance.m_label_menu_char.text);

		Harness.start(SystemLanguage.Vietnamese);
		l = G_LANGUAGE.instance;
		Assert.Equal(column(1, 4), l.m_label_menu_char.text);
		Assert.Equal(column(70, 4), l.m_string_no_internet);
		// Any other language shows dollar prices and hides the kakao object; the two spaces keep
		// 0.99 aligned with 89.99.
		Assert.Equal("[FFF800FF]$[-]  0.99", l.m_label_wonCoast[0].text);
		Assert.Equal("[FFF800FF]$[-] 89.99", l.m_label_wonCoast[5].text);
		Assert.False(l.m_obj_kakao.activeSelf);

		// a language the game lacks reads English
		Harness.start(SystemLanguage.German);
		Assert.Equal(column(1, 1), G_LANGUAGE.instance.m_label_menu_char.text);
		Assert.Equal("[FFF800FF]$[-]  0.99", G_LANGUAGE.instance.m_label_wonCoast[0].text);
	}

	[Fact]
	public void language_parse_maps_each_language_and_falls_back_to_english()
	{
		Harness.start();
		G_LANGUAGE l = G_LANGUAGE.instance;
		string[] names = { "Korean", "English", "Chinese", "Japanese", "Vietnamese", "Indonesian", "French", "", "ChineseSimplified", "ChineseTraditional" };
		// "French" and the empty name fall back to 1, and both Chinese variants map to 2.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 1, 1, 2, 2 }, names.Select(l.language_parse));
	}

	[Fact]
	public void bgm_toggle_stops_the_music_and_resumes_it()
	{
		Harness.login();
		G_SOUND s = G_SOUND.instance;
		// A toggle value of true means muted here: the first tap stops the music and sets both
		// toggles, and the second resumes bgm_lobby and clears them.
		Assert.Contains("music: (none)", Harness.run("tap G_SOUND on_bgm_sound_onoff", "show"));
		Assert.True(s.toggle_option_bgm[0].value && s.toggle_option_bgm[1].value);
		Assert.Contains("music: bgm_lobby", Harness.run("tap G_SOUND on_bgm_sound_onoff", "show"));
		Assert.False(s.toggle_option_bgm[0].value || s.toggle_option_bgm[1].value);
	}

	[Fact]
	public void sound_toggles_resume_the_last_track_and_switch_effects_and_vibration()
	{
		Harness.login();
		G_SOUND s = G_SOUND.instance;
		s.on_bgm_sound_onoff();
		// A track requested while muted is not played but is remembered; unmuting starts it, and
		// here track 2 is bgm_stage.
		s.play_soundBG(2);
		Assert.Contains("music: (none)", Harness.show());
		s.on_bgm_sound_onoff();
		Assert.Contains("music: bgm_stage", Harness.show());

		s.on_effect_sound_onoff();
		// Effects follow the same rule: a true toggle stores 0 under effect_sound, and a false
		// toggle stores 1.
		Assert.Equal(0, PlayerPrefs.GetInt("effect_sound"));
		Assert.True(s.toggle_option_effect[0].value && s.toggle_option_effect[1].value);
		s.on_effect_sound_onoff();
		Assert.Equal(1, PlayerPrefs.GetInt("effect_sound"));
		Assert.False(s.toggle_option_effect[0].value || s.toggle_option_effect[1].value);

		// A true vibrator toggle stops on_vivrator from reaching Handheld.Vibrate.
		s.on_vibrator_onoff();
		Assert.True(s.toggle_option_vivrator.value);
		Assert.DoesNotContain("Handheld.Vibrate", log(s.on_vivrator));
		s.on_vibrator_onoff();
		Assert.False(s.toggle_option_vivrator.value);
		Assert.Contains("Handheld.Vibrate", log(s.on_vivrator));
	}

	[Fact]
	public void server_notice_shows_in_the_players_language()
	{
		// Starts with 1 and 2 give different notices, each in the language of that start.
		Harness.start(SystemLanguage.Vietnamese, 1);
		Assert.Contains("Popups/pop_0/TEXT: \"Kiểm tra máy chủ trong khoảng 30 phút.\"", Harness.show());
		Harness.start(SystemLanguage.Indonesian, 2);
		Assert.Contains("Popups/pop_0/TEXT: \"Periksa server sekitar 60 menit.\"", Harness.show());
	}

	[Fact]
	public void without_network_the_notice_shows_and_the_screen_falls_back()
	{
		Harness.start();
		string no_internet = G_LANGUAGE.instance.m_string_no_internet;
		// Login without a network shows the no-internet notice and stays on the intro screen.
		string screen = Harness.run("network off", "tap LogIn ConncetButtonPress", "wait 2", "show");
		Assert.Contains("Popups/pop_0/TEXT: \"" + no_internet + "\"", screen);
		Assert.Contains("0_Intro/login_button", screen);
		Assert.DoesNotContain("1_Lobby", screen);

		Harness.run("network on", "tap G_POPUP pop_close", "tap LogIn ConncetButtonPress", "wait 2");
		// A scene change while offline is refused: the lobby stays, Battle never loads, and time
		// is not left paused.
		screen = Harness.run("network off", "tap G_SCENE Scene_change 3", "wait 0.1", "show");
		Assert.Contains("Popups/pop_0/TEXT: \"" + no_internet + "\"", screen);
		Assert.Contains("1_Lobby/top", screen);
		Assert.DoesNotContain("3_Battle", screen);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void back_key_opens_the_quit_notice_with_an_ad_or_the_stage_popup_and_quit_quits()
	{
		Harness.login();
		string screen = "";
		// held for two frames: one press
		string output = log(() => screen = Harness.run("key Escape", "wait 0.02", "key Escape", "wait 0.1", "show"));
		Assert.Contains("Popups/pop_1/notice_0/TEXT: \"" + G_LANGUAGE.instance.m_string_quit + "\"", screen);
		// Exactly one ad line proves the second Escape did not open the notice a second time.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[Ads\] video shown"));
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("pop_11", screen);

		// In scene 2 the back key opens the stage popup pop_11 instead of the quit notice.
		screen = Harness.run("tap G_POPUP pop_close", "tap G_SCENE Scene_change 2", "key Escape", "wait 0.1", "show");
		Assert.Contains("Popups/pop_11", screen);
		Assert.DoesNotContain("pop_1/", screen);

		Assert.Contains("Application.Quit", log(() => Harness.run("tap G_SCENE quit")));
		// Quit both writes Application.Quit and sets the engine flag.
		Assert.True(EngineLoop.quit_requested);
	}

	[Fact]
	public void google_play_services_reach_their_stand_ins()
	{
		Harness.login();
		// The tap names are the LogIn method names exactly as written, spelling included.
		string[] taps = { "Toast", "Local", "LoadLaunchNotification", "CanselLocal", "CancelAll", "Reg", "LoadLastMessage", "checkAchive", "openAchive", "openRank" };
		string output = log(() =>
		{
			foreach (string t in taps)
				Harness.run("tap LogIn " + t, "wait 0.1");
		});
		foreach (string s in new[] { "[Toast] Hello Toast (long)", "[Notification] scheduled", "This is local notification",
			"[Popup] Loaded: App was laucnhed with notification id: -1", "[Notification] cancelled all",
			"[GCM] register device", "[Popup] Message Loaded: Last GCM Message: ", "[GooglePlay] unlock achievement ACHIEVEMENT_ID_01",
			"[GooglePlay] unlock achievement ACHIEVEMENT_ID_15" })
			Assert.Contains(s, output);
		// Takes the id from the "scheduled" line; the newline in the next check stops a longer id
		// that starts with the same digits from matching.
		string id = System.Text.RegularExpressions.Regex.Match(output, @"scheduled (\d+) in").Groups[1].Value;
		Assert.Contains("[Notification] cancelled " + id + "\n", output); // the one scheduled
	}

	[Fact]
	public void small_components_walk_fill_destroy_and_level()
	{
		Harness.start();
		test_move walker = UnityEngine.Object.FindObjectsOfType<test_move>()[0];
		UISpriteAnimation walk = walker.GetComponent<UISpriteAnimation>();
		float dist = Vector3.Distance(walker.transform.position, walker.charPos.position);
		Assert.StartsWith("enemy_14_walk", walk.namePrefix);
		// The walker starts between 0.35 and just under 150/360 from charPos.
		Assert.InRange(dist, 0.35f, 150f / 360f - 0.001f);
		// A quaternion y of 1 means a turn of 180 degrees about y, since sin(180/2) = 1.
		Assert.Equal(1f, walker.transform.rotation.y, 3);
		// Within 0.35 of charPos the walker switches to its attack frames and stops, and one more
		// second leaves it in place.
		Harness.run("wait 10");
		Assert.Equal("enemy_14_attack", walk.namePrefix);
		Vector3 stop = walker.transform.position;
		Assert.True(Vector3.Distance(stop, walker.charPos.position) < 0.35f);
		Harness.run("wait 1");
		Assert.Equal(stop, walker.transform.position);

		UISprite fill = UnityEngine.Object.FindObjectsOfType<test_fillamount>()[0].GetComponent<UISprite>();
		List<float> fills = new List<float>();
		// 400 samples at 0.02 s cover 8 s; every value must stay in 0..1, and at least one step
		// must fall by more than 0.5, where the fill wraps.
		for (int i = 0; i < 400; i++)
		{
			Harness.run("wait 0.02");
			fills.Add(fill.fillAmount);
		}
		Assert.All(fills, f => Assert.InRange(f, 0f, 1f));
		// In Select((f, i) ...) after Skip(1), i is the index of the previous sample, so each pair
		// compares neighbours.
		Assert.Contains(fills.Skip(1).Select((f, i) => f < fills[i] - 0.5f), d => d);

		GameObject doomed = new GameObject("doomed");
		doomed.AddComponent<M_DESTROY>();
		Harness.run("wait 1.2");
		// Unity objects convert to false once destroyed; the object is still alive at 1.2 s and
		// gone by 1.4 s.
		Assert.True(doomed);
		Harness.run("wait 0.2");
		Assert.False(doomed);

		M_ROTATIONY level = UnityEngine.Object.FindObjectsOfType<M_ROTATIONY>().First(r => r.name == "test_rotation");
		level.transform.parent.rotation = Quaternion.Euler(0, 180, 0);
		// With the parent turned 180 degrees, rotateY brings the world y rotation back to 0, as
		// both the quaternion and the Euler checks show.
		level.rotateY();
		Assert.Equal(0f, level.transform.rotation.y, 3);
		Assert.Equal(0f, level.transform.rotation.eulerAngles.y, 3);
	}
}
