// Job 6 (shop) with its locks and the market, and job 13 (messages and amount pop-ups).
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Each shop test starts from a fresh save in the store scene. Two frames let the store set its
	/// products and locks.
	/// </summary>
	static void OpenStore() {
		Play.Fresh();
		Play.Run("load store", "frames 2");
	}

	/// <summary>
	/// A product counts as locked when its object carries a CanvasGroup.
	/// </summary>
	static bool Locked(string product) { return GameObject.Find(product).GetComponent<CanvasGroup>() != null; }

	[Fact]
	public void Buying_a_skill_costs_its_price_and_the_stock_shown_grows() {
		OpenStore();
		// A fresh save holds 20 diamonds and 2 slowing. Buying one slowing costs 2, so 20 - 2 = 18
		// and the stock becomes 3, and both labels show this after one frame.
		Assert.Contains(">2<", Play.Text("availableSlowing"));

		Play.Run("click btnBuy_slowing", "frames 1");

		Assert.Equal(18, Play.Balance("diamond_currency_ID"));
		Assert.Equal(3, Play.Balance("slowing_ID"));
		Assert.Contains(">3<", Play.Text("availableSlowing"));
		Assert.Equal("18", Play.Text("gamecurrency"));
	}

	[Fact]
	public void Products_lock_by_price_and_ownership_and_a_rocket_is_bought_once() {
		OpenStore();
		Assert.True(Locked("product_rocket_reflection"));
		Play.Run("click btnBuy_rocket_reflection");
		Assert.Equal(0, Play.Balance("rocket_reflection_ID"));

		// 80 more diamonds give 100, and two frames let the lock be checked again.
		StoreInventory.GiveItem("diamond_currency_ID", 80);
		Play.Run("frames 2");
		Assert.False(Locked("product_rocket_reflection"));
		Play.Run("click btnBuy_rocket_reflection", "frames 2");
		Assert.Equal(1, Play.Balance("rocket_reflection_ID"));
		// The purchase leaves 20, so the rocket costs 80, and once it is owned the product locks
		// again.
		Assert.Equal(20, Play.Balance("diamond_currency_ID"));
		Assert.True(Locked("product_rocket_reflection"));

		StoreInventory.GiveItem("diamond_currency_ID", 100);
		// Even called directly, buyProduct(7) spends nothing and the owned count stays 1.
		Play.Get<shopcam>("shopcam").buyProduct(7);
		Assert.Equal(120, Play.Balance("diamond_currency_ID"));
		Assert.Equal(1, Play.Balance("rocket_reflection_ID"));
	}

	[Fact]
	public void The_sniper_needs_premium_whatever_the_balance() {
		OpenStore();
		// Even with 320 diamonds the sniper stays locked, and buyProduct(9) gives no rocket, only
		// a premium message.
		StoreInventory.GiveItem("diamond_currency_ID", 300);
		Play.Run("frames 2");

		Assert.True(Locked("product_rocket_sniper"));
		Play.Get<shopcam>("shopcam").buyProduct(9);
		Play.Run("frames 1");

		Assert.Equal(0, Play.Balance("rocket_sniper_ID"));
		Assert.Contains(Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == "Only for premium!");
	}

	[Fact]
	public void Market_purchases_answer_unpaid_and_give_nothing() {
		OpenStore();

		// Without Billing.SetPaid(true), each of the three market buttons logs a purchase answered
		// unpaid. Nothing is given, ads stay on and the tycoon offline value stays empty.
		string output = Play.Run("click btnBuy_noad", "click btnBuy_50d", "click btnBuy_100d", "frames 1");

		Assert.Equal(3, output.Split('\n').Count(line => line.Contains("[billing] purchase") && line.Contains("unpaid")));
		Assert.Equal(20, Play.Balance("diamond_currency_ID"));
		Assert.Equal(0, Play.Balance("no_ads_ID"));
		Assert.True(Play.G.showad);
		Assert.Equal(string.Empty, Play.G.readAESvalue(GPGC.achievement_tycoon + "_offline"));
	}

	[Fact]
	public void Premium_paid_turns_the_ads_off_and_unlocks_the_sniper() {
		OpenStore();
		// Marking billing as paid lets the no-ads purchase succeed. It gives no_ads_ID, turns ads
		// off, destroys the banner and writes 100 to the tycoon value.
		Billing.SetPaid(true);

		string output = Play.Run("click btnBuy_noad", "frames 2");

		Assert.Equal(1, Play.Balance("no_ads_ID"));
		Assert.False(Play.G.showad);
		Assert.Contains("[ads] banner destroyed", output);
		Assert.Equal("100", Play.G.readAESvalue(GPGC.achievement_tycoon + "_offline"));
		Assert.True(Locked("product_noad"));
		// With premium owned, 220 diamonds unlock the sniper, where 320 without premium did not.
		// Leaving the store must not show the banner again.
		StoreInventory.GiveItem("diamond_currency_ID", 200);
		Play.Run("frames 2");
		Assert.False(Locked("product_rocket_sniper"));
		Assert.DoesNotContain("[ads] banner shown", Play.Run("click btnBack", "frames 2"));
	}

	[Fact]
	public void The_rewarded_video_gives_4_diamonds_then_cools_down_and_counts_the_view() {
		OpenStore();

		// One rewarded video adds 4 diamonds (20 + 4 = 24) and counts one view for thanks_mate.
		// The countdown then reads between 1:50 and 2:00, and a second click during it gives
		// nothing.
		string output = Play.Run("click btnBuy_freediamonds", "frames 1");

		Assert.Contains("[ads] incentivized ad played", output);
		Assert.Equal(24, Play.Balance("diamond_currency_ID"));
		Assert.Equal("1", Play.G.readAESvalue(GPGC.achievement_thanks_mate + "_offline"));
		Assert.Matches("^(1:5[0-9]|2:00)$", Play.Text("countdown"));
		Play.Run("click btnBuy_freediamonds");
		Assert.Equal(24, Play.Balance("diamond_currency_ID"));

		// Reloading the store keeps the video locked, and setting refviewad to 1 unlocks it within
		// two frames.
		Play.Run("load store", "frames 2");
		Assert.True(Locked("freediamonds"));
		Play.G.refviewad = 1;
		Play.Run("frames 2");
		Assert.False(Locked("freediamonds"));
	}

	[Fact]
	public void Restore_asks_the_billing_and_back_or_escape_returns_to_the_level_select() {
		OpenStore();

		// Restore only logs a billing restore. Both back and escape load sellvl.
		Assert.Contains("[billing] restore", Play.Run("click btnRestore"));
		Play.Run("click btnBack", "frames 1");
		Assert.Equal("sellvl", Application.loadedLevelName);
		Play.Run("load store", "frames 2", "key escape");
		Assert.Equal("sellvl", Application.loadedLevelName);
	}

	[Fact]
	public void Messages_fade_out_and_at_most_five_stay() {
		Play.Fresh();
		// Seven messages are added at once. One frame later only five remain, with the newest
		// first under messages, and 150 frames later all have faded.
		for (int i = 0; i < 7; i++) Play.G.AddMSG("message " + i);

		Play.Run("frames 1");
		Assert.Equal(5, Object.FindObjectsOfType<onemsg>().Length);
		Assert.Equal("message 6", GameObject.Find("messages").transform.GetChild(0).GetComponentInChildren<Text>().text);

		Play.Run("frames 150");
		Assert.Empty(Object.FindObjectsOfType<onemsg>());
	}

	[Fact]
	public void Shop_amount_popups_are_red_without_plus_when_negative() {
		OpenStore();

		// Spending pops "-2" in red (255, 110, 110) with no plus sign, together with a spent
		// message.
		Play.Run("click btnBuy_slowing");
		Text spent = Object.FindObjectsOfType<amounadded>().Single().GetComponentInChildren<Text>();
		Assert.Equal("-2", spent.text);
		Assert.Equal(new Color32(255, 110, 110, 255), (Color32)spent.color);
		Assert.Contains(Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == "You spent <color=#FF6E00FF>2</color> diamonds");

		// A gift made outside a purchase raises its "+4" pop-up and received message before any
		// frame runs. Thirty frames then remove the pop-ups.
		StoreInventory.GiveItem("diamond_currency_ID", 4);
		Assert.Contains(Object.FindObjectsOfType<amounadded>(), a => a.GetComponentInChildren<Text>().text == "+4");
		Assert.Contains(Object.FindObjectsOfType<onemsg>(), m => m.GetComponentInChildren<Text>().text == "You received <color=#FFCD00FF>4</color> diamond");
		Play.Run("frames 30");
		Assert.Empty(Object.FindObjectsOfType<amounadded>());
	}
}
