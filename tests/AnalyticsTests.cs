/*
 * Checks that each BIManager logging form reaches the Firebase and Flurry recorders with the
 * expected event names and parameters. It also checks that TransactionTracker raises its
 * completion events and records DeltaDNA events, with currency amounts converted from price
 * micros. Recorders are read from the end, so only what the calls under test added is counted. The
 * last step runs frames until the DeltaDNA upload has sent the recorded events.
 */
using System.Collections.Generic;
using System.Linq;
using DeltaDNA;
using Firebase.Analytics;
using Prime31;
using Xunit;

public class AnalyticsTests
{
	/// <summary>
	/// Formats an event counted from the end (0 is the newest) as its key followed by " name=value"
	/// per parameter; the ADS_INTERSTITIAL call with ADS and MAIN_MENU becomes "ADS_INTERSTITIAL
	/// ADS=MAIN_MENU".
	/// </summary>
	private static string Firebase(int fromEnd)
	{
		KeyValuePair<string, Parameter[]> e = FirebaseAnalytics.Sent[FirebaseAnalytics.Sent.Count - 1 - fromEnd];
		return e.Key + string.Concat(e.Value.Select(p => " " + p.Name + "=" + p.Value));
	}

	[Fact]
	public void EveryLogFormReachesFlurryAndFirebase()
	{
		TestGame.Boot();
		// Sets the money that the currency event reports, expected below as CURRENT_SOFT=12 and
		// CURRENT_HARD=3.
		TestGame.Writer.ChangeMoney(12, 3);
		BIManager bi = Singleton.BIManager;
		// Cleared after the boot so that only the seven calls below are counted.
		FlurryAnalytics.Sent.Clear();
		FirebaseAnalytics.Sent.Clear();

		bi.LogEvent(BIManager.GAME_BAEVENT.GAME_PAINT_BT);
		bi.LogEventWithPostfix(BIManager.GAME_BAEVENT.GAME_PLAY_BT, "level3");
		bi.LogEventWithDevicePostfix(BIManager.GAME_BAEVENT.GAME_PAUSE_BT);
		bi.LogEvent(BIManager.ADS_BAEVENT.ADS_INTERSTITIAL, "ADS", "MAIN_MENU");
		bi.LogEventParameter(BIManager.LOGIN_REASON.SECURE_ACCOUNT);
		bi.LogEventParameterWithDevicePostfix(BIManager.LOOT_BOX_SEARCH_BAEVENT.ITEM);
		bi.LogEventWithCurrency(BIManager.GAME_BAEVENT.GAME_FREEMOVE_BT, "PLACE", "EDIT");

		// Range(0, 7).Reverse() gives fromEnd 6 down to 0, so the list runs from oldest to newest
		// in call order; postfixes come out in capitals, and the device postfix here is _TABLET.
		Assert.Equal(new[]
		{
			"GAME_PAINT_BT",
			"GAME_PLAY_BT_LEVEL3",
			"GAME_PAUSE_BT_TABLET",
			"ADS_INTERSTITIAL ADS=MAIN_MENU",
			"LOGIN LOGIN_REASON=SECURE_ACCOUNT",
			"LOOT_BOX_SEARCH LOOT_BOX_SEARCH_BAEVENT=ITEM_TABLET",
			"GAME_FREEMOVE_BT PLACE=EDIT CURRENT_SOFT=12 CURRENT_HARD=3",
		}, Enumerable.Range(0, 7).Reverse().Select(Firebase));
		// Flurry gets the same event name with its parameters in one string, one entry per call.
		Assert.Equal("logEvent GAME_FREEMOVE_BT {PLACE=EDIT, CURRENT_SOFT=12, CURRENT_HARD=3}", FlurryAnalytics.Sent.Last());
		Assert.Equal(7, FlurryAnalytics.Sent.Count);
	}

