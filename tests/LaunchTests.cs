// Job 1 (launch) and job 2 (encrypted settings).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void First_run_gives_the_starting_stock_and_builds_two_gated_seasons_of_14_levels() {
		Play.Fresh();
		global g = Play.G;

		Assert.True(g.sfx);
		Assert.True(g.music);
		Assert.Equal(20, Play.Balance("diamond_currency_ID"));
		Assert.Equal(2, Play.Balance("slowing_ID"));
		Assert.Equal(2, Play.Balance("turn_ID"));
		Assert.Equal(new[] { 14, 14 }, g.mainWorld.InnerWorldsList.Select(w => w.InnerWorldsList.Count));
		// Only the first level of the first season is open; its second level and the whole second
		// season are gated.
		Assert.True(Play.Level(1, 1).CanStart());
		Assert.False(Play.Level(1, 2).CanStart());
		Assert.False(g.mainWorld.GetInnerWorldAt(1).CanStart());
		Assert.True(g.showad);
		// After launch, the active social platform is the Play Games one.
		Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void A_later_run_reads_the_stored_settings_and_balances_instead() {
		string file = Play.TempFile();
		Play.Fresh(file);
		// Both runs are given the same prefs file, so the second run reads what the first one
		// stored.
		Play.Run("click btnSfx", "click btnLanguage", "quit");

		Play.Fresh(file);

		Assert.False(Play.G.sfx);
		Assert.Equal("RU", Play.G.language);
		// The stored balance of 20 is read back, rather than the starting stock being given again
		// on top of it.
		Assert.Equal(20, Play.Balance("diamond_currency_ID"));
	}

	[Theory]
	[InlineData("uk_UA.UTF-8", "RU")]
	[InlineData("de_DE.UTF-8", "EN")]
	public void The_first_run_takes_the_language_from_the_system(string system, string language) {
		string before = Environment.GetEnvironmentVariable("LANGUAGE");
		// LANGUAGE is shared by the whole process, and Play's static constructor sets it to
		// English for every test, so the finally block restores it. This is only sound because
		// test parallelization is turned off.
		Environment.SetEnvironmentVariable("LANGUAGE", system);
		try {
			Play.Fresh();
			Assert.Equal(language, Play.G.language);
		} finally {
			Environment.SetEnvironmentVariable("LANGUAGE", before);
		}
	}

	[Fact]
	public void Encrypted_values_round_trip_under_hidden_keys_and_missing_ones_read_empty() {
		Play.Fresh();
		global g = Play.G;

		g.writeAESvalue("probe", "first");
		g.writeAESvalue("probe", "second");
		Assert.Equal("second", g.readAESvalue("probe"));
		// The value is stored, but not under the plain key name.
		Assert.False(PlayerPrefs.HasKey("probe"));
		g.deleteAESkey("probe");
		Assert.Equal(string.Empty, g.readAESvalue("probe"));
		Assert.Equal(string.Empty, g.readAESvalue("never written"));

		// The memory variant returns the encrypted text instead of storing it, and empty text
		// reads back as empty.
		string inMemory = g.writeAESvalue_toMemory("42");
		Assert.Equal("42", g.readAESvalue_fromMemory(inMemory));
		Assert.Equal(string.Empty, g.readAESvalue_fromMemory(string.Empty));
	}
}
