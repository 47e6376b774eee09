// Job 5 (level select) and job 11 (rate window after a win).
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests
{
	static Transform Button(string name) { return Play.Get<Transform>(name); }

	/// <summary>
	/// Returns the TextMesh text of the named direct child of a level button.
	/// </summary>
	static string Mesh(string button, string child) { return Button(button).FindChild(child).GetComponent<TextMesh>().text; }

	[Fact]
	public void A_pressed_open_level_loads_its_scene_and_a_locked_one_does_nothing() {
		Play.Fresh();
		Play.Run("load sellvl", "frames 2");

		// Level 2 is still locked, so its button cannot be hit and is drawn at half opacity, and
		// pressing it leaves the scene unchanged.
		Assert.False(Play.Get<CircleCollider2D>("lvl_2").enabled);
		Assert.Equal(0.5f, Play.Get<SpriteRenderer>("lvl_2").color.a);
		Play.Run("press lvl_2", "frames 1");
		Assert.Equal("sellvl", Application.loadedLevelName);

		Play.Run("press lvl_1", "frames 1");
		Assert.Equal("level_1", Application.loadedLevelName);
	}

	[Fact]
	public void A_completed_level_shows_its_colour_trophies_best_score_and_fastest_time() {
		Play.Fresh();
		Play.Run(Play.Win(1));
		Play.Run("load sellvl", "frames 2");

		// After level 1 is won, its button turns the completed colour, while level 2, now open but
		// not yet played, turns the open colour.
		Assert.Equal(new Color32(204, 255, 120, 255), (Color32)Play.Get<SpriteRenderer>("lvl_1").color);
		Assert.Equal(new Color32(255, 200, 0, 255), (Color32)Play.Get<SpriteRenderer>("lvl_2").color);
		Assert.All(Button("lvl_1").GetComponentsInChildren<SpriteRenderer>().Where(s => s.name == "lvlaward"), s => Assert.Equal(Color.white, s.color));
		Assert.Equal(Play.Level(1, 1).Scores.Values.ElementAt(0).Record.ToString(), Mesh("lvl_1", "bestscore"));
		// The time is whole seconds inside a white colour tag, then a dot and two digits, as in
		// <color=#ffffffff>4</color>.73.
		Assert.Matches(@"^<color=#ffffffff>\d+</color>\.\d\d$", Mesh("lvl_1", "time"));
		Assert.Equal(string.Empty, Mesh("lvl_2", "bestscore"));
		Assert.Equal("<color=#FFD800DC>3</color>/42", Play.Text("rocketcount"));
	}

	[Fact]
	public void A_swipe_moves_to_the_next_season_and_back() {
		Play.Fresh();
		Play.Run("load sellvl", "frames 2");
		sellvlcam select = Play.Get<sellvlcam>("sellvlcam");

		// A 400-pixel drag to the left moves on by one season, and after 30 frames the second
		// season sits at x = 0.
		Play.Run("mousedown 1000 360", "mousemove 600 360", "mouseup 600 360", "frames 30");
		Assert.Equal(1, select.active_season);
		Assert.Equal(1, Play.G.activeseason);
		Assert.Equal(0f, GameObject.Find("season2").transform.position.x, 2);

		// A 400-pixel drag to the right goes back to the first season.
		Play.Run("mousedown 300 360", "mousemove 700 360", "mouseup 700 360", "frames 30");
		Assert.Equal(0, select.active_season);
	}

	[Fact]
	public void Only_owned_rockets_can_be_chosen_and_the_choice_is_stored() {
		Play.Fresh();
		StoreInventory.GiveItem("rocket_reflection_ID", 1);
		Play.Run("load sellvl", "frames 2", "click btnSettings");

		// The radius rocket is not owned, so clicking its toggle leaves the Standart choice
		// unchanged.
		Play.Run("click tgl_rocket_radius");
		Assert.Equal(global.RocketType.Standart, Play.G.curtypeofrocket);
		// The owned reflection rocket is chosen and stored by its enum name. The window closes, a
		// message confirms the choice, and the next level spawns that rocket's prefab.
		Play.Run("click tgl_rocket_reflection", "frames 1");

		Assert.Equal(global.RocketType.Reflection, Play.G.curtypeofrocket);
		Assert.Equal("Reflection", Play.G.readAESvalue("currockettype"));
		Assert.Null(GameObject.Find("wndSettings"));
		Assert.Contains(Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == "You select \"reflection\" rocket.");
		Play.Run("load level_1", "frames 2");
		Assert.Equal("rocketplayer_reflection(Clone)", GameObject.FindGameObjectWithTag("rocketplayer").name);
	}

	[Fact]
	public void Escape_closes_the_rocket_window_first_then_returns_to_the_menu_and_the_shop_button_opens_the_shop() {
		Play.Fresh();
		// The first Escape closes only the rocket window, and the scene stays until the second
		// Escape.
		Play.Run("load sellvl", "frames 2", "click btnSettings", "key escape");
		Assert.Null(GameObject.Find("wndSettings"));
		Assert.Equal("sellvl", Application.loadedLevelName);

		Play.Run("key escape");
		Assert.Equal("menu", Application.loadedLevelName);
		Play.Run("load sellvl", "frames 2", "click btnShop", "frames 1");
		Assert.Equal("store", Application.loadedLevelName);
		Play.Run("load sellvl", "frames 2", "click menu", "frames 1");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void The_level_select_reports_the_leaderboard_once_signed_in() {
		Play.Fresh();
		Play.Run(Play.Win(1));
		// Signing in beforehand, even with no callback, is enough for the level select to report
		// the level 1 record to the score leaderboard, which the social stub prints.
		Social.localUser.Authenticate(null);

		string output = Play.Run("load sellvl", "frames 2");

		Assert.Contains("[social] score " + GPGC.leaderboard_score + " " + Play.Level(1, 1).Scores.Values.ElementAt(0).Record, output);
	}

	[Fact]
	public void The_rate_window_follows_a_win_above_level_5_until_rated_and_later_is_not_stored() {
		string file = Play.TempFile();
		Play.Fresh(file);
		Play.Run(Play.Win(5));
		// A win at level 5 shows the plain win screen, because the rate window needs a level above
		// 5.
		Assert.Equal(global.gScreen.Win, Play.G.currentScreen);

		Play.Run(Play.Win(6));
		Assert.Equal(global.gScreen.RateMyApp, Play.G.currentScreen);
		Assert.Equal(Play.G.lang_ratemyapp, Play.Text("lbl_rate"));
		// Later closes the window, and it is not offered again for the rest of this run, even
		// after level 7 is won.
		Play.Run("click btnRateLater");
		Assert.Null(GameObject.Find("gui_rate"));
		Assert.Equal(global.gScreen.Win, Play.G.currentScreen);
		Play.Run(Play.Win(7));
		Assert.Equal(global.gScreen.Win, Play.G.currentScreen);
		Play.Run("quit");

		// Later was not stored, so a new run on the same file offers the window again after the
		// level 7 win.
		Play.Fresh(file);
		Play.Run(Play.Win(7));
		Assert.Contains("[native] store link", Play.Run("click btnRateNow"));
		// Rate now opens the store link and stores the answer, so the next run no longer shows the
		// window.
		Assert.Equal("rate", Play.G.readAESvalue("ratewindow"));
		Play.Run("quit");

		Play.Fresh(file);
		Assert.False(Play.G.showratewindow);
	}
}
