// Job 10 (winning): the score formula and trophies, records, world totals, the ore cooldown; and the gates
// that the level select rests on.
using System;
using System.Linq;
using Soomla.Levelup;
using UnityEngine;
using Xunit;

public class WinTests
{
	// Level 2 of season 1: a star is worth 485 + 5 * 2 + 10 * 1 = 505 and the level adds 100 * 2.
	[Theory]
	[InlineData(3, 3, 1, 1, 30000, 10000, 60000, 5, 2, 8, 3548, 3)]    // all ores: the _withores limits count
	[InlineData(3, 3, 0, 1, 45000, 60000, 1000, 12, 8, 20, 2519, 2)]   // ore missed: the plain limits, 4 taps over
	[InlineData(1, 3, 1, 1, 500000, 1000, 60000, 25, 8, 8, 141, 0)]    // far too slow: factor floored at 0.2
	[InlineData(0, 3, 0, 1, 1000, 60000, 60000, 1, 8, 8, 210, 0)]      // no stars: no trophies
	public void The_win_score_and_trophies_follow_stars_time_and_taps(int stars, int starsInLevel, int ores, int oresInLevel,
			float time, float timeLimit, float timeLimitWithOres, int taps, float tapLimit, float tapLimitWithOres, float score, int trophies) {
		// The inputs are written straight into maincam and the shared state of a loaded level_2.
		// Setting gamewin and showing gui_win then lets one frame run the win handling.
		Play.Fresh();
		Play.Run("load level_2", "frames 2");
		global g = Play.G;
		maincam cam = Play.Get<maincam>("maincam");
		cam.curscore = stars;
		// cam.ores gets one entry per ore collected.
		cam.ores.AddRange(Enumerable.Range(0, ores));
		g.starscount = starsInLevel;
		g.orescount = oresInLevel;
		g.gametime = time;
		g.lvlendtime = timeLimit;
		g.lvlendtime_withores = timeLimitWithOres;
		g.tapcounter = taps;
		g.lvltaps = tapLimit;
		g.lvltaps_withores = tapLimitWithOres;

		g.gamewin = true;
		g.gui_win.SetActive(true);
		Play.Run("frames 1");

		Level level = Play.Level(1, 2);
		// Records go by position: first the score, then the ores, then the trophies. The first
		// inner world's first score gets the same trophy count.
		Assert.Equal(score, g.gamescore);
		Assert.Equal(score, level.Scores.Values.ElementAt(0).Record);
		Assert.Equal(ores, level.Scores.Values.ElementAt(1).Record);
		Assert.Equal(trophies, level.Scores.Values.ElementAt(2).Record);
		Assert.Equal(trophies, g.mainWorld.GetInnerWorldAt(0).Scores.Values.ElementAt(0).Record);
		// Each ore adds 10 to the starting 20, so one ore gives 30 and none gives 20.
		Assert.Equal(20 + 10 * ores, Play.Balance("diamond_currency_ID"));
	}

	[Fact]
	public void A_won_ore_goes_on_a_cooldown_of_1_to_11_hours() {
		Play.Fresh();
		// Completing level 1 opens level 2 so that Play.Win(2) can play it.
		Play.Level(1, 1).SetCompleted(true);

		Play.Run(Play.Win(2));

		long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		global.ttlg_level entry = Play.G.listoflevels.Single(l => l.level_id == Play.Level(1, 2).ID);
		// The won ore's entry gets loopforendore 9 and an unblock time one to eleven hours ahead,
		// with a minute of slack below, and it is written to the saved listoflevels.
		Assert.Equal(9, entry.loopforendore);
		Assert.InRange(entry.timetounblockore, now + 3600000 - 60000, now + 11 * 3600000);
		Assert.Equal(30, Play.Balance("diamond_currency_ID"));
		Assert.Contains(Play.Level(1, 2).ID, Play.G.readAESvalue("listoflevels"));

		// While the cooldown runs, level 2 loads with no ore point and orescount 0. Its button
		// shows a faded diamond (alpha 100) and the unlock time.
		Play.Run("load level_2", "frames 2");
		Assert.Null(GameObject.FindGameObjectWithTag("pointore"));
		Assert.Equal(0, Play.G.orescount);
		Play.Run("load sellvl", "frames 2");
		Transform button = Play.Get<Transform>("lvl_2");
		Assert.Equal(100, ((Color32)button.FindChild("diamond").GetComponent<SpriteRenderer>().color).a);
		Assert.True(button.FindChild("diamondunlocktime").gameObject.activeSelf);
	}

	/// <summary>
	/// Trophies sets a level's trophy score to count, using SetTempScore followed by Reset(true).
	/// </summary>
	static void Trophies(int level, int count) {
		Score trophies = Play.Level(1, level).Scores.Values.ElementAt(2);
		trophies.SetTempScore(count);
		trophies.Reset(true);
	}

	[Fact]
	public void A_level_opens_once_the_one_before_is_completed() {
		Play.Fresh();
		Level third = Play.Level(1, 3);

		// Level 3's gate opens as soon as level 2 is completed.
		Assert.False(third.Gate.Open());
		Assert.False(third.CanStart());
		Play.Level(1, 2).SetCompleted(true);
		Assert.True(third.Gate.Open());
		Assert.True(third.CanStart());
	}

	static bool Season2Opens() {
		// The level select is loaded twice before reading whether the second inner world can
		// start.
		Play.Run("load sellvl", "frames 2", "load sellvl", "frames 2");
		return Play.G.mainWorld.GetInnerWorldAt(1).CanStart();
	}

	[Fact]
	public void Season_2_opens_only_with_season_1_completed_and_30_trophies() {
		Play.Fresh();
		// In the first case 13 levels at 3 trophies give 39, more than 30, yet with level 14 not
		// completed season 2 stays shut and lvl_15 is absent.
		for (int level = 1; level <= 13; level++) {
			Play.Level(1, level).SetCompleted(true);
			Trophies(level, 3);
		}
		Assert.False(Season2Opens());
		Assert.Null(GameObject.Find("lvl_15"));
		Assert.NotNull(GameObject.Find("season2msg"));

		Play.Fresh();
		// In the second case all 14 levels are completed but 14 * 2 = 28 trophies. Raising levels
		// 13 and 14 to 3 makes 30, which opens season 2 and shows 30 of 84.
		for (int level = 1; level <= 14; level++) {
			Play.Level(1, level).SetCompleted(true);
			Trophies(level, 2);
		}
		Assert.False(Season2Opens());

		Trophies(13, 3);
		Trophies(14, 3);
		Assert.True(Season2Opens());
		Assert.True(Play.Get<CircleCollider2D>("lvl_15").enabled);
		Assert.Null(GameObject.Find("season2msg"));
		Assert.Contains(">30</color>/84", Play.Text("rocketcount"));
	}
}
