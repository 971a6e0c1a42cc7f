/*
 * Tests start-up and scene navigation. StartGame runs the opening: it picks the language from the
 * system setting, starts a ticking server clock, pays running events, applies saved volumes and
 * sets up the ad library, ending on the logo scene. The other tests follow the logo timer, the
 * scene stack's push, pop and back handling, and which story days send a report to the offerwall.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void Start_picks_language_ticks_server_time_rewards_events_and_applies_volumes ()
	{
		Application.systemLanguage = SystemLanguage.Japanese;
		Prefs.setPrefsFloat (Prefs.BGM_VOLUME_KEY, 0.3f);
		Prefs.setPrefsFloat (Prefs.EFFECT_VOLUME_KEY, 0.4f);
		StartGame ();

		Assert.Equal ("JP", Localization.language);
		// The clock is parsed before and after two simulated seconds and must move by exactly that
		// amount.
		DateTime time = DateTime.Parse (Main.serverTime);
		Host.Run (2f);
		Assert.Equal (time.AddSeconds (2), DateTime.Parse (Main.serverTime));
		// Of the two running events only the one with reward index 1 pays.
		Assert.Equal (500, Prefs.getPrefsGold ());
		Assert.Equal (string.Format (Localization.Get ("text_89"), "Opening event", 500), Assert.Single (AndroidToast.messages));
		Assert.Equal (0.3f, AudioController.GetCategory ("Bgm").Volume);
		Assert.Equal (0.4f, AudioController.GetCategory ("Effect").Volume);
		Assert.Contains ("Init", BC21ADLib.calls);
		Assert.Equal ("scene_logo", Scene ());
		Assert.Empty (Host.exceptions);
	}

	[Fact]
	public void A_server_time_answer_with_an_error_code_is_kept_and_starts_no_clock ()
	{
		// With error code 20001 in the reply, the network keeps the code and message, serverTime
		// stays empty and no exception escapes.
		server.MsgCode = 20001;
		StartGame ();

		Assert.Equal (20001, WWWNetwork.Instance.MsgCode);
		Assert.Equal ("error", WWWNetwork.Instance.Msg);
		Assert.Equal (string.Empty, Main.serverTime);
		Assert.Empty (Host.exceptions);
	}

	[Fact]
	public void Logo_leads_to_the_intro_after_four_seconds ()
	{
		StartGame ();
		// At three seconds the logo still shows; at four the intro has replaced it and the logo
		// object is gone.
		Host.Run (3f);
		Assert.Equal ("scene_logo", Scene ());
		Host.Run (1f);
		Assert.Equal ("scene_intro", Scene ());
		Assert.Null (GameObject.Find ("scene_logo"));
	}

	[Fact]
	public void Logo_leads_to_the_permission_screen_without_permission ()
	{
		StartGame ();
		// Permission is withdrawn after start but before the four seconds end, so the logo goes to
		// the permission screen instead.
		BecomeAdPlugin.Instance.permissionGranted = false;
		Host.Run (4f);
		Assert.Equal ("scene_permission", Scene ());
	}

	[Fact]
	public void Navigation_pushes_pops_back_and_exits ()
	{
		Main main = StartGame ();
		Prefs.setPrefsBoolean (Prefs.TUTORIAL_HOME, true);
		Prefs.setPrefsInt (Prefs.PLAY_DAY, 1);
		GameObject logo = GameObject.Find ("scene_logo");
		// Go replaces the current scene: first the logo, then the first home, are destroyed.
		Go ("scene_home");
		Assert.True (logo == null);
		HomeScript first = home;
		Go ("scene_talk");
		Assert.True (first == null);

		Tap (talk.gameObject, "btn_back");
		Host.Run (1.1f);
		Assert.True (talk == null);
		Assert.Equal ("scene_home", Scene ());
		Assert.True (home.gameObject.activeSelf);

		// Popping by name returns to the logo and destroys the home scene above it.
		BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_POPFORNAME, "scene_logo");
		Host.Run (1.1f);
		Assert.True (home == null);
		Assert.Equal ("scene_logo", Scene ());

		// Back on the logo records ReqADEnd; OK in the quit popup calls gameEnd, which asks the
		// application to quit.
		Host.PressBack ();
		Assert.Contains ("ReqADEnd", BC21ADLib.calls);
		popup.OpenPopUP ("notice", "quit?", main.gameEnd, null, true);
		Ok ();
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void Story_report_is_sent_for_weeks_and_endings_only ()
	{
		Main main = StartGame ();
		// Day 7 is reported with 1 and day 28 with 4, day 8 sends nothing, and the ending on day
		// 36 sends the ending text with 2.
		main.checkEndStoryAdbrix (1, 7, false);
		main.checkEndStoryAdbrix (1, 8, false);
		main.checkEndStoryAdbrix (1, 28, false);
		main.checkEndStoryAdbrix (2, 36, true);

		Assert.Equal (new[] {
			"SendFirstTimeExperience:" + string.Format (Localization.Get ("text_93"), 1, 1),
			"SendFirstTimeExperience:" + string.Format (Localization.Get ("text_93"), 1, 4),
			"SendFirstTimeExperience:" + string.Format (Localization.Get ("text_92"), 2)
		}, BecomeOfferwallAds.Instance.calls);
	}
}
