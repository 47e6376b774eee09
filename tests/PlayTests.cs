// Job 7 (playing a level), job 8 (skills), job 9 (pause, repeat, menu, next) and job 10 (winning).
using System.Linq;
using Soomla.Levelup;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void Timed_taps_win_level_1_and_its_score_and_time_last_to_the_next_run() {
		// The file path is kept so that the second Play.Fresh below opens what this run saved. The
		// other tests call Fresh without a file.
		string file = Play.TempFile();
		Play.Fresh(file);

		string output = Play.Run(Play.Win(1));

		global g = Play.G;
		Assert.Contains("[audio] getstar", output);
		Assert.True(g.gamewin);
		Assert.Equal(global.gScreen.Win, g.currentScreen);
		Assert.True(GameObject.Find("gui_win").activeSelf);
		Assert.Equal(g.gamescore.ToString(), Play.Text("score"));
		Assert.True(Play.Level(1, 1).IsCompleted());
		// 30 diamonds fits the 20 + 10 * ores rule of WinTests with one ore collected.
		Assert.Equal(30, Play.Balance("diamond_currency_ID"));
		// Quitting ends this run before the same file is opened again.
		Play.Run("quit");

		Play.Fresh(file);
		Level level = Play.Level(1, 1);
		// The first score of a level holds its points record, the second its ores and the third
		// its trophies. A won level 1 must have stored more than 10 points.
		Assert.True(level.Scores.Values.ElementAt(0).Record > 10);
		Assert.True(level.GetFastestDurationMillis() > 0);
		// Two frames let the level select build its buttons before the best-score text is read.
		Play.Run("load sellvl", "frames 2");
		Assert.Equal(level.Scores.Values.ElementAt(0).Record.ToString(), Play.Get<Transform>("lvl_1").FindChild("bestscore").GetComponent<TextMesh>().text);
		// An enabled collider on lvl_2 shows that winning level 1 opened the next level's button.
		Assert.True(Play.Get<CircleCollider2D>("lvl_2").enabled);
	}

	[Fact]
	public void A_wrong_tap_ends_in_game_over() {
		Play.Fresh();

		// A missed tap removes the rocket, ends the level in the Ended state and leaves it not
		// completed.
		string output = Play.Run(Play.Miss(1));

		global g = Play.G;
		Assert.Contains("[audio] explosion", output);
		Assert.True(g.gameover);
		Assert.False(g.gamewin);
		Assert.Equal(global.gScreen.GameOver, g.currentScreen);
		Assert.True(GameObject.Find("gui_gameover").activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("rocketplayer"));
		Assert.False(Play.Level(1, 1).IsCompleted());
		Assert.Equal(Level.LevelState.Ended, Play.Level(1, 1).State);
	}

	[Fact]
	public void Pause_stops_the_clock_until_resume_by_button_or_escape() {
		Play.Fresh();
		Play.Run("load level_1", "frames 28", "tap", "frames 20", "click pause", "frames 1");
		global g = Play.G;
		Level level = Play.Level(1, 1);
		// Play time is read one frame after the pause. It must not change over the next 50 paused
		// frames.
		long paused = level.GetPlayDurationMillis();

		Play.Run("frames 50");
		Assert.True(g.gamepause);
		Assert.True(GameObject.Find("gui_pause").activeSelf);
		Assert.Equal(paused, level.GetPlayDurationMillis());

		// Escape toggles the pause. This press resumes the game and the next one pauses it again.
		Play.Run("key escape", "frames 10");
		Assert.False(g.gamepause);
		Assert.Equal(Level.LevelState.Running, level.State);
		Assert.True(level.GetPlayDurationMillis() > paused);

		Play.Run("key escape");
		Assert.True(g.gamepause);
		Play.Run("click resume", "frames 1");
		Assert.False(g.gamepause);
	}

	[Fact]
	public void Repeat_after_a_pause_starts_the_next_attempt_clock_from_zero() {
		Play.Fresh();
		// The first attempt runs 100 frames before escape and repeate. After the reload, 10 frames
		// of the new attempt must read under 300 ms, so the old attempt's time was not carried
		// over.
		Play.Run("load level_1", "frames 28", "tap", "frames 100", "key escape", "click repeate", "frames 28", "tap", "frames 10");

		Assert.Equal(Level.LevelState.Running, Play.Level(1, 1).State);
		Assert.InRange(Play.Level(1, 1).GetPlayDurationMillis(), 0, 300);
	}

	[Fact]
	public void A_clock_over_a_minute_shows_its_whole_seconds_and_two_digit_hundredths() {
		Play.Fresh();
		Play.Run("load level_1", "frames 28", "tap", "frames 3004");
		// The clock shows whole seconds inside a colour tag, then a dot and two-digit hundredths,
		// so 60.06 seconds shows as 60 and .06.
		Assert.Equal("<color=#ffffffff>60</color>.06", Play.Text("value"));

		// The level select then shows level 1's stored time in the same format, with a value in
		// the sixties.
		Play.Run("frames 42", "tap", "frames 200", "load sellvl", "frames 2");
		Assert.Matches(@"^<color=#ffffffff>6\d</color>\.\d\d$", Play.Get<Transform>("lvl_1").FindChild("time").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void After_a_win_next_opens_the_next_level_repeat_reloads_and_menu_leaves() {
		Play.Fresh();
		Play.Run(Play.Win(1));

		// The next button loads level_2, and Level(1, 2) can start because level 1 was just
		// completed.
		Play.Run("click next", "frames 1");
		Assert.Equal("level_2", Application.loadedLevelName);
		Assert.True(Play.Level(1, 2).CanStart());

		// Both repeate and menu are reached through the pause panel. Repeate reloads the same
		// scene, while menu loads the level select.
		Play.Run("frames 2", "click pause", "click repeate", "frames 1");
		Assert.Equal("level_2", Application.loadedLevelName);
		Play.Run("frames 2", "click pause", "click menu", "frames 1");
		Assert.Equal("sellvl", Application.loadedLevelName);
	}

	[Fact]
	public void Help_panels_show_on_the_first_two_levels_of_season_1_only() {
		Play.Fresh();

		Play.Run("load level_1", "frames 2");
		Assert.NotNull(GameObject.Find("helppnl1"));
		Assert.Null(GameObject.Find("helppnl2"));
		Play.Run("load level_2", "frames 2");
		Assert.NotNull(GameObject.Find("helppnl2"));
		Play.Run("load level_3", "frames 2");
		Assert.Null(GameObject.Find("helppnl1"));
		Assert.Null(GameObject.Find("helppnl2"));
	}

	[Fact]
	public void Slowing_slows_time_and_turn_flips_the_direction_each_from_the_stock() {
		Play.Fresh();
		Play.Run("load level_1", "frames 28");
		gameloop loop = Play.Get<gameloop>("gameloop");
		bool cw = loop.cw;

		// A fresh save has 2 of each skill, so using slowing and turn once leaves 1 of each, and
		// the slowing button's counter shows it.
		Play.Run("click skillSlowing", "click skillTurn", "frames 2");

		// Slowing sets the time scale to 0.3 and the later tap sets it back to 1. Turn flips
		// loop.cw from the value it had before the clicks.
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Equal(!cw, loop.cw);
		Assert.Equal(1, Play.Balance("slowing_ID"));
		Assert.Equal(1, Play.Balance("turn_ID"));
		Assert.Equal("1", Play.Get<Transform>("skillSlowing").FindChild("count").GetComponent<UnityEngine.UI.Text>().text);
		// The game counts as started after the skill clicks, before the first tap.
		Assert.True(Play.G.gamestarted);
		Play.Run("tap", "frames 1");
		Assert.Equal(1f, Time.timeScale);
	}
}

public class RocketSkillTests
{
	/// <summary>
	/// Choose starts a fresh save, gives one of the rocket item, picks the rocket with its settings
	/// toggle on the level select and then loads level 1.
	/// </summary>
	static void Choose(string rocket, string itemId) {
		Play.Fresh();
		StoreInventory.GiveItem(itemId, 1);
		Play.Run("load sellvl", "frames 2", "click btnSettings", "click tgl_rocket_" + rocket, "load level_1", "frames 10");
	}

	[Fact]
	public void A_reflection_rocket_bounces_off_the_border_where_the_standard_one_explodes() {
		Choose("reflection", "rocket_reflection_ID");
		Assert.Equal(global.RocketType.Reflection, Play.G.curtypeofrocket);

		// With the reflection rocket, 200 frames after a tap end without a game over and with the
		// anchor still under orbit1. The skill counter shows 2 after one click.
		Play.Run("click skillofRocket", "tap", "frames 200");

		Assert.False(Play.G.gameover);
		Assert.Equal("orbit1", Play.Get<gameloop>("gameloop").anchor.parent.name);
		Assert.Equal("2", Play.Get<Transform>("skillofRocket").FindChild("count").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void The_radius_rocket_grows_to_the_orbit_and_the_sniper_shows_its_scope() {
		Choose("radius", "rocket_radius_ID");
		rocketplayer rocket = GameObject.FindGameObjectWithTag("rocketplayer").GetComponent<rocketplayer>();
		// The radius is compared to two decimals: 1.2 before the skill and 1.5 twenty frames after
		// it.
		Assert.Equal(1.2f, rocket.radius, 2);
		Play.Run("click skillofRocket", "frames 20");
		Assert.Equal(1.5f, rocket.radius, 2);

		Choose("sniper", "rocket_sniper_ID");
		Transform sniper = GameObject.FindGameObjectWithTag("rocketplayer").transform;
		// The sniper's laserscope child starts inactive, and the skill click turns it on with no
		// frame run.
		Assert.False(sniper.FindChild("laserscope").gameObject.activeSelf);
		Play.Run("click skillofRocket");
		Assert.True(sniper.FindChild("laserscope").gameObject.activeSelf);
	}
}
