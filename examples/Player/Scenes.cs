// The console Player's scenes: builds each scene's objects in code (the editor's part) and registers prefabs and blank assets.
//
// Level layout (the same for every level_N): start orbit at (0,0) (radius 1.5; the rocket starts at (1.2,0) and
// circles counter-clockwise), middle orbit at (-6,0), end orbit at (-12,-0.3), a star at (-3,1.2) and an ore at
// (-9,0.95) on the way, a border box from (-16,-5) to (4,5). A tap when the rocket is at the top of the start orbit
// (heading -x) sends it along y = 1.2 through the star to the middle orbit, which it catches at its top, going
// counter-clockwise; a tap a few frames later sends it through the ore to the end orbit.
// level_1 wins with: load level_1, frames 28, tap, frames 89, tap, frames 200
//   (the first of the 28 frames loads the scene; after "press lvl_1" in sellvl use frames 27 instead of 28;
//   the second tap wins from 88 to 91 frames; frames 200 lets the score count up and all three trophies show.)
// A tap at a wrong moment ends in game over, e.g.: load level_1, frames 10, tap, frames 150 (into the border).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ProceduralToolkit.Examples.Primitives;

namespace Player
{
	/// <summary>
	/// Scenes are built only when loaded, by the Actions registered here. The order of registration
	/// fixes each index: menu 0, sellvl 1, store 2, then level_1 to level_28 at 3 to 30.
	/// </summary>
	public static class Scenes
	{
		const string sheet = "main";
		/// <summary>
		/// Without this guard, a second Register would append every name again and add every scene
		/// to Host a second time.
		/// </summary>
		static bool registered;
		static readonly List<string> names = new List<string>();
		/// <summary>
		/// The 2x border sprite is taken from here for the corner points of each level's border
		/// box.
		/// </summary>
		static readonly Dictionary<string, Sprite> sprites2x = new Dictionary<string, Sprite>();
		/// <summary>
		/// This is set by Assets and read by every Level build, so Assets must run before any level
		/// is built; Register does so first.
		/// </summary>
		static GameObject borderPrefab;

		public static void Register() {
			if (registered) return;
			registered = true;
			Assets();
			Scene("menu", Menu);
			Scene("sellvl", SelLvl);
			Scene("store", Store);
			for (int n = 1; n <= 28; n++) {
				// k is copied on each pass so that every lambda keeps its own number. For
				// level_15: (15-1)/14+1 = 2 and (15-1)%14+1 = 1, which gives season 2, level 1.
				int k = n;
				Scene("level_" + k, () => Level((k - 1) / 14 + 1, (k - 1) % 14 + 1));
			}
		}

		// The name of the scene with that index (Application.loadedLevel), or "" when none.
		internal static string Name(int index) {
			// -1, or any index past the registered scenes, gives the empty string.
			return index >= 0 && index < names.Count ? names[index] : string.Empty;
		}

		/// <summary>
		/// Name depends on names being appended in the same order as the scenes are added to Host.
		/// </summary>
		static void Scene(string name, Action build) {
			names.Add(name);
			Host.AddScene(name, build);
		}

		// ---- helpers ----

		static GameObject Go(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = null) {
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform);
			go.transform.localPosition = new Vector3(x, y, 0f);
			if (tag != null) go.tag = tag;
			return go;
		}

