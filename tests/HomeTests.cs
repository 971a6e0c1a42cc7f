/*
 * Checks what the home scene shows and where each button leads, day by day. Each test enters home
 * through GoHome for a chosen day, moves simulated time with Host.Run so that delayed steps
 * finish, and then reads labels, prefs, static story flags and the call lists kept by the ad and
 * offerwall classes. Home shows 500 gold on day 2, and the buying tests rely on that amount.
 * OfferTheTrip sets up day 22 for both trip tests. BackFromTheStory walks through loading and the
 * story and back home, so the effects of returning can be checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
	/// <summary>
	/// The order matters: the expected true/false arrays are compared with these names position by
	/// position, so the third entry, the transfer button, is the hidden one.
	/// </summary>
	string[] buttons = { "btn_katalk", "btn_play", "btn_transfer", "btn_shop", "btn_bikini" };

	/// <summary>
	/// Finds a button by name under the home object's right button grid; every button check goes
	/// through this path.
	/// </summary>
	GameObject Button (string name)
	{
		return Find (home.gameObject, "right_btn/Grid_right_btn/" + name);
	}

	[Fact]
	public void Home_shows_the_day_gold_and_the_days_buttons ()
	{
		GoHome (2, 1);
		Assert.Equal ("Day 2(Tue)", Text (home.gameObject, "title/day"));
		Assert.Equal ("500", Text (home.gameObject, "title/gold"));
		Assert.Equal ("bg_image1_2", home.object_background.sprite2D.name);
		// Entering home on day 2 requests the mid ad; the day 11 test checks that it is not
		// requested there.
		Assert.Contains ("ReqADMid", BC21ADLib.calls);
		// Event 1 on step 1 locks the talk button.
		Assert.True (Find (Button ("btn_katalk"), "btn_katalk_lock").activeSelf);
		Assert.False (Find (Button ("btn_play"), "btn_play_lock").activeSelf);
		// The buttons are checked only after 1.5 simulated seconds; by then only the transfer
		// button is hidden.
		Host.Run (1.5f);
		Assert.Equal (new[] { true, true, false, true, true }, buttons.Select (b => Button (b).activeSelf));
		Assert.Equal (ClassSingleton<StringDatas>.Instance.TIP_MESSAGE [0], Text (home.gameObject, "tip_box/tip"));
		Assert.Empty (Host.exceptions);
	}

	[Fact]
	public void Day_11_asks_for_a_review_and_keeps_it_after_the_player_comes_back ()
	{
		GoHome (11);
		// Day 11 opens with the review notice in place of the mid ad request.
		Assert.Equal (Localization.Get ("text_150"), Notice ());
		Assert.DoesNotContain ("ReqADMid", BC21ADLib.calls);
		Ok ();
		Assert.Equal ("market://details?id=com.example.changeschool", Assert.Single (Application.openedURLs));
		// Pausing and resuming stand for the player coming back from the store page. The review
		// flag is not written on resume; it is written only once 1.1 more seconds have run.
		Host.Pause (true);
		Host.Pause (false);
		Assert.False (Prefs.getPrefsBoolean (Prefs.REVIEW_KEY));
		Host.Run (1.1f);
		Assert.True (Prefs.getPrefsBoolean (Prefs.REVIEW_KEY));
	}

	[Fact]
	public void Story_flags_are_told_once_on_the_way_home ()
	{
		// goodBeyFlag is static, so it is set before entering home. Arriving shows the goodbye
		// notice and clears the flag, so the notice is shown only once.
		Story_Date_Manager.goodBeyFlag = true;
		GoHome (3);
		Assert.Equal (Localization.Get ("text_148"), Notice ());
		Assert.False (Story_Date_Manager.goodBeyFlag);
	}

	[Fact]
	public void Friday_checks_the_mans_items ()
	{
		// Day 2 is Tuesday, so day 5 is Friday, and arriving on it pops the interim check.
		GoHome (5, 1);
		Assert.True (Popped ("interimCheck").activeSelf);
	}

	[Fact]
	public void Day_36_goes_to_the_happy_ending_when_both_charm_scores_reach_the_girls_mark ()
	{
		// With charm 100 and look 30, day 36 takes the happy ending: endingFlag is set and flag
		// becomes 2.
		Prefs.setPrefsInt (Prefs.CHARM_SCORE, 100);
		Prefs.setPrefsInt (Prefs.LOOK_CHARM_SCORE, 30);
		GoHome (36, 1);
		Assert.True (Story_Date_Manager.endingFlag);
		Assert.Equal (2, Story_Date_Manager.flag);
		// Two seconds later the scene moves to loading with scene flag 1.
		Host.Run (2f);
		Assert.Equal ("scene_load_asset", Scene ());
		Assert.Equal (1, Load_Asset.sceneFlagNo);
	}

	[Fact]
	public void Talk_button_leads_through_its_popup_into_the_chat_loading ()
	{
		GoHome (2);
		Host.Run (1.5f);
		// The talk button only opens a popup; confirming it leads, 1.1 seconds later, to loading
		// with scene flag 2.
		Host.Tap (Button ("btn_katalk"));
		Assert.True (Popped ("talk").activeSelf);
		Ok ("talk");
		Host.Run (1.1f);
		Assert.Equal ("scene_load_asset", Scene ());
		Assert.Equal (2, Load_Asset.sceneFlagNo);
		// Compared with == null because a destroyed Unity object compares equal to null while the
		// reference is still held.
		Assert.True (home == null);
	}

	[Fact]
	public void Event_days_restyle_the_play_button_which_leads_to_the_story ()
	{
		// Day 3 restyles the play button and keeps talk locked.
		GoHome (3);
		Assert.Equal ("btn_b0_5", Button ("btn_play").GetComponent<UIButton> ().normalSprite);
		Assert.True (Find (Button ("btn_katalk"), "btn_katalk_lock").activeSelf);
		Host.Run (1.5f);
		Host.Tap (Button ("btn_bikini"));
		Assert.True (Popped ("bikini").activeSelf);
		// Play is tapped while the bikini popup is still showing, and it still sets the story flag
		// to 0 and starts loading.
		Host.Tap (Button ("btn_play"));
		Assert.Equal (0, Story_Date_Manager.flag);
		Host.Run (1.1f);
		Assert.Equal ("scene_load_asset", Scene ());
	}

	[Fact]
	public void Shop_button_opens_the_look_change ()
	{
		GoHome (2);
		Host.Run (1.5f);
		Host.Tap (Button ("btn_shop"));
		Host.Run (1.1f);
		Assert.Equal ("scene_look_change", Scene ());
	}

	[Fact]
	public void Day_15_transfer_leads_to_the_goodbye_story ()
	{
		GoHome (15);
		// Day 15 opens with its own notice, which is confirmed before the buttons are used.
		Assert.Equal (Localization.Get ("text_151"), Notice ());
		Ok ();
		Host.Run (1.5f);
		Host.Tap (Button ("btn_transfer"));
		// Confirming the transfer popup brings a second notice 0.6 seconds later; confirming that
		// one stores PLAY_TRANSFER and sets the goodbye flag.
		Ok ("transfer");
		Host.Run (0.6f);
		Assert.Equal (Localization.Get ("text_147"), Notice ());
		Ok ();
		Assert.True (Prefs.getPrefsBoolean (Prefs.PLAY_TRANSFER));
		Assert.True (Story_Date_Manager.goodBeyFlag);
		// Back home, the goodbye flag set above is told with its notice, and the buttons are the
		// same set as on day 2.
		BackFromTheStory ();
		Assert.Equal (Localization.Get ("text_148"), Notice ());
		Assert.Equal (new[] { true, true, false, true, true }, buttons.Select (b => Button (b).activeSelf));
	}

	// Through the loading screen into the story, then the back key home.
	void BackFromTheStory ()
	{
		Host.Run (1.1f);
		Assert.Equal ("scene_load_asset", Scene ());
		// Confirms the notice shown on the loading scene before waiting for the story.
		Ok ();
		Host.Run (2.5f);
		Assert.Equal ("scene_story", Scene ());
		Host.PressBack ();
		Host.Run (2.5f);
		Assert.Equal ("scene_home", Scene ());
	}

	[Fact]
	public void Tutorial_plays_its_lines_goes_on_by_wearing_an_item_and_ends ()
	{
		// Day 1 with the tutorial not done: the message box starts on the welcome line.
		GoHome (1, 0, false);
		GameObject ment = home.object_ment_box;
		Assert.Equal ("Welcome home! This is your room.", Text (ment, "Label_ment"));
		// Three taps on next reach the point where next hides and the arrow toward the item list
		// appears.
		for (int i = 0; i < 3; i++)
		{
			Tap (ment, "btn_tutorial_next");
		}
		Assert.False (Find (ment, "btn_tutorial_next").activeSelf);
		Assert.True (home.object_arrow.activeSelf);

		// Wearing the clothes moves the tutorial on: the arrow goes at once, and the praise line
		// follows after three seconds.
		Tap (home.sp_bottom_item_list, "item_clothes");
		Assert.False (home.object_arrow.activeSelf);
		Host.Run (3f);
		Assert.Equal ("Well done! Your charm went up.", Text (ment, "Label_ment"));
		Tap (ment, "btn_tutorial_next");
		// TUTORIAL_HOME is written one second after the last tap, so it is still false here; the
		// worn clothes stay owned as item _0_0.
		Assert.False (Prefs.getPrefsBoolean (Prefs.TUTORIAL_HOME));
		Host.Run (1f);
		Assert.True (Prefs.getPrefsBoolean (Prefs.TUTORIAL_HOME));
		Assert.True (Prefs.getPrefsBoolean (Prefs.MEN_ITEM + "_0_0"));
		Assert.True (home.object_tip_box.activeSelf);
		Assert.Empty (Host.exceptions);
	}

	[Fact]
	public void Items_are_bought_once_worn_and_raise_the_look_while_charm_fills_the_bar ()
	{
		// Charm 100 and look 50 give a 75 percent label and a 0.75 slider once 2.5 seconds have
		// run.
		Prefs.setPrefsInt (Prefs.CHARM_SCORE, 100);
		Prefs.setPrefsInt (Prefs.LOOK_CHARM_SCORE, 50);
		GoHome (2, 1);
		Host.Run (2.5f);
		Assert.Equal ("75", home.label_charm_persent.text);
		Assert.Equal (0.75f, home.object_prograssBar.GetComponent<UISlider> ().value, 3);

		GameObject clothes = Find (home.sp_bottom_item_list, "item_clothes");
		Assert.Equal ("500", Text (clothes, "price"));
		// Buying costs the full 500, leaving 0 in both prefs and the title label. It also records
		// item _0_1 as owned, marks it bought, plays both particles and dresses the man in the new
		// sprite.
		Host.Tap (clothes);
		Assert.Equal (0, Prefs.getPrefsGold ());
		Assert.Equal ("0", home.titleView.goldTxt.text);
		Assert.True (Prefs.getPrefsBoolean (Prefs.MEN_ITEM + "_0_1"));
		Assert.True (Find (clothes, "bought").activeSelf);
		Assert.True (home.mParticle_clothes_puchase.isPlaying);
		Assert.True (home.mParticle_clothes_change.isPlaying);
		Assert.Equal ("men_clothes_2", home.character_men.GetComponent<characterMenScript> ().itemSprites [0].spriteName);
		Assert.False (PlayerPrefs.HasKey (Prefs.CHANGE_CLICK_OFF));

		// Worn again, it is not charged twice.
		Host.Tap (clothes);
		Assert.Equal (0, Prefs.getPrefsGold ());
	}

	[Fact]
	public void Short_of_gold_an_item_charges_nothing_and_offers_the_offerwall ()
	{
		// The tap is refused with the shortage notice, and a second notice leads to offerwall 4.
		// Gold stays 500 and item _0_4 is not owned.
		GoHome (2, 4);
		Tap (home.sp_bottom_item_list, "item_clothes");
		Assert.Equal (Localization.Get ("text_78"), Notice ());
		Ok ();
		Assert.Equal (Localization.Get ("text_201"), Notice ());
		Ok ();
		Assert.Equal (500, Prefs.getPrefsGold ());
		Assert.False (Prefs.getPrefsBoolean (Prefs.MEN_ITEM + "_0_4"));
		Assert.Equal (new[] { "ShowOfferwall4" }, BecomeOfferwallAds.Instance.calls);
	}

	/// <summary>
	/// Day 22 shows the trip box in place of the item list; tapping go brings the list back, and
	/// then one second runs.
	/// </summary>
	void OfferTheTrip ()
	{
		GoHome (22);
		Assert.True (home.sp_bottom_tirp_box.activeSelf);
		Assert.False (home.sp_bottom_item_list.activeSelf);
		Tap (home.sp_bottom_tirp_box, "btn_trip_go");
		Assert.True (home.sp_bottom_item_list.activeSelf);
		Host.Run (1f);
	}

	[Fact]
	public void Day_22_trip_skipped_is_not_offered_again ()
	{
		OfferTheTrip ();
		// Going home skips the trip: the trip button hides, and TRIP_EVENT 0 is stored so the
		// offer is not made again.
		Tap (home.object_trip_btn, "btn_home");
		Assert.Equal (Localization.Get ("text_152"), Notice ());
		Ok ();
		Assert.False (home.object_trip_btn.activeSelf);
		Assert.True (Prefs.getPrefsBoolean (Prefs.TRIP_EVENT + 0));
	}

	[Fact]
	public void Day_22_trip_goes_only_with_the_clothes_and_is_not_offered_on_return ()
	{
		OfferTheTrip ();
		// Without item _0_0 the trip is refused with text_154. Granting the item directly in prefs
		// makes the next tap accept with text_153 and set eventFlag.
		Tap (home.object_trip_btn, "btn_trip");
		Assert.Equal (Localization.Get ("text_154"), Notice ());
		Ok ();

		Prefs.setPrefsBoolean (Prefs.MEN_ITEM + "_0_0", true);
		Tap (home.object_trip_btn, "btn_trip");
		Assert.Equal (Localization.Get ("text_153"), Notice ());
		Ok ();
		Assert.True (Story_Date_Manager.eventFlag);
		BackFromTheStory ();
		// Returning from the trip story shows text_149, and the trip box stays closed with the
		// item list shown.
		Assert.Equal (Localization.Get ("text_149"), Notice ());
		Assert.False (home.sp_bottom_tirp_box.activeSelf);
		Assert.True (home.sp_bottom_item_list.activeSelf);
	}
}
