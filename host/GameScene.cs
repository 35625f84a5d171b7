// The start (host/): builds the scenes that the engine would load from its scene files: "0_Loading",
// "1_Game" and the "SCORE" prefab, with every Inspector reference and value that the scripts use.
// Positions are NGUI pixels under a UI root scaled 1/360 (a 720-pixel-high screen is 2 world units).
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class GameScene
	{
		/// <summary>
		/// The default server address; GameHost.start overwrites it before any scene is built.
		/// </summary>
		public static string url = "http://127.0.0.1:18080/";
		/// <summary>
		/// 360 pixels make one world unit, so the lobby's top bar at y 320 sits about 0.89 units
		/// up.
		/// </summary>
		const float ui_scale = 1f / 360f;

		// ---------------------------------------------------------------- small helpers
		public static GameObject obj(string a_name, GameObject a_parent, float a_x = 0, float a_y = 0, bool a_active = true)
		{
			GameObject go = new GameObject(a_name);
			if (a_parent != null)
				go.transform.SetParent(a_parent.transform, false);
			go.transform.localPosition = new Vector3(a_x, a_y, 0);
			if (!a_active)
				go.SetActive(false);
			return go;
		}

		public static T add<T>(GameObject a_go) where T : Component
		{
			return a_go.AddComponent<T>();
		}

		public static UILabel label(string a_name, GameObject a_parent, float a_x = 0, float a_y = 0)
		{
			return add<UILabel>(obj(a_name, a_parent, a_x, a_y));
		}

		public static UISprite sprite(string a_name, GameObject a_parent, float a_x = 0, float a_y = 0, bool a_active = true)
		{
			return add<UISprite>(obj(a_name, a_parent, a_x, a_y, a_active));
		}

		// A thing on screen that shows or hides as a whole (popup, page, icon): a sprite of its name.
		public static GameObject icon(string a_name, GameObject a_parent, bool a_active = true)
		{
			// The sprite name equals the object name, so show reports such objects by their own
			// name.
			UISprite s = sprite(a_name, a_parent, 0, 0, a_active);
			s.spriteName = a_name;
			return s.gameObject;
		}

		/// <summary>
		/// Names run from a_name_0 to a_name_{count-1}; for example, icons("buff", 6, ...) builds
		/// buff_0 to buff_5.
		/// </summary>
		static GameObject[] icons(string a_name, int a_count, GameObject a_parent, bool a_active = true)
		{
			GameObject[] r = new GameObject[a_count];
			for (int i = 0; i < a_count; i++)
				r[i] = icon(a_name + "_" + i, a_parent, a_active);
			return r;
		}

		static UILabel[] labels(string a_name, int a_count, GameObject a_parent)
		{
			UILabel[] r = new UILabel[a_count];
			for (int i = 0; i < a_count; i++)
				r[i] = label(a_name + "_" + i, a_parent);
			return r;
		}

		static UIToggle toggle(string a_name, GameObject a_parent)
		{
			return add<UIToggle>(obj(a_name, a_parent));
		}

		static AudioSource audio(string a_name, GameObject a_parent)
		{
			// Each source gets a clip with its own name, so show's music line reports names such
			// as "bgm_lobby".
			AudioSource s = add<AudioSource>(obj(a_name, a_parent));
			s.clip = clip(a_name);
			return s;
		}

		static AudioClip clip(string a_name)
		{
			// A clip with no sound data that carries only a name.
			AudioClip c = new AudioClip();
			c.name = a_name;
			return c;
		}

		static AudioClip[] clips(string a_name, int a_count)
		{
			AudioClip[] r = new AudioClip[a_count];
			for (int i = 0; i < a_count; i++)
				r[i] = clip(a_name + "_" + i);
			return r;
		}

		// The three score tweens, stopped until the scripts play them.
		static GameObject score(string a_name, GameObject a_parent, bool a_active)
		{
			// Placed 80 pixels above its parent.
			GameObject go = obj(a_name, a_parent, 0, 80, a_active);
			add<UILabel>(go);
			add<TweenAlpha>(go).enabled = false;
			add<TweenScale>(go).enabled = false;
			add<TweenPosition>(go).enabled = false;
			return go;
		}

		static GameObject anim(string a_name, GameObject a_parent, bool a_active)
		{
			// UISprite and UISpriteAnimation sit on the same object.
			GameObject go = sprite(a_name, a_parent, 0, 0, a_active).gameObject;
			add<UISpriteAnimation>(go);
			return go;
		}

		static BoxCollider box(GameObject a_go, string a_tag, float a_w, float a_h)
		{
			// The tag is set together with a trigger box. Width and height are in the object's
			// local pixels, and depth is 0.
			a_go.tag = a_tag;
			BoxCollider b = add<BoxCollider>(a_go);
			b.isTrigger = true;
			b.size = new Vector3(a_w, a_h, 0);
			return b;
		}

		// "hp" (levelled by M_ROTATIONY, holding the bar) and "shadow", as the fighters look them up.
		static UISlider hp_and_shadow(GameObject a_fighter)
		{
			// The hp holder sits at (27, -15) and the shadow at (24.5, 3) from the fighter. Only
			// the bar's slider is returned for the caller to store.
			GameObject hp = obj("hp", a_fighter, 27, -15);
			add<M_ROTATIONY>(hp);
			UISlider bar = add<UISlider>(obj("bar", hp));
			add<UISprite>(bar.gameObject);
			sprite("shadow", a_fighter, 24.5f, 3);
			return bar;
		}

		// A gauge (UISprite + M_FILLAMOUNT) inside a frame sprite, as M_FILLAMOUNT tints its parent.
		static GameObject gauge(string a_name, GameObject a_parent, float a_x, float a_y)
		{
			// The frame takes the position, the gauge sits at the frame's origin, and the inner
			// gauge is what is returned.
			GameObject frame = sprite(a_name, a_parent, a_x, a_y).gameObject;
			GameObject g = sprite("gauge", frame).gameObject;
			add<M_FILLAMOUNT>(g);
			return g;
		}

		// Every public GameObject or widget field still empty gets a child of that name under a_parent.
		static void fill(Component a_comp, GameObject a_parent)
		{
			foreach (FieldInfo f in a_comp.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				// Set fields and readonly fields are skipped, so fill runs after the explicit
				// assignments and only covers what is left. Arrays and other field types are never
				// touched. For example, a null public UILabel field m_x gets a child "m_x" holding
				// a UILabel.
				if (f.GetValue(a_comp) != null || f.IsInitOnly)
					continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(a_comp, icon(f.Name, a_parent));
				else if (f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISprite) || f.FieldType == typeof(UISlider)
					|| f.FieldType == typeof(UIToggle) || f.FieldType == typeof(UIButton) || f.FieldType == typeof(UI2DSprite))
					f.SetValue(a_comp, obj(f.Name, a_parent).AddComponent(f.FieldType));
			}
		}

		static GameObject ui_root()
		{
			// Each call builds its own camera and root, so each scene brings its own pair.
			GameObject cam = obj("Camera", null);
			add<Camera>(cam);
			cam.tag = "MainCamera";
			// Turned so that the joystick's horizontal axis maps to world z, which
			// ThidPersonExampleController turns into facing right (z 1) or left (z -1).
			cam.transform.localRotation = Quaternion.Euler(90, 0, 0);

			GameObject root = obj("UI Root", null);
			// Only the root is scaled; everything below it is laid out in pixels.
			root.transform.localScale = new Vector3(ui_scale, ui_scale, ui_scale);
			return root;
		}

		// ---------------------------------------------------------------- "SCORE" prefab
		// Built inactive so that nothing wakes, then kept as an asset; its copies are active.
		public static void register_prefabs()
		{
			GameObject go = new GameObject("SCORE");
			go.SetActive(false);
			add<UILabel>(go);
			add<TweenAlpha>(go);
			add<TweenScale>(go);
			add<TweenPosition>(go);
			add<M_DESTROY>(go);
			EngineLoop.RegisterPrefab("SCORE", go);
			go.SetActive(true);
		}

		// ---------------------------------------------------------------- "0_Loading"
		public static void build_loading()
		{
			GameObject root = ui_root();
			GameObject screen = obj("Loading", root);
			G_LOADING loading = add<G_LOADING>(screen);
			// The loading screen starts at an empty slider and "0%".
			loading.m_slider_progress = add<UISlider>(obj("progress", screen, 0, -200));
			loading.m_slider_progress.value = 0;
			loading.m_label_progress = label("progress_label", screen, 0, -240);
			loading.m_label_progress.text = "0%";
			UILabel google = label("google", screen, 0, -300);
			google.text = "Google Play";
			// The field takes the label's GameObject, not the label component.
			loading.m_label_google = google.gameObject;
		}

		// ---------------------------------------------------------------- "1_Game"
		public static void build_game()
		{
			// The data holder first, so that it wakes before every script that reads it.
			GameObject managers = obj("Managers", null);
			G_CLIENT_DATA data = add<G_CLIENT_DATA>(managers);
			data.g_url = url;
			data.g_game_version = "1";
			// 21 matches the 21 equipment labels that build_init creates.
			data.g_equip_max = 21;

			GameObject root = ui_root();
			// Order fixes the indexes G_SCENE.obj_scenes uses: 0 intro, 1 lobby, 2 stage, 3
			// battle. Only the intro starts active.
			GameObject[] screens = new GameObject[4];
			screens[0] = obj("0_Intro", root);
			screens[1] = obj("1_Lobby", root, 0, 0, false);
			screens[2] = obj("2_Stage", root, 0, 0, false);
			screens[3] = obj("3_Battle", root, 0, 0, false);
			GameObject popups = obj("Popups", root);

			// ---- managers
			G_SCENE scene = add<G_SCENE>(managers);
			G_SOUND sound = add<G_SOUND>(managers);
			G_LANGUAGE language = add<G_LANGUAGE>(managers);
			G_TIMER timer = add<G_TIMER>(managers);
			add<G_IAP>(managers);
			G_DB db = add<G_DB>(managers);
			// The SQL manager sits on the same Managers object as G_DB.
			db.dbManager = add<SimpleSQL.SimpleSQLManager>(managers);
			add<G_SERVER>(managers);
			add<G_CLIENT>(managers);
			add<G_HTTP>(managers);
			add<G_PACKET>(managers);
			LogIn login = add<LogIn>(managers);
			Plugin_UnityAD unity_ad = add<Plugin_UnityAD>(managers);
			G_POPUP popup = add<G_POPUP>(managers);
			add<AD>(managers);
			G_INIT init = add<G_INIT>(managers);
			add<V_ENDING>(managers);

			// ---- screens
			scene.obj_scenes = screens;
			V_INTRO intro = add<V_INTRO>(screens[0]);
			// Two intro characters; the second starts hidden.
			intro.m_obj_char = new GameObject[] { sprite("intro_char_0", screens[0]).gameObject, sprite("intro_char_1", screens[0], 0, 0, false).gameObject };
			intro.m_obj_char[0].GetComponent<UISprite>().spriteName = "intro_01";
			intro.m_obj_char[1].GetComponent<UISprite>().spriteName = "intro_02";
			login.m_obj_LogIn = sprite("login_button", screens[0], 0, -250).gameObject;
			login.m_obj_LogIn.GetComponent<UISprite>().spriteName = "btn_google_login";
			login.m_obj_Main = screens[1];
			// A blank 64 by 64 texture.
			login.bigPicture = new Texture2D(64, 64);

			// ---- lobby: top bar, menus, timers, buffs
			GameObject lobby = screens[1];
			GameObject top = obj("top", lobby, 0, 320);
			login.m_obj_Top = top;
			login.m_obj_ChgNick = icon("change_nick", lobby, false);
			// Each of these label lists has two entries under the top bar, such as nick_0 and
			// nick_1.
			scene.g_label_nick = labels("nick", 2, top);
			scene.g_label_level = labels("level", 2, top);
			scene.g_label_soursage = labels("sausage", 2, top);
			scene.g_label_candy = labels("candy", 2, top);
			scene.g_label_coin = labels("gold", 2, top);
			timer.m_label_saussgae = label("sausage_timer", top);
			timer.m_label_key = label("key_timer", top);
			timer.m_obj_evenMeneu = icon("event_menu", lobby, false);
			GameObject[] buffs = icons("buff", 6, lobby, false);
			// Each chained assignment gives G_TIMER and Plugin_UnityAD the same object, so either
			// script shows or hides one shared buff icon.
			timer.m_obj_defBuff_rotate = unity_ad.m_obj_defBuff_rotate = buffs[0];
			timer.m_obj_speedBuff_rotate = unity_ad.m_obj_speedBuff_rotate = buffs[1];
			timer.m_obj_attackBuff_rotate = unity_ad.m_obj_attackBuff_rotate = buffs[2];
			timer.m_obj_defBuff_rotate2 = unity_ad.m_obj_defBuff_rotate2 = buffs[3];
			timer.m_obj_speedBuff_rotate2 = unity_ad.m_obj_speedBuff_rotate2 = buffs[4];
			timer.m_obj_attackBuff_rotate2 = unity_ad.m_obj_attackBuff_rotate2 = buffs[5];

			// Timer periods: sausage 3 min, key 30 min, event 8 h are G_TIMER's own; buffs from an ad
			// last 30 minutes (Plugin_UnityAD's f_buff_time), bought ones a day ("...1day" products).
			timer.m_ad_Def = timer.m_ad_Speed = timer.m_ad_Attack = 1800;
			timer.m_iap_Def = timer.m_iap_Speed = timer.m_iap_Attack = 86400;
			timer.t3_2 = 1f;
			timer.t4_2 = 1f;

			GameObject menu = obj("menu", lobby, 0, -300);
			language.m_obj_kakao = icon("kakao", menu);
			language.m_label_menu_equip_up = labels("m_label_menu_equip_up", 2, menu);
			language.m_label_menu_equip_sell = labels("m_label_menu_equip_sell", 2, menu);
			language.m_label_auto_play = labels("m_label_auto_play", 2, menu);
			language.m_label_go_main = labels("m_label_go_main", 3, menu);
			// Six price labels on a hidden shop page.
			language.m_label_wonCoast = labels("price", 6, obj("shop", lobby, 0, 0, false));
			GameObject tutorial = obj("tutorial", lobby, 0, 0, false);
			scene.obj_tutorial = tutorial;
			V_TUTORIAL tut = add<V_TUTORIAL>(tutorial);
			tut.obj_tutorial = icons("page", 15, tutorial, false);
			string[] tut_labels = { "congraturation", "nick", "kind", "team", "equip", "shop", "menu_click", "island_click",
				"stage_click", "stage2_click", "joystic", "attack_click", "change", "auto", "bye" };
			// tut_labels[i] goes to page i, so the names must stay in page order and match the 15
			// pages. Each page's "text" label is stored in G_LANGUAGE's public field
			// m_label_tutorial_<name>.
			for (int i = 0; i < tut_labels.Length; i++)
				typeof(G_LANGUAGE).GetField("m_label_tutorial_" + tut_labels[i]).SetValue(language, label("text", tut.obj_tutorial[i]));
			tut.m_story = icons("story", 3, tutorial, false);
			tut.m_char_change = icons("char_change", 3, tutorial, false);
			tut.m_story_pop = icon("story_pop", tutorial, false);
			// Covers G_LANGUAGE's public label and object fields not assigned above, as children
			// of the menu.
			fill(language, menu);

			// ---- sound
			GameObject sounds = obj("Sound", managers);
			sound.m_audio_startbgm = audio("bgm_title", sounds);
			sound.m_audio_mainbgm = audio("bgm_lobby", sounds);
			sound.m_audio_gamebgm = audio("bgm_stage", sounds);
			sound.m_audio_mapbgm = audio("bgm_map", sounds);
			sound.m_audio_battlebgm = audio("bgm_battle", sounds);
			// Two punch and two suffer sources, each with its own named clip.
			sound.m_audio_punch = new AudioSource[] { audio("punch_0", sounds), audio("punch_1", sounds) };
			sound.m_audio_suffer = new AudioSource[] { audio("suffer_0", sounds), audio("suffer_1", sounds) };
			// Clip arrays of 12, 4, 12 and 40, named character_0 to character_11 and so on.
			sound.audio_clip_character = clips("character", 12);
			sound.audio_clip_click = clips("click", 4);
			sound.audio_clip_effect = clips("effect", 12);
			sound.audio_clip_skill = clips("skill", 40);
			GameObject options = obj("options", lobby, 0, 0, false);
			// The sound toggles live on a hidden options page.
			sound.toggle_option_bgm = new UIToggle[] { toggle("bgm_0", options), toggle("bgm_1", options) };
			sound.toggle_option_effect = new UIToggle[] { toggle("effect_0", options), toggle("effect_1", options) };
			sound.toggle_option_vivrator = toggle("vibration", options);

			// Stage and battle are built before build_init, which reads V_GAME's m_char_icon from
			// screens[2].
			build_stage(screens[2]);
			build_battle(screens[3]);
			build_popups(popup, popups);
			popup.obj_special_button = icons("special_button", 3, lobby);
			build_init(init, lobby, screens[2], screens[3]);

			// ---- the small components, placed as the scene had them
			GameObject test = obj("test", root, 0, 200);
			GameObject target = obj("test_target", test);
			// Starts 150 pixels right of its target, which is the sibling at the test origin.
			GameObject walker = anim("test_move", test, true);
			walker.transform.localPosition = new Vector3(150, 0, 0);
			add<test_move>(walker).charPos = target.transform;
			add<test_fillamount>(sprite("test_fillamount", test, -150, 0).gameObject);
			add<M_DESTROY>(label("test_destroy", test, 0, 60).gameObject);
			add<M_ROTATIONY>(obj("test_rotation", test));
			add<M_VAR>(test);
			add<M_VAR2>(test);
		}

		// ---------------------------------------------------------------- adventure stage
		static void build_stage(GameObject a_stage)
		{
			V_GAME game = add<V_GAME>(a_stage);
			// The field sprite; enemies and the characters' shots are placed in its local pixels.
			GameObject bg = sprite("bg", a_stage).gameObject;

			// The player: slot characters 0-2 as its children, in slot order.
			GameObject player = obj("player", a_stage, -300, -100);
			add<CharacterController>(player);
			ThidPersonExampleController control = add<ThidPersonExampleController>(player);
			// The controller gets the field sprite as its bg.
			control.bg = bg;
			game.m_obj_character = player;
			game.m_obj_chars = new GameObject[3];
			GameObject hud = obj("hud", a_stage, 0, 300);
			game.m_char_icon = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// The three characters sit at the player's origin, each tagged CHARACTER with a
				// 100 by 100 trigger.
				GameObject c = anim("char_" + i, player, true);
				box(c, "CHARACTER", 100, 100);
				M_CHARACTER m = add<M_CHARACTER>(c);
				m.m_slider_hp = hp_and_shadow(c);
				// HUD sliders at x -500, -350 and -200 for slots 0, 1 and 2. Their gauges use the
				// same x at y -60.
				m.m_slider_top_hp = add<UISlider>(obj("top_hp_" + i, hud, -500 + i * 150, 0));
				m.m_obj_char_start_effect = anim("start_effect", c, false);
				m.m_obj_char_suffer_effect = anim("suffer_effect", c, false);
				m.m_obj_effect = anim("effect", c, false);
				m.m_obj_score = score("score", c, false);
				m.m_label_score = m.m_obj_score.GetComponent<UILabel>();
				m.m_obj_specials = new GameObject[] { anim("special_0", c, false), anim("special_1", c, false) };
				// Shots fly in the field's unturned pixels; hidden until fired.
				GameObject fire = sprite("fire_" + i, bg, 0, 0, false).gameObject;
				// A 100 by 60 trigger tagged CHAR_FIRE.
				box(fire, "CHAR_FIRE", 100, 60);
				// Each shot sets its box 60 high; missiles fly up to 70 * 0.0035 above the shooter,
				// so the shot stands twice as tall to meet an enemy's box.
				fire.transform.localScale = new Vector3(1, 2, 1);
				m.m_obj_fire = add<M_CHARACTER_FIRE>(fire);
				game.m_obj_chars[i] = c;
				game.m_char_icon[i] = gauge("char_icon_" + i, hud, -500 + i * 150, -60);
			}
			game.m_i_charList = new int[] { -1, -1, -1 };

			// Allies, hidden until a skill calls them.
			game.m_char_friend = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject f = anim("friend_" + i, a_stage, false);
				// Allies share the player's x of -300, at y -100 and -40.
				f.transform.localPosition = new Vector3(-300, -100 + i * 60, 0);
				M_CHARACTER_FRIEND m = add<M_CHARACTER_FRIEND>(f);
				m.m_obj_char_start_effect = anim("start_effect", f, false);
				m.m_obj_char_suffer_effect = anim("suffer_effect", f, false);
				m.m_obj_effect = anim("effect", f, false);
				// Unlike the characters' shots, an ally's shot is visible, sits under the stage
				// rather than bg, and has a Rigidbody2D.
				GameObject fire = sprite("friend_fire_" + i, a_stage).gameObject;
				add<Rigidbody2D>(fire);
				m.m_obj_fire = add<M_CHARACTER_FIRE_FRIEND>(fire);
				game.m_char_friend[i] = f;
			}

			// Enemies on the field (bg-local x 0..1150, y -250..0), shown when the countdown ends.
			float[,] places = { { 300, -100 }, { 420, -40 }, { 540, -180 } };
			game.m_obj_enemy = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject e = anim("enemy_" + i, bg, false);
				e.transform.localPosition = new Vector3(places[i, 0], places[i, 1], 0);
				// Every enemy starts with the same animation prefix.
				e.GetComponent<UISpriteAnimation>().namePrefix = "enemy_01_run";
				box(e, "ENEMY", 100, 100);
				// A colour tween, left stopped.
				add<TweenColor>(e).enabled = false;
				M_ENEMY m = add<M_ENEMY>(e);
				m.m_slider_hp = hp_and_shadow(e);
				m.m_obj_effect = anim("effect", e, false);
				m.m_obj_score = score("score", e, false);
				m.m_label_score = m.m_obj_score.GetComponent<UILabel>();
				GameObject fire = sprite("enemy_fire_" + i, bg, 0, 0, false).gameObject;
				// Enemy shots use a 100 by 90 trigger tagged ENEMY_FIRE.
				box(fire, "ENEMY_FIRE", 100, 90);
				m.m_obj_fire = add<M_ENEMY_FIRE>(fire);
				game.m_obj_enemy[i] = e;
			}
			// All three auto-target fields start on enemy 0.
			game.m_obj_auto_enemy = game.m_obj_enemy[0];
			game.m_obj_auto_enemy_friend1 = game.m_obj_enemy[0];
			game.m_obj_auto_enemy_friend2 = game.m_obj_enemy[0];

			// Skill slots: the icon (its child 0 the button gauge, tinted through the icon).
			game.m_obj_skillSlot = new GameObject[4];
			game.m_btn_skillSlot = new UIButton[4];
			for (int i = 0; i < 4; i++)
			{
				// Slots at x 250, 360, 470 and 580, all at y -280.
				GameObject slot = sprite("skill_slot_" + i, a_stage, 250 + i * 110, -280).gameObject;
				GameObject g = sprite("gauge", slot).gameObject;
				game.m_btn_skillSlot[i] = add<UIButton>(g);
				M_FILLAMOUNT fill_amount = add<M_FILLAMOUNT>(g);
				// The "ready" icon is a hidden child of the slot, beside the gauge.
				fill_amount.m_obj_autoring = icon("ready", slot, false);
				game.m_obj_skillSlot[i] = slot;
			}
			game.m_stage_title = label("stage_title", a_stage, 0, 100);
			// Fills only the V_GAME fields left unset above, as children of the stage.
			fill(game, a_stage);
		}

		// ---------------------------------------------------------------- versus battle
		static void build_battle(GameObject a_battle)
		{
			V_BATTLE battle = add<V_BATTLE>(a_battle);
			// The battle background is a UI2DSprite rather than a UISprite.
			battle.m_2dspr_bg = add<UI2DSprite>(obj("bg", a_battle));
			battle.m_stage_title = label("stage_title", a_battle, 0, 100);
			battle.m_obj_tempObj = obj("tempObj", a_battle);
			GameObject hud = obj("hud", a_battle, 0, 300);
			// The two sides under their own parents, as V_BATTLE places both with the same offsets.
			GameObject mine = obj("my_side", a_battle, -300, 0);
			GameObject theirs = obj("enemy_side", a_battle, 300, 0);
			battle.m_obj_chars = new GameObject[3];
			battle.m_obj_chars_enemy = new GameObject[3];
			battle.m_char_icon = new GameObject[3];
			battle.m_char_enemy_icon = new GameObject[3];
			battle.m_trs_EnemyPos = new Transform[3];
			battle.m_obj_char_effects = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				battle.m_obj_chars[i] = versus_fighter("my_" + i, mine);
				battle.m_obj_chars_enemy[i] = versus_fighter("enemy_" + i, theirs);
				// Own icons at x -500, -380 and -260; enemy icons at 260, 380 and 500.
				battle.m_char_icon[i] = gauge("my_icon_" + i, hud, -500 + i * 120, 0);
				battle.m_char_enemy_icon[i] = gauge("enemy_icon_" + i, hud, 260 + i * 120, 0);
				// Holds the enemy fighters' own transforms.
				battle.m_trs_EnemyPos[i] = battle.m_obj_chars_enemy[i].transform;
				// One hidden effect per slot, directly under the battle screen.
				battle.m_obj_char_effects[i] = anim("effect_" + i, a_battle, false);
			}
		}

		static GameObject versus_fighter(string a_name, GameObject a_side)
		{
			GameObject c = anim(a_name, a_side, true);
			M_CHARACTER_VS m = add<M_CHARACTER_VS>(c);
			m.m_slider_hp = hp_and_shadow(c);
			// The fighter's own HP slider, 60 pixels above it.
			m.m_slider_top_hp = add<UISlider>(obj("top_hp", c, 0, 60));
			m.m_obj_char_effects = new GameObject[] { anim("char_effect", c, false) };
			m.m_obj_char_start_effect = anim("start_effect", c, false);
			m.m_obj_effect = anim("effect", c, false);
			m.m_obj_score = score("score", c, false);
			m.m_label_score = m.m_obj_score.GetComponent<UILabel>();
			// The shot is the fighter's child (it asks its parent for the target); it hides itself
			// when it starts.
			GameObject fire = sprite("fire", c).gameObject;
			add<Rigidbody2D>(fire);
			m.m_obj_fire = add<M_CHARACTER_FIRE_VS>(fire);
			return c;
		}

		// ---------------------------------------------------------------- G_INIT's screens
		static void build_init(G_INIT a_init, GameObject a_lobby, GameObject a_stage, GameObject a_battle)
		{
			GameObject chars = obj("characters", a_lobby, -300, 0);
			// Sixteen character labels and 21 equipment labels, in two groups left and right.
			a_init.m_label_char_list = labels("char", 16, chars);
			GameObject equips = obj("equipment", a_lobby, 300, 0);
			a_init.m_label_equip_list = labels("equip", 21, equips);
			// The same array object as V_GAME's, so both scripts work on the same three gauges.
			a_init.m_obj_char_icon = a_stage.GetComponent<V_GAME>().m_char_icon;
			a_init.m_obj_mission_mark = icon("mission_mark", a_lobby, false);
			GameObject vs = obj("versus", a_lobby, 0, -150);
			a_init.m_label_vs_rank = labels("rank", 10, vs);
			a_init.m_label_vs_enemy_char = labels("vs_enemy_char", 3, vs);
			a_init.m_label_vs_view_char = labels("vs_view_char", 3, vs);
			// Covers G_INIT's remaining public fields under the versus group.
			fill(a_init, vs);
		}

		// ---------------------------------------------------------------- popups
		static void build_popups(G_POPUP a_popup, GameObject a_parent)
		{
			// By index as G_POPUP lists them (0 notice with OK ... 15 nickname with its "TEXT", 19 loading).
			GameObject[] pop = new GameObject[20];
			// Twenty hidden popups, pop_0 to pop_19, each a sprite of its own name.
			for (int i = 0; i < pop.Length; i++)
				pop[i] = icon("pop_" + i, a_parent, false);
			a_popup.obj_pop = pop;
			a_popup.m_label_notice_ok = label("TEXT", pop[0]);
			// Ten notice variants inside popup 1; only variants 0, 4, 5, 6 and 9 get a "TEXT"
			// label.
			a_popup.obj_notice = icons("notice", 10, pop[1], false);
			a_popup.m_label_notice_quit = label("TEXT", a_popup.obj_notice[0]);
			a_popup.m_label_notice_bonus = label("TEXT", a_popup.obj_notice[4]);
			a_popup.m_label_notice_sausage = label("TEXT", a_popup.obj_notice[5]);
			a_popup.m_label_notice_equip = label("TEXT", a_popup.obj_notice[6]);
			a_popup.m_label_notice_equip_gold = label("TEXT", a_popup.obj_notice[9]);
			a_popup.obj_alert = icons("alert", 4, pop[2], false);
			// The alert text sits directly on popup 2, beside its four alert icons.
			a_popup.m_label_alert = label("TEXT", pop[2]);
			a_popup.m_label_stage_finish = label("TEXT", pop[4]);
			a_popup.m_label_vs_win = label("TEXT", pop[5]);
			a_popup.m_label_vs_lose = label("TEXT", pop[6]);
			a_popup.m_label_upgrade_result = label("TEXT", pop[7]);
			a_popup.obj_pop_upgrade2 = icon("upgrade2", pop[7], false);
			a_popup.m_label_equip_character = label("character", pop[7]);
			a_popup.m_label_egg_result = label("TEXT", pop[8]);
			a_popup.m_label_ad_reward = label("TEXT", pop[10]);
			a_popup.m_label_mission = labels("mission", 5, pop[14]);
			a_popup.m_sprite_mission = new UISprite[5];
			for (int i = 0; i < 5; i++)
				a_popup.m_sprite_mission[i] = sprite("mission_button_" + i, pop[14]);
			// This label is kept in no G_POPUP field and can be reached only through the hierarchy
			// by its name.
			label("TEXT", pop[15]);
			label("TEXT", pop[19]).text = "Loading...";
			// The remaining public fields get children under the Popups parent, not inside any
			// popup.
			fill(a_popup, a_parent);
		}
	}
}