	/// <summary>
	/// Parameters of a DeltaDNA event counted from the end, as in Firebase.
	/// </summary>
	private static Dictionary<string, object> Recorded(int fromEnd)
	{
		List<GameEvent> recorded = DDNA.Instance.Recorded;
		return recorded[recorded.Count - 1 - fromEnd].Parameters;
	}

	[Fact]
	public void PurchasesRaiseTransactionsAndReachDeltaDNA()
	{
		TestGame.Boot();
		TransactionTracker tracker = Singleton.BIManager.TransactionTracker;
		var internals = new List<TransactionTracker.TransactionInternal>();
		var inApps = new List<TransactionTracker.TransactionInApp>();
		tracker.OnTransactionInternalComplete += internals.Add;
		tracker.OnTransactionInAppComplete += inApps.Add;

		PriceBonusData bomb = Singleton.DataManager.Economy.ItemPrices.GetPriceBonusDataWithUID("itemBomb");
		// The bomb's price is expected as 30 coins and 1 gemstone spent, for one itemBomb
		// received.
		tracker.ShoppingMallTraceTransaction(bomb, 0.25f, 0f, TransactionTracker.ResolveItemTypeFromUID("itemBomb"));
		Assert.Single(internals);
		Dictionary<string, object> shop = Recorded(0);
		var spent = (Product)shop["productsSpent"];
		Assert.Equal(new[] { new KeyValuePair<string, int>("Coins:GRIND", 30), new KeyValuePair<string, int>("Gemstones:PREMIUM", 1) }, spent.VirtualCurrencies);
		Assert.Equal(new KeyValuePair<string, int>("itemBomb:ITEM", 1), ((Product)shop["productsReceived"]).Items.Single());

		// Each tuple holds a currency, a price in micros and the expected amount in minor units,
		// which follows each currency's decimals: 4,990,000 USD micros is 4.99 dollars, or 499
		// cents; 1,500,000 KWD micros is 1.5 dinars, or 1500 with three decimals; JPY and XOF have
		// no decimals, so 500,000,000 micros is 500.
		foreach (var price in new[] { ("JPY", 500000000L, 500), ("KWD", 1500000L, 1500), ("USD", 4990000L, 499), ("XOF", 500000000L, 500) })
		{
			var purchase = new GooglePurchase { orderId = "order", productId = "conReviveX1", originalJson = "{}", signature = "sig" };
			var sku = new GoogleSkuInfo { title = "Revive", productId = "conReviveX1", priceAmountMicros = price.Item2, priceCurrencyCode = price.Item1 };
			tracker.InAppTraceTransaction(new TransactionTracker.TransactionInApp(purchase, sku));
			var paid = (Product)Recorded(0)["productsSpent"];
			Assert.Equal(price.Item1, paid.RealCurrencyType);
			Assert.Equal(price.Item3, paid.RealCurrencyAmount);
		}
		Assert.Equal(new KeyValuePair<string, int>("conReviveX1:CONSUMABLE", 1), ((Product)Recorded(0)["productsReceived"]).Items.Single());
		Assert.Equal(4, inApps.Count);

		// While restoring, a replayed purchase raises no in-app event and records nothing for
		// DeltaDNA.
		Singleton.InAppManager.Restoring = true;
		int recorded = DDNA.Instance.Recorded.Count;
		tracker.InAppTraceTransaction(new TransactionTracker.TransactionInApp(new GooglePurchase { productId = "conReviveX1" },
			new GoogleSkuInfo { productId = "conReviveX1", priceCurrencyCode = "USD" }));
		Assert.Equal(4, inApps.Count);
		Assert.Equal(recorded, DDNA.Instance.Recorded.Count);

		// The background upload sends what was recorded.
		UnityEngine.EngineHost.RunFrames(200);
		// After 200 frames the 5 events recorded above are all uploaded: one shop event and four
		// purchases, with none from the restore.
		Assert.Empty(DDNA.Instance.Recorded);
		Assert.Equal(5, DDNA.Instance.Uploaded.Count);
	}
}
