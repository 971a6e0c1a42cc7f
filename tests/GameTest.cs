// Each test starts the player afresh, with the server stand-in behind the http_proxy setting, and
// builds each scene's objects when the scene manager loads it, as the scenes hold them.
using System;
using System.Linq;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static FirstScene;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Base for the game's tests: each test gets a fresh instance, so the constructor puts static game
/// state and the shared server back before every test. The helpers below drive the game through
/// scene pushes, taps and host runs.
/// </summary>
public abstract class GameTest
{
	/// <summary>
	/// The static initializer starts the server once for all tests and sets http_proxy before any
	/// WWW exists. WWW builds its HttpClient on first use and reads http_proxy only then, so
	/// setting the variable later would have no effect.
	/// </summary>
	protected static readonly StubServer server = StartServer ();
	protected HomeScript home;
	protected Talk_Event talk;
	protected Popup popup;

	static StubServer StartServer ()
	{
		StubServer s = StubServer.Start ();
		Environment.SetEnvironmentVariable ("http_proxy", s.ProxyUrl);
		return s;
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one. It also attaches a
	/// handler that builds the object tree of scene_home, scene_talk or scene_load_asset when that
	/// scene loads; any other scene name gets no objects.
	/// </summary>
	protected GameTest ()
	{
		Host.Reset ();
		AudioController.Reset ();
		AndroidToast.Reset ();
		BC21ADLib.Reset ();
		BecomeOfferwallAds.Reset ();
		BecomeInappManager.Reset ();
		Application.systemLanguage = SystemLanguage.English;
		Main.serverTimeFlag = false;
		Main.serverTime = string.Empty;
		Story_Date_Manager.endingFlag = Story_Date_Manager.goodBeyFlag = Story_Date_Manager.eventFlag = false;
		HomeScript.tutorialFlag = HomeScript.tutorialLockFlag = false;
		Talk_Event.illust_ani = true;
		GoldEvent_Event.twitterShareFlag = false;
		// The server's state is changed only while holding its Sync lock. Coupons stay in the
		// table but are marked unused again.
		lock (server.Sync)
		{
			server.MsgCode = 10000;
			server.ConfirmedEvents.Clear ();
			server.Likes.Clear ();
			foreach (StubServer.Coupon coupon in server.Coupons.Values)
			{
				coupon.used = false;
			}
		}
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "scene_home")
			{
				BuildHome ();
			}
			else if (scene.name == "scene_talk")
			{
				BuildTalk ();
			}
			else if (scene.name == "scene_load_asset")
			{
				BuildLoadAsset ();
			}
		};
	}

	// The first scene, run until the logo scene is up.
	protected Main StartGame ()
	{
		Main main = Build ();
		popup = main.popup;
		Host.Run (1.5f);
		return main;
	}

	/// <summary>
	/// The game is started only when this test has not yet done so, which shows as popup still
	/// being null. Day, step 1, girl and tutorial state are written to the preferences before
	/// scene_home is pushed, so the home scene built on load reads them.
	/// </summary>
	protected void GoHome (int day, int girl = 0, bool tutorialDone = true)
	{
		if (popup == null)
		{
			StartGame ();
		}
		Prefs.setPrefsBoolean (Prefs.TUTORIAL_HOME, tutorialDone);
		Prefs.setPrefsInt (Prefs.PLAY_DAY, day);
		Prefs.setPrefsInt (Prefs.PLAY_STEP, 1);
		Prefs.setPrefsInt (Prefs.PLAY_CHARACTER_NUMBER, girl);
		Go ("scene_home");
	}

	/// <summary>
	/// This always passes through home first, so GoHome's preferences are set, and then pushes the
	/// given scene on top.
	/// </summary>
	protected void Enter (int day, string scene = "scene_talk")
	{
		GoHome (day);
		Go (scene);
	}

	/// <summary>
	/// The test fails unless the notice popup is active; only then is its label text returned.
	/// </summary>
	protected string Notice ()
	{
		Assert.True (Popped ("notice").activeSelf);
		return Text (popup.gameObject, "notice/text");
	}

	// The way a player enters the chat: through the loading screen, which brings the girl's bundle.
	protected void Load (int day)
	{
		Load_Asset.sceneFlagNo = 2;
		Enter (day, "scene_load_asset");
		Ok ();
		Host.Run (2.5f);
	}

	/// <summary>
	/// The scene is pushed through the game's own scene manager rather than SceneManager directly,
	/// then the host runs for 1.1 seconds before returning.
	/// </summary>
	protected void Go (string scene)
	{
		BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_PUSH, scene);
		Host.Run (1.1f);
	}

	protected static string Scene ()
	{
		return SceneManager.GetActiveScene ().name;
	}

	/// <summary>
	/// The path is walked one name at a time through direct children: "notice/text" finds notice
	/// under root and then text under notice. A missing name leaves t null, and the next step
	/// throws a NullReferenceException.
	/// </summary>
	protected static GameObject Find (GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string name in path.Split ('/'))
		{
			t = t.Find (name);
		}
		return t.gameObject;
	}

	/// <summary>
	/// This throws if the object has no UILabel, since GetComponent then gives null.
	/// </summary>
	protected static string Text (GameObject root, string path)
	{
		return Find (root, path).GetComponent<UILabel> ().text;
	}

	protected static void Tap (GameObject root, string path)
	{
		Host.Tap (Find (root, path));
	}

	protected GameObject Popped (string name)
	{
		return Find (popup.gameObject, name);
	}

	/// <summary>
	/// Taps the btn_ok child of the named popup, which is the notice by default.
	/// </summary>
	protected void Ok (string name = "notice")
	{
		Tap (popup.gameObject, name + "/btn_ok");
	}

	/// <summary>
	/// A click on the new button is wired to call method on target, with the button's own
	/// GameObject as the call's first parameter.
	/// </summary>
	static UIButton Button (GameObject parent, string name, MonoBehaviour target, string method)
	{
		UIButton button = Child<UIButton> (parent, name);
		button.gameObject.AddComponent<UISprite> ();
		EventDelegate call = new EventDelegate (target, method);
		call.parameters [0].obj = button.gameObject;
		button.onClick.Add (call);
		return button;
	}

	/// <summary>
	/// Each path is built as needed: a segment reuses an existing child of that name or makes a new
	/// one, and only the last object gets a UILabel. For "txt_bg/txt" that is txt under txt_bg.
	/// Labels come back in the order of the paths.
	/// </summary>
	static UILabel[] Labels (GameObject parent, params string[] paths)
	{
		return paths.Select (path => {
			GameObject obj = parent;
			foreach (string name in path.Split ('/'))
			{
				obj = obj.transform.Find (name) != null ? obj.transform.Find (name).gameObject : Child (obj, name);
			}
			return obj.AddComponent<UILabel> ();
		}).ToArray ();
	}

	/// <summary>
	/// The root is made not yet active and switched on only at the end. That way HomeScript and the
	/// other behaviours get Awake and OnEnable after every field below has been set.
	/// </summary>
	void BuildHome ()
	{
		GameObject root = Child (null, "scene_home", false);
		home = root.AddComponent<HomeScript> ();
		home.object_background = root.AddComponent<UI2DSprite> ();
		// Range(2, 4) yields 2, 3, 4 and 5, so the sprites are named bg_image1_2 through
		// bg_image1_5.
		home.bgSprites = Enumerable.Range (2, 4).Select (n => new Sprite { name = "bg_image1_" + n }).ToArray ();
		home.object_ment_box = Child (root, "sp_ment_box", false);
		home.object_ment_box.AddComponent<TweenScale> ();
		Button (home.object_ment_box, "btn_tutorial_next", home, "clickedButton_Right").gameObject.AddComponent<TweenAlpha> ();
		Labels (home.object_ment_box, "Label_ment");
		home.object_right_btn = Child (root, "right_btn", false);
		GameObject grid = Child<UIGrid> (home.object_right_btn, "Grid_right_btn").gameObject;
		// Each right-hand button starts inactive, with a lock sprite, a title sprite and an icon
		// under it.
		foreach (string name in new[] { "btn_katalk", "btn_play", "btn_transfer", "btn_shop", "btn_bikini" })
		{
			GameObject button = Button (grid, name, home, "clickedButton_Right").gameObject;
			button.SetActive (false);
			Child<UISprite> (button, name + "_lock", false);
			Child<UISprite> (button, "sp_title");
			Child<UISprite> (button, "sp_icon");
		}
		home.object_arrow = Child (root, "arrow", false);
		home.object_charm_box = Child (root, "sp_charm_box", false);
		home.object_prograssBar = Child<UISlider> (home.object_charm_box, "bar").gameObject;
		home.label_charm_persent = Labels (home.object_charm_box, "persent") [0];
		home.sp_bottom_item_list = Child (root, "item_list");
		home.item_event = home.sp_bottom_item_list.AddComponent<Item_Event> ();
		// There are two item buttons, each with a price label and a bought marker. They are listed
		// clothes then hair, the same order as the sprites given to characterMenScript below.
		home.item_event.itemBtns = new[] { "item_clothes", "item_hair" }.Select (name => {
			GameObject button = Receiver (home.sp_bottom_item_list, name, home.sp_bottom_item_list);
			Labels (button, "price");
			Child (button, "bought", false);
			return button;
		}).ToArray ();
		home.sp_bottom_tirp_box = Child (root, "trip_box", false);
		Button (home.sp_bottom_tirp_box, "btn_trip_go", home, "clicked_button_trip");
		home.object_tip_box = Child (root, "tip_box", false);
		home.object_tip_txt = Labels (home.object_tip_box, "tip") [0];
		home.character_men = Child (root, "character_men");
		home.character_men.AddComponent<characterMenScript> ().itemSprites = new[] { Child<UISprite> (home.character_men, "clothes"), Child<UISprite> (home.character_men, "hair") };
		home.object_trip_btn = Child<UIGrid> (root, "trip_btn", false).gameObject;
		Button (home.object_trip_btn, "btn_home", home, "clicked_button_trip").gameObject.SetActive (false);
		Button (home.object_trip_btn, "btn_trip", home, "clicked_button_trip").gameObject.SetActive (false);
		home.black_shodow = Child<UISprite> (root, "black_shdow", false).gameObject;
		home.mParticle_clothes_puchase = Child<ParticleSystem> (root, "clothes_puchase");
		home.mParticle_clothes_change = Child<ParticleSystem> (root, "clothes_change");
		home.mParticle_hair_puchase = Child<ParticleSystem> (root, "hair_puchase");
		home.mParticle_hair_change = Child<ParticleSystem> (root, "hair_change");
		home.titleView = TitleView (root);
		root.SetActive (true);
	}

	static TitleView TitleView (GameObject parent)
	{
		TitleView view = Child<TitleView> (parent, "title");
		UILabel[] labels = Labels (view.gameObject, "day", "gold");
		view.titleTxt = labels [0];
		view.goldTxt = labels [1];
		return view;
	}

	/// <summary>
	/// Talk_Event and Talk_Heart sit on the same root and are linked to each other below. They
	/// share the heart object, the talk base, the choice group and the illustration button.
	/// </summary>
	void BuildTalk ()
	{
		GameObject root = Child (null, "scene_talk", false);
		talk = root.AddComponent<Talk_Event> ();
		Talk_Heart heart = root.AddComponent<Talk_Heart> ();
		foreach (string name in new[] { "btn_back", "btn_gold", "answer" })
		{
			Receiver (root, name, root);
		}
		talk.nextTalkBtn = Receiver (root, "next_talk", root);
		talk.talkBase = Child (root, "talk_base");
		talk.talkBase.AddComponent<UIPanel> ();
		talk.talkBase.AddComponent<UIGrid> ();
		GameObject templates = Child (root, "templates");
		talk.myTalk = Child (templates, "talk_my");
		talk.gifticonTalk = Child (templates, "talk_gifticon");
		talk.girlTalk = Child (templates, "talk_girl");
		talk.girlTalkPhoto = Child (templates, "talk_girl_photo");
		// The four bubble templates get the same layout: a txt label under txt_bg, a name label
		// and a profile sprite. Only the photo template also gets photo and save_btn.
		foreach (GameObject bubble in new[] { talk.myTalk, talk.gifticonTalk, talk.girlTalk, talk.girlTalkPhoto })
		{
			Labels (bubble, "txt_bg/txt", "name");
			Child<UISprite> (bubble, "profile");
		}
		Receiver (talk.girlTalkPhoto, "photo", root).AddComponent<UISprite> ();
		Receiver (talk.girlTalkPhoto, "save_btn", root);
		talk.choiceGroup = Child (root, "choice", false);
		talk.talkBtn = new[] { "btn1", "btn2", "btn3" }.Select (name => Receiver (talk.choiceGroup, name, root)).ToArray ();
		talk.talkEventChoiceGroup = Child (root, "event_choice", false);
		talk.talkEventBtn = new[] { "event_btn1", "event_btn2" }.Select (name => Receiver (talk.talkEventChoiceGroup, name, root)).ToArray ();
		// Choice buttons and event-choice buttons get the same txt, point and tag labels, plus a
		// UISprite and a UIButton.
		foreach (GameObject button in talk.talkBtn.Concat (talk.talkEventBtn))
		{
			Labels (button, "txt", "point", "tag");
			button.AddComponent<UISprite> ();
			button.AddComponent<UIButton> ();
		}
		talk.heart = heart.heart = Child (root, "heart", false);
		Child<UISprite> (talk.heart, "point");
		talk.talkHeart = heart;
		heart.talkEvent = talk;
		heart.talkBase = talk.talkBase;
		heart.talkBtnGroup = talk.choiceGroup;
		talk.goldTxt = Labels (root, "gold") [0];
		talk.selfIllust = Child<UI2DSprite> (root, "self_illust", false).gameObject;
		talk.illustBtn = heart.illustTitleBtn = Child (root, "illust_btn", false);
		Receiver (talk.illustBtn, "illust_end", root);
		Receiver (talk.illustBtn, "illust_save", root);
		root.SetActive (true);
	}

	void BuildLoadAsset ()
	{
		GameObject root = Child (null, "scene_load_asset", false);
		Load_Asset load = root.AddComponent<Load_Asset> ();
		// All three sprite fields point to one and the same empty array.
		load.bagkgrounds = load.mObj1Img = load.mObj2Img = new Sprite[0];
		load.progressBarObj = Child<UISlider> (root, "bar").gameObject;
		load.title = Labels (root, "title") [0];
		load.imgBg = Child<UI2DSprite> (root, "img_bg").gameObject;
		load.blackBg = Child (root, "black_bg", false);
		load.blackBgObj = new[] { Child<UI2DSprite> (root, "obj1", false).gameObject, Child<UI2DSprite> (root, "obj2", false).gameObject, Child (root, "obj3", false) };
		Child (load.blackBgObj [2], "TW", false);
		Child (load.blackBgObj [2], "JP", false);
		root.SetActive (true);
	}
}
