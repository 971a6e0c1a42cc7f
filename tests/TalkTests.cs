/*
 * Tests the chat scene: bundle loading, timed lines, choices with charm points, the paid answer
 * hint and the day 24 gift photo. Time moves only through Host.Run, so the waits before taps
 * decide which bubbles and buttons exist. PlayToTheGift brings day 24 to the gift choice, Bubble
 * finds the newest bubble by name, and AnswerPopup fetches the hint shop popup.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TalkTests : GameTest
{
	// Day 24's talk, then its event talk up to the gift choice.
	void PlayToTheGift ()
	{
		// Two seconds for the day's lines, next for the event talk, then nine seconds for it to
		// reach the gift choice.
		Host.Run (2f);
		Tap (talk.gameObject, "next_talk");
		Host.Run (9f);
	}

	GameObject Bubble (string name)
	{
		// Last match, so a name shared by several bubbles gives the newest one.
		return talk.talkBase.GetComponentsInChildren<Transform> ().Last (t => t.name == name).gameObject;
	}

	[Fact]
	public void Loading_confirms_then_downloads_the_girls_bundle_and_opens_the_chat ()
	{
		// Scene flag 2 sends loading on to the chat.
		Load_Asset.sceneFlagNo = 2;
		Enter (1, "scene_load_asset");
		// A first load asks before downloading. After confirming, the title shows text_88 while
		// loading, and the chat opens 2.5 seconds in with the bundle cached at version 1.
		Assert.Equal (Localization.Get ("text_84"), Notice ());
		Ok ();
		Host.Run (1f);
		Assert.Equal (Localization.Get ("text_88"), Text (GameObject.Find ("scene_load_asset"), "title"));
		Assert.Contains ("assets/sound/bgm_kakao.mp3", Main.Instance.mBundleNames);
		Host.Run (1.5f);
		Assert.Equal ("scene_talk", Scene ());
		Assert.True (Caching.IsVersionCached ("http://game.example/asset/girl_1.unity3d", 1));
	}

	[Fact]
	public void A_cached_bundle_loads_without_asking ()
	{
		Load (1);
		// Downloads are counted after day 1 has loaded, so a second load that adds none shows the
		// cache was used; no notice appears and the black background shows.
		int downloads = server.Requests.Count (r => r.EndsWith ("girl_1.unity3d"));
		Load_Asset.sceneFlagNo = 2;
		Go ("scene_load_asset");
		Assert.False (Popped ("notice").activeSelf);
		Assert.True (GameObject.Find ("black_bg").activeSelf);
		Host.Run (2.5f);
		Assert.Equal ("scene_talk", Scene ());
		Assert.Equal (downloads, server.Requests.Count (r => r.EndsWith ("girl_1.unity3d")));
	}

	[Fact]
	public void Talk_plays_lines_takes_a_choice_with_points_and_ends_the_day ()
	{
		Enter (1);
		// After 3.2 seconds two bubbles are on screen, and next opens the choices.
		Host.Run (3.2f);
		Assert.Equal (2, talk.talkBase.transform.childCount);
		Tap (talk.gameObject, "next_talk");
		Assert.True (talk.choiceGroup.activeSelf);
		Assert.Equal ("I was waiting for your message!", Text (talk.choiceGroup, "btn3/txt"));
		// The third choice shows the heart with its point sprite and saves the choice string under
		// the first choice key before the reply plays.
		Tap (talk.choiceGroup, "btn3");
		Assert.True (talk.heart.activeSelf);
		Assert.Equal ("bg_p4_2_2_4", Find (talk.heart, "point").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("9_3_4", Prefs.getPrefsString (Prefs.TALK_CHOICE_1_KEY));
		Host.Run (7f);
		Assert.Equal ("Really? That makes me happy!", Text (talk.talkBase.transform.GetChild (4).gameObject, "txt_bg/txt"));
		// The reply is the fifth bubble. The day-end notice follows, and confirming it adds 4
		// charm, moves to day 2 and clears the saved choice.
		Assert.Equal (Localization.Get ("text_145"), Notice ());
		Ok ();
		Assert.Equal (4, Prefs.getPrefsInt (Prefs.CHARM_SCORE));
		Assert.Equal (2, Prefs.getPrefsInt (Prefs.PLAY_DAY));
		Assert.Equal (string.Empty, Prefs.getPrefsString (Prefs.TALK_CHOICE_1_KEY));
		Host.Run (1.1f);
		Assert.True (home.gameObject.activeSelf);
		Assert.Equal ("Day 2(Tue)", home.titleView.titleTxt.text);
		Assert.Empty (Host.exceptions);
	}

	[Fact]
	public void Talk_resumes_from_both_saved_choices_with_their_points ()
	{
		// With both choices saved, the chat is rebuilt at once to six bubbles, the last being the
		// saved answer, and the day end gives 6 charm rather than one choice's 4.
		Prefs.setPrefsString (Prefs.TALK_CHOICE_1_KEY, "4_2_2");
		Prefs.setPrefsString (Prefs.TALK_CHOICE_2_KEY, "9_3_4");
		Enter (1);
		Assert.Equal (6, talk.talkBase.transform.childCount);
		Assert.Equal ("I was waiting for your message!", Text (talk.talkBase.transform.GetChild (5).gameObject, "txt_bg/txt"));
		Host.Run (7f);
		Ok ();
		Assert.Equal (6, Prefs.getPrefsInt (Prefs.CHARM_SCORE));
	}

	Popup_Shop_Answer AnswerPopup ()
	{
		return Popped ("answer").GetComponent<Popup_Shop_Answer> ();
	}

	[Fact]
	public void Answer_hint_is_bought_in_its_popup_and_shows_the_best_choice ()
	{
		Load (1);
		Popup_Shop_Answer shop = AnswerPopup ();
		Host.Run (3.2f);
		Tap (talk.gameObject, "next_talk");
		Tap (talk.gameObject, "answer");
		// Slot 0 costs 200 of the 500. Buying it updates the chat's gold label, plays the buy
		// sound, locks the slot and hides its price button.
		Tap (shop.gameObject, "slot0/price_btn_0");
		Assert.Equal (300, Prefs.getPrefsGold ());
		Assert.Equal ("300", talk.goldTxt.text);
		Assert.Contains ("e_buy_answer", AudioController.playing);
		Assert.True (shop.lockObject [0].activeSelf);
		Assert.False (Find (shop.gameObject, "slot0/price_btn_0").activeSelf);
		Ok ("answer");
		// Opening the hint again after buying marks the best choice: btn3 gets a different sprite
		// from btn1.
		Tap (talk.gameObject, "answer");
		Assert.Equal ("btn_p7_4", Find (talk.choiceGroup, "btn3").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("btn_p7_2", Find (talk.choiceGroup, "btn1").GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void Short_of_gold_the_answer_hint_and_the_gift_charge_nothing ()
	{
		Enter (24);
		// Gold is forced to 100 directly in PlayerPrefs.
		PlayerPrefs.SetInt (Prefs.PREFS_GOLD, 100);
		Popup_Shop_Answer shop = AnswerPopup ();
		Tap (talk.gameObject, "answer");
		Tap (shop.gameObject, "slot0/price_btn_0");
		Assert.Equal (Localization.Get ("text_78"), Notice ());
		// Two closes: the shortage notice, then the answer popup.
		popup.ClosPopUP (false);
		popup.ClosPopUP (false);
		PlayToTheGift ();
		// The gift is confirmed but not paid for: the shortage notice shows again, gold stays 100,
		// item _2_0 is not owned and the daily gift key stays unset.
		Tap (talk.talkEventChoiceGroup, "event_btn2");
		Ok ();
		Assert.Equal (Localization.Get ("text_78"), Notice ());
		Assert.Equal (100, Prefs.getPrefsGold ());
		Assert.False (Prefs.getPrefsBoolean (Prefs.MEN_ITEM + "_2_0"));
		Assert.False (Prefs.getPrefsBoolean (Prefs.TALK_GIFT_KEY));
	}

	[Fact]
	public void Gift_is_charged_once_a_day_and_the_talk_goes_on ()
	{
		Enter (24);
		// With the gift already bought today, gold stays 500 and the photo bubble still arrives.
		Prefs.setPrefsBoolean (Prefs.TALK_GIFT_KEY, true);
		PlayToTheGift ();
		Tap (talk.talkEventChoiceGroup, "event_btn2");
		Ok ();
		Host.Run (2f);
		Assert.Equal (500, Prefs.getPrefsGold ());
		Assert.Equal ("bg_p16_4_self_1", Find (Bubble ("talk_girl_photo(Clone)"), "photo").GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void Gift_on_day_24_sends_a_photo_to_view_and_save ()
	{
		Load (24);
		PlayToTheGift ();
		Assert.Equal ("I have a gift for you!", Text (talk.talkEventChoiceGroup, "event_btn2/txt"));
		// The gift asks first; confirming charges 300, stores PHOTO_1_1 and sends a retention
		// event.
		Tap (talk.talkEventChoiceGroup, "event_btn2");
		Assert.Equal (Localization.Get ("text_137"), Notice ());
		Ok ();
		Assert.Equal (200, Prefs.getPrefsGold ());
		Assert.Equal (1, PlayerPrefs.GetInt ("PHOTO_1_1"));
		Assert.Contains ("SendRetention:" + Localization.Get ("text_140"), BecomeOfferwallAds.Instance.calls);
		Host.Run (2f);

		// Tapping the photo shows the illustration and hides the chat.
		Tap (Bubble ("talk_girl_photo(Clone)"), "photo");
		Host.Run (2f);
		Assert.Equal ("illust_self_1", talk.selfIllust.GetComponent<UI2DSprite> ().sprite2D.name);
		Assert.False (talk.talkBase.activeSelf);
		string file = Path.Combine (Application.persistentDataPath, "illust_self_1.png");
		// The file is deleted first, so the save button has to write it again.
		File.Delete (file);
		Tap (talk.illustBtn, "illust_save");
		Assert.True (File.Exists (file));
		Assert.Equal (Localization.Get ("text_113"), AndroidToast.messages.Last ());
		// Closing the illustration brings the chat back, and four more seconds reach the day-end
		// notice.
		Tap (talk.illustBtn, "illust_end");
		Host.Run (2f);
		Assert.True (talk.talkBase.activeSelf);
		Host.Run (4f);
		Assert.Equal (Localization.Get ("text_145"), Notice ());
		Assert.Empty (Host.exceptions);
	}
}