		static GameObject Ui(string name, GameObject parent, string tag = null) {
			// UI objects get a RectTransform and no position. A null parent makes the object a
			// root, as with the canvas.
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent.transform);
			if (tag != null) go.tag = tag;
			return go;
		}

		static Text Txt(string name, GameObject parent, string text = "", string tag = null) {
			Text t = Ui(name, parent, tag).AddComponent<Text>();
			t.text = text;
			return t;
		}

		static Image Img(string name, GameObject parent, string tag = null) {
			return Ui(name, parent, tag).AddComponent<Image>();
		}

		static Button Btn(string name, GameObject parent, UnityAction click = null, string tag = null) {
			GameObject go = Ui(name, parent, tag);
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			if (click != null) b.onClick.AddListener(click);
			return b;
		}

		static TextMesh Mesh(string name, GameObject parent, float x, float y) {
			TextMesh t = Go(name, parent, x, y).AddComponent<TextMesh>();
			t.text = string.Empty;
			return t;
		}

		static LineRenderer Line(GameObject go) {
			LineRenderer l = go.AddComponent<LineRenderer>();
			// Each line renderer gets its own new material.
			l.material = new Material(Shader.Find("Sprites/Default"));
			return l;
		}

		static CircleCollider2D Circle(GameObject go, float radius) {
			CircleCollider2D c = go.AddComponent<CircleCollider2D>();
			c.radius = radius;
			return c;
		}

		static Camera Cam(string name, float x, float y) {
			// The MainCamera tag is what Camera.main looks for, and the press command uses
			// Camera.main. z = -10 puts the camera in front of the z = 0 plane, and orthographic
			// size 5 shows 10 units of height.
			GameObject go = Go(name, null, 0f, 0f, "MainCamera");
			go.transform.position = new Vector3(x, y, -10f);
			Camera c = go.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 5f;
			return c;
		}

		// Every scene has "messages" holding the active "onemsgtemplate".
		static GameObject Canvas() {
			GameObject canvas = Ui("canvas", null);
			GameObject messages = Ui("messages", canvas);
			Ui("onemsgtemplate", messages);
			return canvas;
		}

		// ---- prefabs and blank assets ----

		static void Assets() {
			// The clips carry only a name, so a lookup by name finds an object for each one.
			foreach (string clip in new string[] { "fromorbit", "totheorbit", "getstar", "explosion", "getastronaut", "sfxwin", "sfxlvlsuccess", "sfxslap", "click", "loop1", "loop2", "loop3" })
				Host.AddResource(clip, new AudioClip { name = clip });

			// Each of the four sheet scales registers its own three sprites under the same path.
			// Only the 2x ones are kept in sprites2x.
			foreach (string q in new string[] { "1x", "2x", "4x", "8x" })
				foreach (string s in new string[] { "pp_border", "pp_mirrorborder", "lvlselector_close" }) {
					Sprite spr = new Sprite { name = s };
					if (q == "2x") sprites2x[s] = spr;
					Host.AddResource("images/" + sheet + "@" + q, spr);
				}

			// Prefabs are plain root objects registered as resources under prefabs/.
			GameObject msg = Ui("onemsg", null);
			msg.AddComponent<CanvasGroup>();
			msg.AddComponent<onemsg>();
			Txt("text", msg);
			Host.AddResource("prefabs/onemsg", msg);

			GameObject amount = Ui("amountadded", null);
			amount.AddComponent<amounadded>();
			amount.AddComponent<Animation>();
			Txt("text", amount);
			Host.AddResource("prefabs/amountadded", amount);

			GameObject link = Go("linkline");
			Line(link);
			link.AddComponent<linkline>();
			Host.AddResource("prefabs/linkline", link);

			GameObject explosion = Go("explosion");
			Host.AddResource("prefabs/explosion", explosion);

			borderPrefab = Go("borderline", null, 0f, 0f, "border");
			borderPrefab.AddComponent<BoxCollider2D>();
			Line(borderPrefab);
			borderPrefab.AddComponent<border>();
			Host.AddResource("prefabs/border", borderPrefab);

			foreach (string r in new string[] { "rocketplayer", "rocketplayer_premium", "rocketplayer_radius", "rocketplayer_reflection" }) {
				GameObject rocket = Go(r, null, 0f, 0f, "rocketplayer");
				rocketplayer rp = rocket.AddComponent<rocketplayer>();
				// All four rocket prefabs share the same linkline and explosion prefab objects.
				rp.line = link;
				rp.explosion = explosion;
				Circle(rocket, 0.1f);
				Go("windeffect", rocket).AddComponent<ParticleSystem>();
				Go("fire", rocket).AddComponent<TrailRenderer>();
				GameObject c3d = Go("collider3d", rocket);
				c3d.AddComponent<SphereCollider>().radius = 0.1f;
				c3d.AddComponent<rocketplayer_collider3d>();
				// Only the premium rocket gets a laserscope.
				if (r == "rocketplayer_premium") Go("laserscope", rocket).AddComponent<SpriteRenderer>();
				Host.AddResource("prefabs/rockets/" + r, rocket);
			}
		}

		// ---- menu ----

		static void Menu() {
			new GameObject("global").AddComponent<global>();

			GameObject anchor = Go("rocket_anchor", null, 0f, 0f);
			// The rocket starts 1.5 above its anchor, the same value given to menucam as
			// rocket_radius.
			GameObject rocket = Go("rocket", null, 0f, 1.5f);
			GameObject engine = Go("engine", rocket);
			engine.AddComponent<TrailRenderer>();
			engine.AddComponent<SpriteRenderer>();
			rocket.AddComponent<loader>();

			menucam mc = Go("menucam").AddComponent<menucam>();
			mc.rocket = rocket;
			mc.rocket_anchor = anchor.transform;
			mc.rocket_radius = 1.5f;
			mc.spritesheets = sheet;

			Go("preloader").AddComponent<preloader>();

			GameObject canvas = Canvas();
			Txt("version", canvas);
			Txt("capt_language", canvas);
			GameObject dlg = Ui("dlgWindow", canvas);
			Btn("btnGift", dlg);
			Txt("desc_gift", dlg);
			// Menu buttons are wired to menucam handlers through onClick. The click command
			// triggers them by object name.
			Btn("btnSfx", canvas, mc.btnSFX_Click);
			Btn("btnMusic", canvas, mc.btnMusic_Click);
			Btn("btnLike", canvas, mc.btnRateMyApp_Click);
			Btn("btnPlay", canvas, mc.btnPlay_Click);
			Btn("btnLanguage", canvas, mc.btnLanguage_Click);
			Btn("btnLeaderboard", canvas, mc.btnLeadereboard_Click);
			Btn("btnAchievements", canvas, mc.btnAchievments_Click);
			Btn("btnShare", canvas, mc.btnShare_Click);
			Btn("btnClose", canvas, mc.btnClose_Click);
		}

		// ---- level select ----

		static void SelLvl() {
			Cam("Main Camera", 0f, 0f);

			GameObject[] seasons = new GameObject[2];
			for (int s = 1; s <= 2; s++) {
				// Season panels are 18 units apart on x: season1 at 0, season2 at 18.
				GameObject panel = Go("season" + s, null, (s - 1) * 18f, 0f);
				seasons[s - 1] = panel;
				for (int i = 0; i < 14; i++) {
					// There are seven buttons per row in two rows. For example, i = 8 in season 1
					// gives lvl_9 at (-6+2, 1.5-3) = (-4, -1.5). Season 2 continues the numbering
					// from lvl_15 to lvl_28.
					GameObject b = Go("lvl_" + ((s - 1) * 14 + i + 1), panel, -6f + 2f * (i % 7), 1.5f - 3f * (i / 7), "lvlselector");
					b.AddComponent<SpriteRenderer>();
					Circle(b, 0.6f);
					lvlselector ls = b.AddComponent<lvlselector>();
					ls.season = s;
					ls.level = i + 1;
					// Three award sprites, all named lvlaward, sit at x -0.4, 0 and 0.4 below each
					// button.
					for (int a = 0; a < 3; a++) Go("lvlaward", b, -0.4f + 0.4f * a, -0.7f).AddComponent<SpriteRenderer>();
					Go("diamond", b, 0.6f, 0.6f).AddComponent<SpriteRenderer>();
					Go("diamondunlocktime", b, 0.6f, 0.3f).AddComponent<SpriteRenderer>();
					Mesh("bestscore", b, 0f, -1f);
					Mesh("time", b, 0f, 0.8f);
					Mesh("number", b, 0f, 0f);
				}
				if (s == 2) {
					GameObject msg = Go("season2msg", panel, 0f, 0f);
					msg.AddComponent<TextMesh>();
					// Only the second season gets the unlock message.
					msg.AddComponent<seasonunlockmsg>().season = 2;
				}
			}

			sellvlcam sc = Go("sellvlcam").AddComponent<sellvlcam>();
			sc.seasons = seasons;
			// 0 is the index into seasons, so the first panel is the active one.
			sc.active_season = 0;
			sc.spritesheets = sheet;

			GameObject canvas = Canvas();
			GameObject wnd = Ui("wndSettings", canvas);
			GameObject grp = Ui("tglgrp_rockets", wnd);
			ToggleGroup tg = grp.AddComponent<ToggleGroup>();
			foreach (string r in new string[] { "standart", "reflection", "radius", "sniper" }) {
				GameObject t = Ui("tgl_rocket_" + r, grp);
				t.AddComponent<Image>();
				// All four rocket toggles share one ToggleGroup.
				t.AddComponent<Toggle>().group = tg;
				Txt("lable_rocket_" + r, t);
			}
			Txt("wndSetting_caption", wnd);
			Btn("wndSetting_exit", wnd);

			Txt("gamecurrency", canvas);
			Txt("version", canvas);
			Txt("rocketcount", canvas);
			Btn("menu", canvas);
			Btn("btnShop", canvas, sc.btnShop_Click);
			Btn("btnSettings", canvas, sc.btSettings_Click);
		}

		// ---- shop ----

		static void Store() {
			shopcam sc = Go("shopcam").AddComponent<shopcam>();
			sc.spritesheets = sheet;

			GameObject canvas = Canvas();
			GameObject shop = Ui("gui_shop", canvas);
			Ui("amounadded_position", shop);
			foreach (string t in new string[] { "version", "countdown", "gamecurrency", "availableSlowing", "availableTurn" })
				Txt(t, shop);

			string[] products = { "freediamonds", "slowing", "turn", "reflection", "noad", "50d", "100d", "rocket_reflection", "rocket_radius", "rocket_sniper" };
			for (int i = 0; i < products.Length; i++) {
				// k is copied for the lambda, so each buy button passes its index in products;
				// btnBuy_slowing calls buyProduct(1).
				int k = i;
				string p = products[i];
				// The first product is named freediamonds and its captions use the singular
				// freediamond. The reflection product gets no caption or description.
				GameObject product = Ui(i == 0 ? "freediamonds" : "product_" + p, shop);
				Btn("btnBuy_" + p, product, () => sc.buyProduct(k));
				if (p != "reflection") {
					string c = i == 0 ? "freediamond" : p;
					Txt("capt_" + c, product);
					Txt("desc_" + c, product);
				}
				if (p == "rocket_sniper") Txt("wherework_rocket_sniper", product);
			}

			Btn("btnBack", shop, sc.btnBack_Click);
			Btn("btnRestore", shop, sc.btnRefreshBuy);
		}

		// ---- levels ----

		static void Level(int season, int level) {
			Go("gameloop").AddComponent<gameloop>();

			GameObject camgo = Cam("maincam", 0f, 0f).gameObject;
			maincam mc = camgo.AddComponent<maincam>();
			mc.season = season;
			mc.level = level;
			mc.spritesheets = sheet;

			GameObject canvas = Canvas();

			// in-game panel
			GameObject ingame = Ui("gui_ingame", canvas, "gui_ingame");
			Btn("pause", ingame);
			GameObject screenarea = Ui("screenarea", ingame);
			screenarea.AddComponent<EventTrigger>();
			// The screen button sits under screenarea, which holds the EventTrigger the tap
			// command looks up.
			Btn("screen", screenarea);
			GameObject time = Ui("ingame_time", ingame);
			Txt("value", time);
			Skill("skillSlowing", "skill_slowing", ingame, "turtle");
			Skill("skillTurn", "skill_turn", ingame, "uturn");
			Skill("skillofRocket", "skill_ofrocket", ingame, "ofrocket_reflection", "ofrocket_sniper", "ofrocket_radius");

			GameObject pause = Ui("gui_pause", canvas, "gui_pause");
			Txt("capt_pause", pause);
			Btn("resume", pause);
			Btn("repeate", pause);
			Btn("menu", pause);

			GameObject gameover = Ui("gui_gameover", canvas, "gui_gameover");
			Txt("capt_gameover", gameover);
			Btn("repeate", gameover);
			Btn("menu", gameover);

			GameObject wingo = Ui("gui_win", canvas, "gui_win");
			Txt("capt_win", wingo);
			// The score text starts at "0" and is tagged score.
			Txt("score", wingo, "0", "score");
			Txt("level", wingo);
			for (int a = 1; a <= 3; a++) {
				Image award = Img("award" + a, wingo, "award");
				((RectTransform)award.transform).sizeDelta = new Vector2(100f, 100f);
				award.gameObject.AddComponent<Animation>();
			}
			Btn("next", wingo);
			Btn("repeate", wingo);
			Btn("menu", wingo);
			Btn("btnShare", wingo);
			wingo.AddComponent<win>();

			GameObject rate = Ui("gui_rate", canvas, "gui_rate");
			foreach (string t in new string[] { "lbl_rate", "lbl_ratenow", "lbl_rateno", "lbl_ratelater" }) Txt(t, rate);
			Btn("btnRateNow", rate);
			Btn("btnRateNo", rate);
			Btn("btnRateLater", rate);

			// Each effect object is tagged with its own name.
			foreach (string t in new string[] { "guieffect_wincaption", "guieffect_winaward1", "guieffect_winaward2", "guieffect_winaward3" })
				Go(t, null, 0f, 0f, t).AddComponent<ParticleSystem>();

			// Only level_1 and level_2 get the two help panels, each with its own btnGo wired to
			// maincam.
			if (season == 1 && (level == 1 || level == 2)) {
				for (int h = 1; h <= 2; h++) {
					GameObject help = Ui("helppnl" + h, canvas);
					Btn("btnGo", help, mc.btnHelpEndAndGo);
					foreach (string t in new string[] { "lblGameDesc", "lblOptimal", "lblDOre", "lblShoping", "lblRenewable", "lblGo", "taptogotext" })
						Txt(t, help);
				}
			}

			// start orbit: the rocket starts at 0.8 x 1.5 = 1.2 right of the centre, going counter-clockwise
			GameObject start = Go("startorbit", null, 0f, 0f);
			Circle(start, 1.5f);
			Line(start);
			startorbit so = start.AddComponent<startorbit>();
			so.position = 0.8f;
			so.direction = startorbit.Direction.CounterClockWise;
			// Every orbit line is drawn with 36 segments.
			so.segments = 36;
			// The anchor-tagged child has the same 1.5 radius as the start orbit's own collider.
			Circle(Go("orbit", start, 0f, 0f, "anchor"), 1.5f);
			Core(start);

			GameObject middle = Go("orbit1", null, -6f, 0f);
			// On the middle and end orbits, the collider, line and orbit script all sit on the
			// anchor child. On the start orbit, the parent carries them instead.
			GameObject mo = Go("orbit", middle, 0f, 0f, "anchor");
			Circle(mo, 1.5f);
			Line(mo);
			mo.AddComponent<orbit>().segments = 36;
			Core(middle);

			GameObject end = Go("endorbit", null, -12f, -0.3f);
			GameObject eo = Go("orbit", end, 0f, 0f, "anchor");
			Circle(eo, 1.5f);
			Line(eo);
			eo.AddComponent<endorbit>().segments = 36;
			Core(end);

			// star and ore on the straight line y = 1.2
			GameObject star = Go("star", null, -3f, 1.2f, "pointstar");
			star.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			star.AddComponent<pointstar>();
			star.AddComponent<SpriteRenderer>();
			star.AddComponent<ParticleSystem>().loop = false;
			Circle(star, 0.3f);
			Go("effect", star).AddComponent<ParticleSystem>();

			GameObject ore = Go("ore", null, -9f, 0.95f, "pointore");
			ore.AddComponent<pointore>();
			ore.AddComponent<ParticleSystem>();
			Circle(ore, 0.3f);
			Go("orecore", ore).AddComponent<SpriteRenderer>();
			Go("oreeffect", ore).AddComponent<ParticleSystem>();

			// The satellite starts 0.8 above the ore (1.75 - 0.95), matching its radius of 0.8
			// around the ore.
			motion_aroundobj around = Go("satellite", null, -9f, 1.75f).AddComponent<motion_aroundobj>();
			around.aroundobject = ore.transform;
			around.direction = motion_aroundobj.SideRotation.CW;
			around.radius = 0.8f;
			around.speed = 0.5f;

			// border box round the field
			GameObject bd = Go("border");
			bd.AddComponent<drawborder>().borderpref = borderPrefab;
			// The corners run (4,5), (-16,5), (-16,-5), (4,-5), which is the box from (-16,-5) to
			// (4,5).
			float[,] corners = { { 4f, 5f }, { -16f, 5f }, { -16f, -5f }, { 4f, -5f } };
			for (int c = 0; c < 4; c++)
				Go("bpoint", bd, corners[c, 0], corners[c, 1], "bpoint").AddComponent<SpriteRenderer>().sprite = sprites2x["pp_border"];

			// moving obstacles, well away from the path
			GameObject mover = Go("mover", null, -2f, 3.8f, "core");
			Circle(mover, 0.2f);
			motion m = mover.AddComponent<motion>();
			// The first point is the mover's own starting position.
			m.points = new Transform[] { Go("mover_a", null, -2f, 3.8f).transform, Go("mover_b", null, -10f, 3.8f).transform };
			m.pointsdelay = new float[] { 0.5f, 0.5f };
			m.motionspeed = 1f;

			GameObject patrol = Go("patrol", null, -2f, -3.8f, "core");
			Circle(patrol, 0.2f);
			motion_bypoints mb = patrol.AddComponent<motion_bypoints>();
			mb.points = new Transform[] { Go("patrol_a", null, -2f, -3.8f).transform, Go("patrol_b", null, -10f, -3.8f).transform, Go("patrol_c", null, -6f, -3f).transform };
			// One delay is given per point, so the two arrays have the same length.
			mb.pointsdelay = new float[] { 0f, 1f, 0.5f };
			mb.joinends = true;
			mb.motionspeed = 1.5f;

			// The asteroid sits at patrol_c's point. Its collider radius is half the mesh radius.
			GameObject rock = Go("asteroid", null, -6f, -3f, "core");
			rock.AddComponent<Icosahedron>().radius = 0.6f;
			rock.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			rock.AddComponent<SphereCollider>().radius = 0.3f;
			asteroid ast = rock.AddComponent<asteroid>();
			ast.rotationZ = asteroid.SideRotation.CW;
		}

		/// <summary>
		/// Each skill button is tagged for lookup and holds bg, count and one image per icon name.
		/// skillofRocket gets three icons.
		/// </summary>
		static void Skill(string name, string tag, GameObject parent, params string[] icons) {
			Button b = Btn(name, parent, null, tag);
			b.gameObject.AddComponent<Animation>();
			Img("bg", b.gameObject);
			Txt("count", b.gameObject);
			foreach (string icon in icons) Img(icon, b.gameObject);
		}

		/// <summary>
		/// Every orbit gets a centre child tagged core with a 0.25 collider, the same tag the
		/// moving obstacles use.
		/// </summary>
		static void Core(GameObject parent) {
			GameObject core = Go("core", parent, 0f, 0f, "core");
			Circle(core, 0.25f);
			core.AddComponent<Animation>();
		}
	}
}
