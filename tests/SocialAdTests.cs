// Job 4's achievements with job 12 (share after a win), job 14 (ads) and job 15 (sprites by screen height).
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class SocialAdTests
{
	[Fact]
	public void Shares_from_the_win_screen_and_the_menu_count_in_one_counter_and_achievements_report_them() {
		Play.Fresh();
		// The win output and the share click are joined so the screenshot share can be found in
		// either one. One share stores 1 in the social hero offline counter.
		string shared = Play.Run(Play.Win(1)) + Play.Run("click btnShare");
		Assert.Contains("[native] share: screenshot", shared);
		Assert.Equal("1", Play.G.readAESvalue(GPGC.achievement_social_hero + "_offline"));

		// A second share from the menu and one rewarded video come before the achievements click.
		// It reports progress from the offline counters: two shares give 40 for social hero and
		// one view gives 10 for thanks mate.
		Play.Run("load menu", "frames 2", "click btnShare", "load store", "frames 2", "click btnBuy_freediamonds", "load menu", "frames 2");
		string output = Play.Run("click btnAchievements");

		Assert.Contains("[social] progress " + GPGC.achievement_social_hero + " 40", output);
		Assert.Contains("[social] progress " + GPGC.achievement_thanks_mate + " 10", output);
		Assert.Contains("[social] progress " + GPGC.achievement_ready_to_battle + " 50", output);
		Assert.Contains("[social] achievements:", output);
	}

	[Fact]
	public void The_banner_shows_off_the_game_screens_and_is_refreshed_every_60_seconds() {
		Play.Fresh();

		// The banner is not shown again within 2900 frames, but within the next 200 it is
		// destroyed and shown again. Loading a level hides it.
		Assert.Contains("[ads] banner shown", Play.Run("load sellvl", "frames 2"));
		Assert.DoesNotContain("[ads] banner shown", Play.Run("frames 2900"));
		string refreshed = Play.Run("frames 200");
		Assert.Contains("[ads] banner destroyed", refreshed);
		Assert.Contains("[ads] banner shown", refreshed);
		Assert.Contains("[ads] banner hidden", Play.Run("load level_1", "frames 2"));
	}

	[Fact]
	public void Every_eighth_game_over_shows_an_interstitial() {
		Play.Fresh();
		// Eight lost games in a row: only the eighth run's output has an interstitial, and the
		// screen ends on WinBanner.
		string[] runs = Enumerable.Range(0, 8).Select(i => Play.Run(Play.Miss(1))).ToArray();

		Assert.All(runs.Take(7), r => Assert.DoesNotContain("[ads] interstitial shown", r));
		Assert.Contains("[ads] interstitial shown", runs[7]);
		Assert.Equal(global.gScreen.WinBanner, Play.G.currentScreen);
	}

	[Fact]
	public void A_banner_click_in_play_pauses_the_game_and_gives_a_diamond() {
		Play.Fresh();
		Play.Run("load level_1", "frames 28");

		// A banner click during play pauses the game and adds one diamond, 20 + 1 = 21.
		Play.Run("adclick", "frames 1");

		Assert.True(Play.G.gamepause);
		Assert.True(GameObject.Find("gui_pause").activeSelf);
		Assert.Equal(21, Play.Balance("diamond_currency_ID"));
	}

	[Fact]
	public void The_ad_flag_is_read_again_from_its_encrypted_value_off_the_game_screens() {
		Play.Fresh();
		Play.Run("load sellvl", "frames 2");
		global g = Play.G;

		// sastring holds the ad flag encrypted, and each wait of 1501 frames lets it be read
		// again. "30" gives no ads, an empty value does not turn them back on and "70" turns them
		// on.
		g.sastring = g.writeAESvalue_toMemory("30");
		Play.Run("frames 1501");
		Assert.False(g.showad);
		g.sastring = string.Empty;
		Play.Run("frames 1501");
		Assert.False(g.showad);
		g.sastring = g.writeAESvalue_toMemory("70");
		Play.Run("frames 1501");
		Assert.True(g.showad);
	}

	[Theory]
	[InlineData(1920, 1080, "4x")]
	[InlineData(1280, 720, "2x")]
	public void Scene_sprites_are_swapped_for_the_sheet_of_the_screen_height(int width, int height, string quality) {
		// The screen height picks the sheet: 1080 gives main@4x and 720 gives main@2x. Every
		// bpoint sprite must come from that sheet.
		Play.Fresh(null, width, height);

		Play.Run("load level_1", "frames 2");

		Sprite[] sheet = Resources.LoadAll<Sprite>("images/main@" + quality);
		Assert.Equal(quality, Play.G.qSuffix);
		Assert.All(GameObject.FindGameObjectsWithTag("bpoint"), p => Assert.Contains(p.GetComponent<SpriteRenderer>().sprite, sheet));
	}
}
