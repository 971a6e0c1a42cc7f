/*
 * Persistent singleton that sets the language, loads game data, starts the ad, store, social and
 * scene services, then pushes scene_logo. It keeps server time as a string that a repeating invoke
 * advances each second, and restarts it after a resume. Reward handlers for purchases, offerwall,
 * video ads, time events and social shares credit gold through Prefs and refresh the gold label of
 * any open screen they find. Audio and sprite getters load from the asset bundle that Load_Asset
 * stores in mBundle and mBundleNames, and clips are added to AudioController categories on first
 * use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;

public class Main : MonoSingleton<Main>
{
	/// <summary>
	/// One shared generator, also used by Load_Asset to pick its title and loading image.
	/// </summary>
	public static System.Random random = new System.Random();
	/// <summary>
	/// Kept as a yyyy-MM-dd HH:mm:ss string; empty until bindServerTime gets a successful answer.
	/// </summary>
	public static string serverTime = string.Empty;
	/// <summary>
	/// Prevents overlapping server time requests; it is cleared on pause so that the next resume
	/// asks again.
	/// </summary>
	public static bool serverTimeFlag = false;

	public string mBgmName = string.Empty;
	public string mEffectName = string.Empty;
	public Popup popup;

	public GameObject gObjBlack;

	public AssetBundle mBundle;
	public string[]	mBundleNames;

	public Sprite[] twitterShareImgs;

	public GoldEvent_Event goldEventScript;

	void Awake ()
	{
		// TW is the default for any language not matched below, and Korean devices also get JP.
		Localization.language = "TW";
		
		if (Application.systemLanguage.Equals (SystemLanguage.Japanese))
		{
			Localization.language = "JP";
		}
		else if (Application.systemLanguage.Equals (SystemLanguage.Korean))
		{
			Localization.language = "JP";
		}
		else if (Application.systemLanguage.Equals (SystemLanguage.ChineseTraditional) || Application.systemLanguage.Equals (SystemLanguage.Chinese))
		{
			Localization.language = "TW";
		}

		if (serverTimeFlag == false)
		{
			serverTimeFlag = true;
			StartCoroutine (WWWNetwork.Instance.getServerTime (bindServerTime));
		}

		BecomeInappManager.Instance.Init();
		ClassSingleton<DataPaser>.Instance.createGirlData ();
		ClassSingleton<DataPaser>.Instance.createPhotoData ();
		ClassSingleton<DataPaser>.Instance.getDayData ();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 40;

		// Set up in Awake so the fade callbacks are in place before Start pushes the first scene.
		sceneManagerInit ();

		BecomeAdPlugin.Instance.ShowBanner = false;
	}

	void OnEnable ()
	{
		// Every handler added here is removed in OnDisable; keep the two lists in step so a
		// disabled object gets no callbacks.
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
		Day7VideoAdManager.Instance.Day7VideoAdFinished += Event_VideoAdFinished;

		TimeEventManager.Instance.OnHasEvent += TimeEventReward;

		SPTwitter.Instance.OnTwitterInitedAction += OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction += OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction += OnTwitterPost;

		BecomeInappManager.PurchaseSucceedEvent += PurchaseSucceed;
		Day7FacebookAPI.Instance.OnReward += EventSucceed_FaceBook;
	}

	void OnDisable ()
	{
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
		Day7VideoAdManager.Instance.Day7VideoAdFinished -= Event_VideoAdFinished;

		TimeEventManager.Instance.OnHasEvent -= TimeEventReward;

		SPTwitter.Instance.OnTwitterInitedAction -= OnTwitterInit;
		SPTwitter.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SPTwitter.Instance.OnPostingCompleteAction -= OnTwitterPost;

		BecomeInappManager.PurchaseSucceedEvent -= PurchaseSucceed;
		Day7FacebookAPI.Instance.OnReward -= EventSucceed_FaceBook;
	}

	void Start ()
	{
		BC21ADLib.Init (BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2(720, 1280), true, true, Application.systemLanguage);
		BecomeAdPlugin.Instance.initAd (BecomeAdPlugin.DOMAIN_7DAY, Application.systemLanguage);

		//트위터 SDK Init()
		SPTwitter.Instance.Init();

		//페이스북 초기화
		FB.Init(OnInitComplete, OnHideUnity);

		TimeEventManager.Instance.CheckEvent ();
		SoundOption.setVolume ();

		// Runs last, after the ad, social and sound setup above.
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "scene_logo");
	}

	void OnApplicationPause (bool pause)
	{
		if (pause == true)
		{
			serverTimeFlag = false;
			// Stops the one-second ticks so serverTime does not run on while paused; on resume the
			// time is requested again.
			CancelInvoke ("serverTimeClock");
		}
		else
		{

			if (serverTimeFlag == false)
			{
				serverTimeFlag = true;
				StartCoroutine (WWWNetwork.Instance.getServerTime (bindServerTime));
			}
		}
	}

	public void TwitterTextSend(string message)
	{
		// The share image is chosen by language; without a match tex stays null.
		string imgName = string.Format("twitter_{0}", Localization.language);
		Texture2D tex = null;
		for (int i = 0; i < twitterShareImgs.Length; i++)
		{
			if (imgName.Equals(twitterShareImgs[i].name))
			{
				tex = twitterShareImgs[i].texture;
				break;
			}
		}

		// When not yet authorized the message is not posted here; after a successful login
		// OnTwitterAuth posts its own text.
		if(!SPTwitter.Instance.IsAuthed)
		{
			SPTwitter.Instance.AuthenticateUser();
		}
		else
		{
			SPTwitter.Instance.Post(message, tex);
		}
	}

	void OnInitComplete ()
	{
		Debug.Log ("Facebook OnInitComplete :)");
	}

	void OnHideUnity (bool isGameShown)
	{
		Debug.Log ("Facebook OnHideUnity :)");
	}

	void sceneManagerInit ()
	{
		BCSceneManager.Instance.onFadeIn = fadeIn;
		BCSceneManager.Instance.onFadeOut = fadeOut;
		BCSceneManager.Instance.Exit += exit;
		BCSceneManager.Instance.SceneChageStart += sceneChangedStart;
		BCSceneManager.Instance.SceneChageEnd += sceneChangedEnd;
	}

	/// <summary>
	/// A null obj falls back to the gObjBlack overlay, which is activated before the alpha tween so
	/// it is visible for the whole fade.
	/// </summary>
	public IEnumerator fadeIn (GameObject obj = null, float duration = 0.5f)
	{
		GameObject tempObj = null;
		if (obj != null)
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
		}

		tempObj.SetActive (true);
		TweenAlpha.Begin (tempObj, duration, 1f, 0f);
		yield return new WaitForSeconds (duration);
	}

	public IEnumerator fadeOut (GameObject obj = null, float duration = 0.5f)
	{
		GameObject tempObj = null;
		if (obj != null)
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
		}

		TweenAlpha.Begin (tempObj, duration, 0f, 0f);
		yield return new WaitForSeconds (duration);
		// Deactivated only after the wait, once the tween has had its full duration.
		tempObj.SetActive (false);
	}

	public void exit ()
	{
		BC21ADLib.ReqADEnd();
	}

	void sceneChangedStart (string newSceneName)
	{
	}

	void sceneChangedEnd (string newSceneName)
	{
	}

	void TimeEventReward (DataServerEvent eventData)
	{
		// Only rewards with compIdx 1 are credited, as gold with a toast; other reward types are
		// skipped.
		DataServerEvent.Reward[] rewardLists = eventData.compList;

		for (int i = 0; i < rewardLists.Length; i++)
		{
			int rewardIdx = rewardLists[i].compIdx;
			if (rewardIdx == 1)
			{
				Prefs.setPrefsGold (rewardLists [i].compCnt);
				MonoSingleton<Main>.Instance.ShowToast (string.Format (Localization.Get ("text_89"), eventData.evtName, rewardLists [i].compCnt));
			}
		}
	}


	void initAdComplete (bool flag)
	{
	}

	private void EventSucceed_FaceBook ()
	{
		Debug.LogError("[B21Plugin] 페이스북 보상");
		Prefs.setPrefsGold (1000);
		// The Facebook reward sets the GOLD_EVENT key built with 0, the Twitter reward the one
		// built with 3; checkBtn then refreshes the event buttons.
		Prefs.setPrefsBoolean (Prefs.GOLD_EVENT + 0, true);
		goldEventScript.checkBtn();
	}

	void PurchaseSucceed(BecomeInappManager.Product product)
	{
        int gold = 0;
        // The bonus is added only when positive: give_cash 100 with bonus 20 credits 120.
        if(product.product_bonus > 0)
        {
            gold = product.product_give_cash + product.product_bonus;
        }
        else
        {
            gold = product.product_give_cash;
        }
		BecomeOfferwallAds.Instance.SendBuy(null, product.product_id, product.product_id, product.product_cost);
		Prefs.setPrefsGold (gold);

		// Each lookup refreshes the gold label of a screen only if it is currently loaded, so the
		// new balance shows wherever the player is.
		if (MonoSingleton<HomeScript>.Instance != null)
		{
			MonoSingleton<HomeScript>.Instance.titleView.viewGoldUI ();
		}

		if(FindObjectOfType<Talk_Event>())
		{
			FindObjectOfType<Talk_Event> ().viewGoldUI ();
		}

		if (FindObjectOfType<game_play_script> ())
		{
			FindObjectOfType<game_play_script> ().viewGoldUI ();
		}

		if(FindObjectOfType<dateStageScript> ())
		{
			FindObjectOfType<dateStageScript> ().viewGoldUI ();
		}

		if(FindObjectOfType<LookChange_Event> ())
		{
			FindObjectOfType<LookChange_Event>().viewGoldUI();
		}
		BecomeAdPlugin.Instance.setAdFree ();
	}
	
	void OnTwitterInit(TWResult res)
	{
		Debug.Log("OnTwitterInit : " + res.IsSucceeded);
		if(res.IsSucceeded)
		{
			//트윗 초기화 성공
			
		}
	}

	void OnTwitterAuth(TWResult res)
	{
		
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		// The share flag is cleared whatever the result.
		GoldEvent_Event.twitterShareFlag = false;
		if(res.IsSucceeded)
		{
			//트윗 인증 성공
			Main.Instance.TwitterTextSend(Localization.Get("text_94"));
		}
	}

	void OnTwitterPost(TWResult res)
	{
		Debug.Log("OnTwitterPost : " + res.IsSucceeded);
		GoldEvent_Event.twitterShareFlag = false;
		if(res.IsSucceeded)
		{
			Debug.LogError ("[B21Plugin] 트위터 보상");
			Prefs.setPrefsGold (1000);
			Prefs.setPrefsBoolean (Prefs.GOLD_EVENT + 3, true);
			goldEventScript.checkBtn();
		}
	}

	void OfferwallSuccess(int point)
	{
		Prefs.setPrefsGold (point);

		MonoSingleton<Main>.Instance.ShowToast (string.Format (Localization.Get ("text_90"), point));

		if (MonoSingleton<HomeScript>.Instance != null)
		{
			MonoSingleton<HomeScript>.Instance.titleView.viewGoldUI ();
		}
		
		if(FindObjectOfType<TransferScript>())
		{
			FindObjectOfType<TransferScript>().titleView.viewGoldUI();
		}

		if(FindObjectOfType<Talk_Event>())
		{
			FindObjectOfType<Talk_Event>().viewGoldUI();
		}

		if (FindObjectOfType<game_play_script> ())
		{
			FindObjectOfType<game_play_script> ().viewGoldUI ();
		}

		if(FindObjectOfType<dateStageScript> ())
		{
			FindObjectOfType<dateStageScript> ().viewGoldUI ();
		}

		if(FindObjectOfType<LookChange_Event> ())
		{
			FindObjectOfType<LookChange_Event>().viewGoldUI();
		}
	}
	//************************************************************ UnityAds 관련 *********
	public void Event_VideoAdFinished()
	{
		Debug.Log("[B21Plugin] 유니티 애드 동영상광고 보고 나옴");
		Prefs.setPrefsGold (500);
		MonoSingleton<Main>.Instance.ShowToast (Localization.Get ("text_91"));
		//시청카운트 + 시청시간 갱신
		int adCount = Prefs.getPrefsInt (Prefs.UNITY_AD_COUNT);
		// Each finished video credits 500 gold and adds one to the saved count.
		adCount++;
		Prefs.setPrefsInt (Prefs.UNITY_AD_COUNT, adCount);

		//10건 갱신되면 다음날 갱신시간 설정하기
		if (adCount >= 10)
		{
			// The device clock stands in while no server time has been received.
			System.DateTime now = string.Empty.Equals (serverTime) ? DateTime.Now : DateTime.Parse (serverTime);
			// Formatting the next day as yyyy-MM-dd drops the time of day, so parsing it back
			// gives the next midnight: a tenth video at 23:59:30 stores a time 30 seconds later,
			// one at 00:00:10 almost a day later.
			System.DateTime nextMidnight = DateTime.Parse (now.AddDays (1).ToString ("yyyy-MM-dd"));

			Prefs.setPrefsString (Prefs.UNITY_AD_TIME, nextMidnight.ToString ("yyyy-MM-dd HH:mm:ss"));
		}

		if (MonoSingleton<HomeScript>.Instance != null)
		{
			MonoSingleton<HomeScript>.Instance.titleView.viewGoldUI ();
		}
		
		if(FindObjectOfType<TransferScript>())
		{
			FindObjectOfType<TransferScript>().titleView.viewGoldUI();
		}

		if(FindObjectOfType<Talk_Event>())
		{
			FindObjectOfType<Talk_Event>().viewGoldUI();
		}

		if (FindObjectOfType<game_play_script> ())
		{
			FindObjectOfType<game_play_script> ().viewGoldUI ();
		}

		if(FindObjectOfType<dateStageScript> ())
		{
			FindObjectOfType<dateStageScript> ().viewGoldUI ();
		}
		
		if(FindObjectOfType<LookChange_Event> ())
		{
			FindObjectOfType<LookChange_Event>().viewGoldUI();
		}
	}
	//************************************************************

	public void gameEnd (bool bOK, object caller)
	{
		if (bOK)
			Application.Quit ();
	}

	public void bindServerTime (string packet)
	{
		JSONObject result = new JSONObject (packet);

		if (result == null)
		{
			Debug.LogError ("Failed Result:" + packet);
			return;
		}

		ClassSingleton<WWWNetwork>.Instance.MsgCode = int.Parse (ClassSingleton<WWWNetwork>.Instance.GetJsonField (result, "msgcode"));
		ClassSingleton<WWWNetwork>.Instance.Msg = ClassSingleton<WWWNetwork>.Instance.GetJsonField (result, "msg");

		// Any msgcode other than 10000 returns here, leaving serverTime and any running clock as
		// they were.
		if (ClassSingleton<WWWNetwork>.Instance.MsgCode != 10000)
		{
			return;
		}

		// Read after the msgcode check: an error answer has no "Item" array.
		JSONObject loadData = result ["Item"] [0];
		string getServerTime = loadData ["servertime"].str;
		serverTime = getServerTime;
		// A clock started by an earlier response is replaced, so only one ticks.
		CancelInvoke ("serverTimeClock");
		InvokeRepeating ("serverTimeClock", 0, 1.0f);
	}

	public void serverTimeClock ()
	{
		// Each tick parses the string and writes it back in the same format, so the parse in
		// Event_VideoAdFinished keeps reading it.
		serverTime = DateTime.Parse (serverTime).AddSeconds (1).ToString ("yyyy-MM-dd HH:mm:ss");
	}

	public void playBgm (string bgmName)
	{
		// Asking for the track already playing does nothing, so re-entering a scene does not
		// restart its music.
		if (!(mBgmName.Equals (bgmName)))
		{
			mBgmName = bgmName;
			AudioController.StopMusic ();
			setAudioClip ("Bgm", bgmName);
			AudioController.PlayMusic (bgmName);
		}
	}

	public void playEffect (string effectName, bool dateFlag = false, float startTime = 0, float endTime = 0)
	{
		// Only one effect is tracked: the previous one is stopped by name before the new one
		// starts.
		if (!(string.Empty.Equals (mEffectName)))
		{
			AudioController.Stop (mEffectName);
		}
		mEffectName = effectName;
		setAudioClip ("Effect", effectName);

		// Start and stop times go on the first subitem, after setAudioClip has had the chance to
		// add the item to the category.
		if (dateFlag == true)
		{
			AudioController.GetAudioItem (effectName).subItems [0].ClipStartTime = startTime;
			AudioController.GetAudioItem (effectName).subItems [0].ClipStopTime = endTime;
		}
		AudioController.Play (effectName);
	}

	public void setAudioClip (string categoryName, string audioClipName)
	{
		// Without a loaded bundle nothing is added, and playing relies on items already in
		// AudioController.
		if (mBundle != null)
		{
			AudioClip audioClip = getAudioClip (audioClipName);
			AudioCategory category = AudioController.GetCategory (categoryName);
			// A clip is added once per category: it goes in when the category has no items or
			// lacks this name, and a known name is left alone.
			if (category.AudioItems == null)
			{
				addAudioClip (audioClip, category);
			}
			else if (findSoundName(category, audioClipName) == false)
			{
				addAudioClip (audioClip, category);
			}
		}
	}

	bool findSoundName(AudioCategory category, string audioClipName)
	{
		for (int i = 0; i < category.AudioItems.Length; i++)
		{
			if (category.AudioItems[i].Name.Equals(audioClipName))
			{
				return true;
			}
		}
		return false;
	}

	void addAudioClip (AudioClip audioClip, AudioCategory category)
	{
		AudioItem audioItem = new AudioItem ();
		
		audioItem.Name = audioClip.name;
		
		if ("Bgm".Equals (category.Name))
		{
			// Bgm items loop their subitem; effects are left at the default loop mode.
			audioItem.Loop = AudioItem.LoopMode.LoopSubitem;
		}
		
		audioItem.subItems = new AudioSubItem[1];
		AudioSubItem subItem = new AudioSubItem ();
		subItem.Clip = audioClip;
		
		// Clips whose name contains _date get a 0.01 fade out.
		if (audioClip.name.Contains ("_date"))
		{
			subItem.FadeOut = 0.01f;
		}
		
		audioItem.subItems [0] = subItem;
		
		AudioController.AddToCategory (category, audioItem);
	}

	public void endPlayEffect ()
	{
		AudioController.StopAll ();
	}

	public void goldFailOpenOfferwall (bool bOK, object caller)
	{
		// The bOK answer of the earlier popup is not read; the offerwall offer appears only when
		// isUseBecomeAd returns true.
		if (BecomeAdPlugin.Instance.isUseBecomeAd ())
		{
			string message = Localization.Get ("text_201");
			iGoSingleTone<Popup>.Instance.OpenPopUP ("notice", message, GoOpenOfferwall, null, true);
		}
	}

	void GoOpenOfferwall (bool bOK, object caller)
	{
		if (bOK)
		{
			BecomeOfferwallAds.Instance.ShowOfferwall4();
		}
	}

	public void checkEndStoryAdbrix (int girlNo, int dayNo, bool endingFlag)
	{
		string experienceName = string.Empty;
		bool flag = false;
		
		// An ending always sends, using the text_92 name formatted with girlNo.
		if (endingFlag == true)
		{
			flag = true;
			experienceName = new System.Text.StringBuilder ().AppendFormat(Localization.Get("text_92"), girlNo).ToString ();
		}
		else
		{
			int type = 0;
			// Days 7, 14, 21 and 28 map to types 1 to 4, so day 14 sends the text_93 name with
			// type 2; any other day builds a name but sends nothing.
			switch (dayNo)
			{
			case 7:
				flag = true;
				type = 1;
				break;
			case 14:
				flag = true;
				type = 2;
				break;
			case 21:
				flag = true;
				type = 3;
				break;
			case 28:
				flag = true;
				type = 4;
				break;
			}
			experienceName = new System.Text.StringBuilder ().AppendFormat(Localization.Get ("text_93"), girlNo, type).ToString ();
		}
		
		if (flag == true)
		{
			BecomeOfferwallAds.Instance.SendFirstTimeExperience (experienceName);
		}
	}
	
	string findAssetBundleName (string objName, string findKey)
	{
		// Both keys are substring matches and the first name in bundle order wins; null when no
		// name contains both.
		for (int i = 0; i < mBundleNames.Length; i++)
		{
			if (mBundleNames [i].Contains (findKey) && mBundleNames [i].Contains (objName))
			{
				return mBundleNames [i];
			}
		}
		
		return null;
	}

	public Sprite getBackgroundSprite (string spriteName)
	{
		Sprite rtn = null;
		if (findAssetBundleName (spriteName, "bg_") != null)
		{
			rtn = mBundle.LoadAsset (findAssetBundleName (spriteName, "bg_"), typeof(Sprite)) as Sprite;
		}
		
		return rtn;
	}

	public Sprite getPhotoSprite (string spriteName)
	{
		Sprite rtn = null;
		if (findAssetBundleName (spriteName, "illust_") != null)
		{
			rtn = mBundle.LoadAsset (findAssetBundleName (spriteName, "illust_"), typeof(Sprite)) as Sprite;
		}
		
		return rtn;
	}

	/// <summary>
	/// Clips are found by an mp3 substring, so only asset names containing it can be returned.
	/// </summary>
	public AudioClip getAudioClip (string audioName)
	{
		AudioClip rtn = null;
		if (findAssetBundleName (audioName, "mp3") != null)
		{
			rtn = mBundle.LoadAsset (findAssetBundleName (audioName, "mp3"), typeof(AudioClip)) as AudioClip;
		}
		
		return rtn;
	}

	public void ShowToast (string message)
	{
		AndroidToast.ShowToastNotification (message, 1);
	}
}
