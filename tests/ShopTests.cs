/*
 * Tests the gold shop popup, the daily video limit, in-app purchases and offerwall points.
 * OpenShop opens the buyGold popup and returns its Buy_Gold_Event, whose buttons are then tapped
 * by path. Results are read from the gold prefs, the video count and reset time prefs, and the
 * requests or calls recorded by the store and offerwall classes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	Buy_Gold_Event OpenShop ()
	{
		popup.OpenPopUP ("buyGold");
		return Popped ("buyGold").GetComponent<Buy_Gold_Event> ();
	}

	[Fact]
	public void Gold_shop_asks_the_store_unpaid_opens_the_offerwall_and_pays_for_a_video ()
	{
		StartGame ();
		Buy_Gold_Event shop = OpenShop ();
		Assert.True (shop.freeGroup.activeSelf);
		// A paid item only sends a store request for its product; gold stays 500 until a purchase
		// is reported.
		Tap (shop.gameObject, "item2/buy_btn");
		Assert.Equal ("gold_glo_5500", Assert.Single (BecomeInappManager.Instance.requested));
		Assert.Equal (500, Prefs.getPrefsGold ());
		Tap (shop.gameObject, "free/free1");
		Assert.Equal ("ShowOfferwall4", Assert.Single (BecomeOfferwallAds.Instance.calls));

		// The video asks first. After confirming and 3.1 seconds it adds 500, counts one video,
		// shows a toast and sets clickItem.
		Tap (shop.gameObject, "free/free2");
		Assert.Equal (Localization.Get ("text_134"), Notice ());
		Ok ();
		Host.Run (3.1f);
		Assert.Equal (1000, Prefs.getPrefsGold ());
		Assert.Equal (1, Prefs.getPrefsInt (Prefs.UNITY_AD_COUNT));
		Assert.Equal (Localization.Get ("text_91"), AndroidToast.messages.Last ());
		Assert.True (HomeSceneManager.clickItem);
	}

	[Fact]
	public void Videos_stop_at_ten_until_midnight_on_the_server_clock ()
	{
		// The server time is overridden only for start-up and is cleared even if start-up throws.
		server.ServerTimeOverride = "2026-12-13 15:30:00";
		try
		{
			StartGame ();
		}
		finally
		{
			server.ServerTimeOverride = null;
		}
		// From nine videos, one more reaches the cap of ten, and the reset time becomes the next
		// midnight after the server time.
		Prefs.setPrefsInt (Prefs.UNITY_AD_COUNT, 9);
		Buy_Gold_Event shop = OpenShop ();
		Tap (shop.gameObject, "free/free2");
		Ok ();
		Host.Run (3.1f);
		Assert.Equal ("2026-12-14 00:00:00", Prefs.getPrefsString (Prefs.UNITY_AD_TIME));
		Tap (shop.gameObject, "free/free2");
		Assert.Equal (Localization.Get ("text_135"), Notice ());
		Ok ();

		// Opened again before that time the cap stays; after it, videos pay again.
		popup.ClosPopUP (false);
		popup.OpenPopUP ("buyGold");
		Assert.Equal (10, Prefs.getPrefsInt (Prefs.UNITY_AD_COUNT));
		// Moving the stored reset time before the server time makes the next opening delete the
		// count, so videos pay again.
		Prefs.setPrefsString (Prefs.UNITY_AD_TIME, "2026-12-13 15:00:00");
		popup.ClosPopUP (false);
		popup.OpenPopUP ("buyGold");
		Assert.False (PlayerPrefs.HasKey (Prefs.UNITY_AD_COUNT));
		Tap (shop.gameObject, "free/free2");
		Assert.Equal (Localization.Get ("text_134"), Notice ());
	}

	[Fact]
	public void A_purchase_gives_its_cash_with_a_positive_bonus_only_and_shows_the_gold ()
	{
		GoHome (2);
		// 500 plus 3300 cash plus a 300 bonus gives 4100; the purchase is reported to the
		// offerwall and turns ads off.
		BecomeInappManager.RaisePurchaseSucceed (new BecomeInappManager.Product { product_id = "gold_glo_3300", product_cost = 3300, product_give_cash = 3300, product_bonus = 300 });
		Assert.Equal (4100, Prefs.getPrefsGold ());
		Assert.Equal ("4100", home.titleView.goldTxt.text);
		Assert.Equal ("SendBuy:,gold_glo_3300,gold_glo_3300,3300", Assert.Single (BecomeOfferwallAds.Instance.calls));
		Assert.True (BecomeAdPlugin.Instance.adFree);
		// A negative bonus is ignored: only the 1000 cash is added, taking 4100 to 5100.
		BecomeInappManager.RaisePurchaseSucceed (new BecomeInappManager.Product { product_give_cash = 1000, product_bonus = -50 });
		Assert.Equal (5100, Prefs.getPrefsGold ());
	}

	[Fact]
	public void Offerwall_points_are_added_with_a_toast ()
	{
		StartGame ();
		// 250 points on 500 gold give 750, and the toast formats the amount into text_90.
		BecomeOfferwallAds.RaiseOfferwallSuccess (250);
		Assert.Equal (750, Prefs.getPrefsGold ());
		Assert.Equal (string.Format (Localization.Get ("text_90"), 250), AndroidToast.messages.Last ());
	}
}
