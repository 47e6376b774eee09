// Job 3 (main menu) and job 4 (menu social).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void The_language_switch_changes_the_texts_and_lasts_to_the_next_run() {
		string file = Play.TempFile();
		Play.Fresh(file);
		// The texts are English by default, since Play sets LANGUAGE to en_US.
		Assert.Equal("Yes", Play.G.lang_yes);

		Play.Run("click btnLanguage");

		Assert.Equal("Да", Play.G.lang_yes);
		// The language caption shows the current language in bold.
		Assert.Contains("<b>Ru</b>", Play.Text("capt_language"));
		Play.Run("quit");
		Play.Fresh(file);
		Assert.Contains("<b>Ru</b>", Play.Text("capt_language"));
		// The choice reaches the other scenes too, here the store's labels.
		Play.Run("load store", "frames 2");
		Assert.Equal("Замедление", Play.Text("capt_slowing"));
	}

	[Fact]
	public void Sound_and_music_toggles_dim_their_buttons_and_say_so() {
		Play.Fresh();

		string output = Play.Run("click btnSfx", "click btnMusic", "frames 1");

		Assert.False(Play.G.sfx);
		Assert.False(Play.G.music);
		// Each switched-off button is dimmed to alpha 0.3, and a message names what was turned
		// off.
		Assert.Equal(0.3f, Play.Get<Image>("btnSfx").color.a, 3);
		Assert.Equal(0.3f, Play.Get<Image>("btnMusic").color.a, 3);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == Play.G.lang_soundoff);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == Play.G.lang_musicoff);
	}

	[Fact]
	public void Escape_asks_to_quit_and_only_yes_quits() {
		Play.Fresh();

		// Escape opens a native Quit? dialog, and answering No leaves the game running.
		string output = Play.Run("key escape", "answer No", "frames 1");
		Assert.Contains("[native] dialog: Quit?", output);
		Assert.False(Host.QuitRequested);

		Play.Run("key escape", "answer Yes");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void A_later_day_offers_the_daily_gift_of_10_diamonds() {
		Play.Fresh();
		Assert.Null(GameObject.Find("dlgWindow"));
		// Backdating firstdayrun by one day makes the menu offer the gift when it loads again.
		Play.G.writeAESvalue("firstdayrun", DateTime.Now.AddDays(-1).ToShortDateString());

		Play.Run("load menu", "frames 2");
		Play.Run("click btnGift");

		// The 20 starting diamonds plus the gift of 10 give 30, the dialog closes, and today's
		// date is stored.
		Assert.Equal(30, Play.Balance("diamond_currency_ID"));
		Assert.Null(GameObject.Find("dlgWindow"));
		Assert.Equal(DateTime.Now.ToShortDateString(), Play.G.readAESvalue("firstdayrun"));
	}

	[Fact]
	public void The_rate_button_pulses_after_two_seconds_and_opens_the_store_link() {
		Play.Fresh();
		Assert.Equal(255, ((Color32)Play.Get<Image>("btnLike").color).g);

		Play.Run("frames 100");
		// After 100 frames, the green channel of the rate button has dropped from 255 to 120.
		Assert.Equal(120, ((Color32)Play.Get<Image>("btnLike").color).g);

		Assert.Contains("[native] store link", Play.Run("click btnLike"));
	}

	[Fact]
	public void Play_stores_the_settings_and_opens_the_level_select_and_close_quits() {
		Play.Fresh();

		Play.Run("click btnSfx", "click btnPlay", "frames 1");
		Assert.Equal("sellvl", Application.loadedLevelName);
		// The sfx flag is stored as the text False, the form that bool.ToString gives.
		Assert.Equal("False", Play.G.readAESvalue("sfx"));

		Play.Run("load menu", "frames 2", "click btnClose");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void The_leaderboard_signs_in_first_then_reports_the_sum_of_the_best_scores() {
		Play.Fresh();
		// Sets level 1's score to 1000 and level 2's to 2000, and keeps them through Reset(true),
		// as the later sum of 3000 shows.
		foreach (int level in new[] { 1, 2 }) {
			Soomla.Levelup.Score points = Play.Level(1, level).Scores.Values.ElementAt(0);
			points.SetTempScore(1000 * level);
			points.Reset(true);
		}

		// The first click only signs in, and nothing is reported until the user is authenticated.
		string first = Play.Run("click btnLeaderboard");
		Assert.Contains("[social] signed in", first);
		Assert.DoesNotContain("[social] score", first);

		// The second click reports the 3000 total and then shows the leaderboard holding it.
		string second = Play.Run("click btnLeaderboard");
		Assert.Contains("[social] score " + GPGC.leaderboard_score + " 3000", second);
		Assert.Contains("[social] leaderboard: " + GPGC.leaderboard_score + " 3000", second);
	}

	[Fact]
	public void Menu_shares_count_up_to_five() {
		Play.Fresh();

		// Six shares are made, but the stored count stops at five.
		string output = Play.Run(Enumerable.Repeat("click btnShare", 6).ToArray());

		Assert.Contains("[native] share:", output);
		Assert.Equal("5", Play.G.readAESvalue(GPGC.achievement_social_hero + "_offline"));
	}
}
