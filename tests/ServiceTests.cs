/*
 * Tests coupons, the social gold events and the sound settings against the test server and the
 * game's scenes. The coupon tests subscribe to CouponManager's events before checking a code, then
 * let half a second run for the server replies. The Facebook and Twitter tests tap gold event
 * buttons on the main object and check gold and the complete markers. The Slider helper wires a
 * slider's onChange to a SoundOption method, so setting its value calls that method.
 */
using System.Net;
using System.Net.Http;
using System.Linq;
using UnityEngine;
using Xunit;
using static FirstScene;

public class ServiceTests : GameTest
{
	[Fact]
	public void Coupon_is_checked_used_confirmed_and_rewarded ()
	{
		StartGame ();
		// The reward handler is hooked before the check because the reward comes back through the
		// event after the server round trip.
		RewardSample sample = Child<RewardSample> (null, "coupon");
		CouponServerData.Reward[] rewards = null;
		CouponManager.Instance.OnReward += r => rewards = r;
		sample.checkCoupon ("GOLD1000");
		Host.Run (0.5f);
		// The 1000 gold coupon returns one reward with count 1000. The server marks it used, and a
		// confirm request carries its code.
		Assert.Equal (1000, Assert.Single (rewards).compCnt);
		Assert.True (server.Coupons ["GOLD1000"].used);
		Assert.Contains (server.Requests, r => r.Contains ("excuteUseCouponConf.ctv") && r.Contains ("GOLD1000"));
	}

	[Fact]
	public void An_unknown_coupon_fails_after_the_retries ()
	{
		StartGame ();
		string failed = null;
		CouponManager.Instance.OnFailed += (code, desc) => failed = code + ": " + desc;
		// Requests that already carry the code are counted first, so only this check's requests
		// are measured: four, retries included, before OnFailed reports the server's code and
		// text.
		int asked = server.Requests.Count (r => r.Contains ("couponNum=NOPE"));
		CouponManager.Instance.CouponCheck ("NOPE");
		Host.Run (0.5f);
		Assert.Equal ("NEC: no such coupon", failed);
		Assert.Equal (asked + 4, server.Requests.Count (r => r.Contains ("couponNum=NOPE")));
	}

	[Fact]
	public async System.Threading.Tasks.Task Facebook_like_is_checked_on_return_rewarded_and_confirmed ()
	{
		Main main = StartGame ();
		Tap (main.goldEventScript.gameObject, "btn_event0");
		string url = Assert.Single (Application.openedURLs);
		// The player likes the page in the browser, then comes back.
		using (HttpClient browser = new HttpClient (new HttpClientHandler { Proxy = new WebProxy (server.ProxyUrl) }))
		{
			// The URL is fetched through the test server's proxy, so the server sees the visit as
			// a browser's.
			await browser.GetStringAsync (url);
		}
		// Resuming triggers the like check. Half a second later 1000 gold is added to the 500, the
		// event is stored as done and the like is confirmed to the server.
		Host.Pause (true);
		Host.Pause (false);
		Host.Run (0.5f);
		Assert.Equal (1500, Prefs.getPrefsGold ());
		Assert.True (Prefs.getPrefsBoolean (Prefs.GOLD_EVENT + 0));
		Assert.True (Find (main.goldEventScript.gameObject, "btn_event0/complete").activeSelf);
		Assert.Contains (server.Requests, r => r.Contains ("excuteConfLike.ctv"));
	}

	[Fact]
	public void Twitter_share_signs_in_posts_and_pays ()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		Main main = StartGame ();
		// While a share is under way the button does nothing.
		GoldEvent_Event.twitterShareFlag = true;
		Tap (main.goldEventScript.gameObject, "btn_event3");
		Assert.Empty (SPTwitter.Instance.posts);
		GoldEvent_Event.twitterShareFlag = false;
		Tap (main.goldEventScript.gameObject, "btn_event3");
		// With Japanese as the system language, the only post pairs text_94 with the second share
		// image. The share pays 1000, marks only event 3 complete and clears the busy flag.
		Assert.Equal ((Localization.Get ("text_94"), main.twitterShareImgs [1].texture), Assert.Single (SPTwitter.Instance.posts));
		Assert.Equal (1500, Prefs.getPrefsGold ());
		Assert.True (Find (main.goldEventScript.gameObject, "btn_event3/complete").activeSelf);
		Assert.False (Find (main.goldEventScript.gameObject, "btn_event0/complete").activeSelf);
		Assert.False (GoldEvent_Event.twitterShareFlag);
		// The reward is taken: a second tap shares nothing.
		Tap (main.goldEventScript.gameObject, "btn_event3");
		Assert.Single (SPTwitter.Instance.posts);
		Assert.Equal (1500, Prefs.getPrefsGold ());
	}

	UISlider Slider (GameObject parent, SoundOption sound, string method)
	{
		UISlider slider = Child<UISlider> (parent, method);
		EventDelegate call = new EventDelegate (sound, method);
		// The delegate's first parameter is bound to the slider's value member, so each change
		// passes the new value to the named SoundOption method.
		call.parameters [0].obj = slider;
		call.parameters [0].member = "value";
		slider.onChange.Add (call);
		return slider;
	}

	[Fact]
	public void Sound_plays_from_the_bundle_and_the_sliders_set_and_save_volumes ()
	{
		Load (1);
		// Day 1's bundle starts the chat music looping by subitem, and the chat effect plays
		// within two seconds.
		Assert.Equal ("bgm_kakao", AudioController.playingMusic);
		Assert.Equal (AudioItem.LoopMode.LoopSubitem, AudioController.GetAudioItem ("bgm_kakao").Loop);
		Host.Run (2f);
		Assert.Contains ("e_kakao", AudioController.playing);

		Prefs.setPrefsFloat (Prefs.BGM_VOLUME_KEY, 0.3f);
		Prefs.setPrefsFloat (Prefs.EFFECT_VOLUME_KEY, 0.4f);
		GameObject options = Child (null, "options", false);
		SoundOption sound = options.AddComponent<SoundOption> ();
		sound.mBgmSlider = Slider (options, sound, "bgmVolume");
		sound.mEffectSlider = Slider (options, sound, "effectVolume");
		// The saved 0.3 and 0.4 are applied once the options object is enabled and one frame has
		// run.
		options.SetActive (true);
		Host.Step ();
		Assert.Equal (0.3f, AudioController.GetCategory ("Bgm").Volume);
		Assert.Equal (0.4f, AudioController.GetCategory ("Effect").Volume);
		// Moving a slider changes the category volume at once, but prefs change only on
		// saveVolumeData, which stores both sliders.
		sound.mBgmSlider.value = 0.6f;
		Assert.Equal (0.6f, AudioController.GetCategory ("Bgm").Volume);
		sound.saveVolumeData ();
		Assert.Equal (0.6f, Prefs.getPrefsFloat (Prefs.BGM_VOLUME_KEY));
		Assert.Equal (0.4f, Prefs.getPrefsFloat (Prefs.EFFECT_VOLUME_KEY));
	}
}
