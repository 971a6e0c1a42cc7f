/*
 * Runs the home screen each time the component is enabled: it fades out a black overlay, picks the
 * background from the saved character number, and reads the saved day and step to choose popups,
 * ads, an ending hand-off or a one-time trip event. Until the home tutorial is marked done in
 * Prefs, it steps through dialog rows loaded from "home_tutorial". The charm box and its progress
 * bar link the tutorial steps, because tween finish callbacks come back through animationEnd,
 * which dispatches on the finished object's name. Otherwise it slides in the right-hand buttons
 * and routes their clicks to popups or scene pushes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class HomeScript : MonoSingleton<HomeScript>
{

	public UI2DSprite object_background;						//배경화면 이미지
	/// <summary>
	/// Searched by sprite name in setBackground; the order does not matter.
	/// </summary>
	public Sprite[] bgSprites;
	
	
	public GameObject object_ment_box; //튜토리얼 멘트
	public GameObject object_character; //캐릭터 그룹 오브젝트
	public GameObject object_right_btn; //오른쪽 버튼 그룹 오브젝트

	public GameObject object_item; //아이템 오브젝트
	public GameObject object_arrow; //튜토리얼 화살표

	public GameObject object_charm_box; //우측 매력도 박스 오브젝트박스
	public GameObject sp_bottom_item_list;
	public GameObject sp_bottom_tirp_box;
	public GameObject object_tip_box; //팁 박스
	public UILabel object_tip_txt; //팁 텍스트
	public GameObject object_prograssBar; //매력도 프로그레스바
	public UILabel label_charm_persent; //매력도 퍼센트 값

	public GameObject character_men;
	public GameObject object_trip_btn;
	public GameObject black_shodow;

	public Item_Event item_event;

	/// <summary>
	/// Found under object_ment_box in tutorialSetting, so it is null until the tutorial has started
	/// once.
	/// </summary>
	UIButton btn_tutorial_next;

	/// <summary>
	/// Filled by BtnSetting in grid order; index 0 katalk, 1 play, 2 transfer, 3 shop, 4 bikini.
	/// </summary>
	List<GameObject> array_Object_button; 	//item 버튼 리스트 
	/// <summary>
	/// Title and icon lists skip shop and bikini, so their indices 0 to 2 match the first three
	/// buttons.
	/// </summary>
	List<UISprite> array_sprite_title; 	//item 버튼 리스트 
	List<UISprite> array_sprite_icon; 	//item 버튼 리스트 
	List<UISprite> array_sprite_lock; 	//item 버튼 리스트 
	List<DialogTable> list_tutorial;
	DialogTable tutorial_data;

	public ParticleSystem mParticle_clothes_puchase;
	public ParticleSystem mParticle_clothes_change;
	public ParticleSystem mParticle_hair_puchase;
	public ParticleSystem mParticle_hair_change;
	public TitleView titleView;

	private int mItemTpye;
	private int mPlayDay;
	/// <summary>
	/// Row index into list_tutorial; advanced by the next button and by progressBarPlus, never
	/// reset here.
	/// </summary>
	private int mTutorial_index;
	/// <summary>
	/// Chooses which right button startAnimation_IEnumerator shows next; reset to 0 by
	/// startAnimation.
	/// </summary>
	private int mRight_btn_AniIndex;
	/// <summary>
	/// Target fill from 0 to 1 written by charmSetting and read by progressBarPlus.
	/// </summary>
	private float charmSlider;

	//이벤이 있는지 파악
	bool trip_event;

	/// <summary>
	/// Event number of the day row that matches the saved play day; keeps its old value when no row
	/// matches.
	/// </summary>
	public int homeEventNo;
	public int stepNo;
	private int girlNo;

	private bool reviewRewardFlag;
	/// <summary>
	/// Set by tutorialSetting and cleared by tutorialEnd.
	/// </summary>
	public static bool tutorialFlag; //튜토리얼 중에 방해 되지 않기위해 설정
	/// <summary>
	/// Set while a tutorial row waits on the arrow; it also stops the hair particles in
	/// setItem_Wear and setItemPurchase.
	/// </summary>
	public static bool tutorialLockFlag; //튜토리얼 화살표 구역외 터치 방지

	public void particleOnOff(bool flag){
		mParticle_clothes_puchase.transform.gameObject.SetActive(flag);
		mParticle_clothes_change.transform.gameObject.SetActive(flag);
		mParticle_hair_puchase.transform.gameObject.SetActive(flag);
		mParticle_hair_change.transform.gameObject.SetActive(flag);
	}

	void OnEnable(){
		SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame(true, false);
		BC21ADLib.HideADIcon();

		// Must be read before setBackground and homeStart, which both use girlNo.
		girlNo = Prefs.getPrefsInt(Prefs.PLAY_CHARACTER_NUMBER);
		setBackground();

		// Runs before homeStart, so the fade also covers the day-36 hand-off, which returns early.
		blackShdowOn();

		homeStart();
	}

	void setBackground(){
		// Character 0 keeps whatever background is already set. For girlNo 2 the name looked up is
		// "bg_image1_3"; with no match, sprite2D is set to null.
		if(girlNo > 0){
			string spriteName = Strings.sbBuilder().AppendFormat("bg_image1_{0}", girlNo + 1).ToString();
			Sprite sprite = null;
			for (int i = 0; i < bgSprites.Length; i++) {
				if(bgSprites[i].name.Equals(spriteName)){
					sprite = bgSprites[i];
					break;
				}
			}
			object_background.sprite2D = sprite;
		}
	}

	void OnDisable(){
		particleOnOff(false);
	}

	void OnApplicationPause (bool pause){
		if(pause){
		} else {
			// Set only when the review popup was accepted, so returning to the app counts as
			// coming back from the store page.
			if(reviewRewardFlag){
				reviewRewardFlag = false;
				StartCoroutine(DelayReviewReward());
			}
		}
	}
	
	IEnumerator DelayReviewReward() {
		yield return new WaitForSeconds(1f);
		// Once set, the day-11 check in homeStart stops offering the review popup.
		Prefs.setPrefsBoolean(Prefs.REVIEW_KEY, true);
	}
	
	
	
	//화면 변환간 검은 화면 제거
	void blackShdowOn (){
		black_shodow.SetActive (true);
		TweenAlpha tweenA = ClassSingleton<TweenScript>.Instance.setTweenAlpha(black_shodow,
		                                                                       0.0f,
		                                                                       2.0f,
		                                                                       1.0f,
		                                                                       0.0f);
		// The finish callback reaches animationEnd, which hides the overlay when its name is
		// "black_shdow".
		EventDelegate eventDelegate = ClassSingleton<TweenScript>.Instance.setEventDelegate(black_shodow, gameObject.GetComponent<HomeScript>(), "animationEnd");
		EventDelegate.Add (tweenA.onFinished, eventDelegate);
	}
	
	IEnumerator DealyGoEnding(){
		yield return new WaitForSeconds(1f);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_load_asset",null,.5f);
	}
	
	public void homeStart(){

		MonoSingleton<Main>.Instance.playBgm("bgm_myroom");
		particleOnOff(true);
		//화면 넘어갈때 버튼 유효하게..
		PlayerPrefs.DeleteKey(Prefs.CHANGE_CLICK_OFF);

		//캐릭터 이름 보유한 골드 표시
		mPlayDay = Prefs.getPrefsInt(Prefs.PLAY_DAY);// 몇 일째 인지.
		stepNo = Prefs.getPrefsInt(Prefs.PLAY_STEP); //이벤트 넘버

		// Day 36 hands off to the ending and returns before the buttons or the tutorial are set
		// up. For example, a combined score of 120 against a threshold of 100 sets endingFlag.
		if (mPlayDay == 36) { //determines if it should go to last page before actual ending
			int charmScore = Prefs.getPrefsInt (Prefs.CHARM_SCORE) + Prefs.getPrefsInt(Prefs.LOOK_CHARM_SCORE);
			if(charmScore >= Strings.HAPPY_ENDING_POINT[girlNo]) Story_Date_Manager.endingFlag = true;
			titleView.viewGoldUI ();
			Story_Date_Manager.flag = 2;
			Load_Asset.sceneFlagNo = 1;
			StartCoroutine(DealyGoEnding());
			return;
		}



		titleView.viewGoldTitleUI (mPlayDay);

		// At most one of the two notices is shown, and each flag is cleared so the notice appears
		// only once.
		if (Story_Date_Manager.goodBeyFlag) { //굿바이 스토리 체크
			Story_Date_Manager.goodBeyFlag = false;
			string popupString = Localization.Get( "text_148", true );
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString );
		} else if ( Story_Date_Manager.eventFlag ) { //돌다리 진행 여부 체크
			Story_Date_Manager.eventFlag = false;
			string popupString = Localization.Get( "text_149", true );
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString );
		}

			// Every even day from 2 to 34 requests the ad; the review popup below can only appear
			// on day 11.
			if (mPlayDay == 2 || mPlayDay == 4 || mPlayDay == 6 || mPlayDay == 8 || mPlayDay == 10 || mPlayDay == 12 || mPlayDay == 14
		    || mPlayDay == 16 || mPlayDay == 18 || mPlayDay == 20 || mPlayDay == 22 || mPlayDay == 24 || mPlayDay == 26 || mPlayDay == 28
		    || mPlayDay == 30 || mPlayDay == 32 || mPlayDay == 34 ) {
			BC21ADLib.ReqADMid(BC21ADLib.AniType.none);
		} else if(mPlayDay == 11 && !Prefs.getPrefsBoolean(Prefs.REVIEW_KEY) && SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd()){
			string popupString = Localization.Get( "text_150", true );
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString, goReview, null, true);
		}

		// 최초 1회만 
		if(mPlayDay == 22 && !Prefs.getPrefsBoolean(Prefs.TRIP_EVENT + girlNo)) {
			trip_event = true;
		}

		//금요일, 아이템 장착 여부 체크
		if ( girlNo > 0 && findFriday() && !checkSaveItem() ) {
			iGoSingleTone<Popup>.Instance.OpenPopUP("interimCheck");
		}

		List<DayData> mDayDataList = ClassSingleton<DataInfo>.Instance.getDayDataList ();
		for (int i=0; i<mDayDataList.Count; i++) {
			if (mDayDataList[i].day_no == mPlayDay) {
				homeEventNo = mDayDataList[i].event_no;
				break;
			}
		}

		// BtnSetting has to run first, because rightBtnRefresh indexes the lists it fills.
		BtnSetting ();
		rightBtnRefresh ();

		// Before the tutorial is marked done, the normal button animation is left for animationEnd
		// to start after tutorialEnd.
		if(!Prefs.getPrefsBoolean(Prefs.TUTORIAL_HOME) ){
			tutorialSetting();
			Prefs.setPrefsBoolean(Prefs.TRANSFER_OPEN + 0, true);
		} else {
			character_men.GetComponent<characterMenScript>().characterSetting();
			// On the trip day, the bottom item list is swapped for the trip box, and
			// startAnimation waits for tripAnimation or endEvent.
			if(trip_event) {
				object_tip_box.SetActive(false);
				sp_bottom_item_list.SetActive(false);
				sp_bottom_tirp_box.SetActive(true);
			} else {
				object_ment_box.SetActive(false);
				startAnimation();
			}
		}
	}

	//옷, 머리 아이템 보유 여부 체크
	bool checkSaveItem() {
		bool flag = false;
		// Keys follow "{MEN_ITEM}_{type}_{girl}", where type 0 is clothes and 1 is hair; both must
		// be true.
		string clothesKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 0, girlNo).ToString();
		string hairKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 1, girlNo).ToString();
		if( Prefs.getPrefsBoolean(hairKey ) && Prefs.getPrefsBoolean(clothesKey ) ) {
			flag = true;
		}
		return flag;
	}
	//금요일 체크
	bool findFriday(){
		// Only exact day numbers in the list match.
		for (int i=0; i<Strings.SATURDAY_LIST.Length; i++) {
			if (Strings.SATURDAY_LIST[i] == mPlayDay){
				return true;
			}
		}

		return false;
	}
	
	void goReview(bool bOK, object caller){
		if (bOK) {
			// Read on resume in OnApplicationPause to record the review after the store page is
			// opened.
			reviewRewardFlag = true;
			Application.OpenURL( "market://details?id=com.example.changeschool" );
		}
	
	}
	
	
	
	//튜토리얼 시작
	public void tutorialSetting() {
		tutorialFlag = true;
		SettingData.tutorial_DataSetting();
		item_event.bindBtnData ();
		titleView.viewGoldTitleUI (mPlayDay);
		object_ment_box.SetActive(true);
		object_ment_box.GetComponent<TweenScale>().ResetToBeginning();
		object_ment_box.GetComponent<TweenScale>().PlayForward();
		
		// The rows are read by index in tutorialPlay; a row whose end field is 10 stops the
		// tutorial.
		list_tutorial = ClassSingleton<DataPaser>.Instance.loadStory("home_tutorial"); //home_tutorial.txt파일 읽기
		// Found only after the box is active; tutorialPlay and tutorialEnd use this reference.
		btn_tutorial_next = object_ment_box.transform.Find("btn_tutorial_next").GetComponent<UIButton>();
		
		tutorialPlay();
	}
	
	public void tutorialPlay(){
		tutorial_data = list_tutorial[mTutorial_index];
		// The end row ends the tutorial without showing text, so the list must contain one, or the
		// index runs past the list.
		if(tutorial_data.end == 10) {
			tutorialEnd();
			return;
		}
		
		// The string comparison means only the exact text "true" turns this into an arrow step.
		// The next button is hidden, and the flow resumes through setItem_Wear, then charmSetting,
		// then progressBarPlus.
		if(tutorial_data.style_change == "true") {
			btn_tutorial_next.enabled = false;
			btn_tutorial_next.gameObject.SetActive(false);
			object_arrow.SetActive(true);  //화살표 튜토리얼
			tutorialLockFlag = true;
		}else{
			btn_tutorial_next.enabled = true;
			btn_tutorial_next.gameObject.SetActive(true);
			UILabel object_label = object_ment_box.transform.Find("Label_ment").GetComponent<UILabel>();
			object_label.text = tutorial_data.ment;
		}
	}
	
	public void tutorialEnd() {
		btn_tutorial_next.GetComponent<TweenAlpha>().enabled = false;
		btn_tutorial_next.enabled = false;
		// Reverses the box's scale tween so it shrinks away from full size.
		object_ment_box.GetComponent<TweenScale>().from = new Vector3(1, 1, 1);
		object_ment_box.GetComponent<TweenScale>().to = new Vector3(0, 0, 0);
		object_ment_box.GetComponent<TweenScale>().ResetToBeginning();
		object_ment_box.GetComponent<TweenScale>().PlayForward();
		
		Vector3 values = new Vector3(401, -50, 0);
		TweenPosition tweenP = TweenPosition.Begin(object_charm_box, 0.5f, values);
		ClassSingleton<TweenScript>.Instance.setTweenAlpha(object_charm_box, 0, 0.4f, 1, 0);
		// The callback is bound to the ment box, so animationEnd gets "sp_ment_box", marks the
		// tutorial done and starts the normal animation.
		EventDelegate eventDelegate = ClassSingleton<TweenScript>.Instance.setEventDelegate(object_ment_box,
		                                                                                    gameObject.GetComponent<HomeScript>(),
		                                                                                    "animationEnd");
		EventDelegate.Add(tweenP.onFinished, eventDelegate);
		
		// Cleared at once, while the tweens above are still running.
		tutorialFlag = false;
		tutorialLockFlag = false;
	}
	
	public IEnumerator StartRollingTipText() {
		int i = 0;
		do {
			// Cycles indices 0, 1, 2 every five seconds and never ends on its own.
			object_tip_txt.text = ClassSingleton<StringDatas>.Instance.TIP_MESSAGE[i];
			i++;
			if (i >= 3) i = 0;
			yield return new WaitForSeconds (5f);
		} while (true);
	}
	
	public void startAnimation(){
		mRight_btn_AniIndex = 0;
		object_tip_box.SetActive(true);
		StartCoroutine(StartRollingTipText());

			// The tip box moves between two positions that differ by 20 units in y.
			Vector3 values_tip = new Vector3(-340, -130, 0);
			Vector3 values_tip2 = new Vector3(-340, -150, 0);
			ClassSingleton<TweenScript>.Instance.setTweenPosition(object_tip_box, 0, 1f, values_tip, values_tip2);
			ClassSingleton<TweenScript>.Instance.setTweenAlpha(object_tip_box, 0, 0.7f, 0, 1);

		object_charm_box.SetActive(true);
		// The bar and label start at zero; the finish callback runs charmSetting, which fills
		// them.
		object_prograssBar.GetComponent<UISlider>().value = 0f;
		label_charm_persent.text = "0";

		object_charm_box.transform.localPosition = new Vector3(201, 404, 0);
		TweenScale scale = ClassSingleton<TweenScript>.Instance.setTweenScaleUp(object_charm_box, 0, 0.5f);
		ClassSingleton<TweenScript>.Instance.setTweenAlpha(object_charm_box, 0, 0.5f, 0, 1);
		EventDelegate eventDelegate = ClassSingleton<TweenScript>.Instance.setEventDelegate(object_charm_box,
		                                                                                    gameObject.GetComponent<HomeScript>(),
		                                                                                    "animationEnd");
		EventDelegate.Add(scale.onFinished, eventDelegate);
		
		object_right_btn.SetActive(true);
		
		StartCoroutine (startAnimation_IEnumerator ());

	}
	
	/// <summary>
	/// Fades the trip box out and slides the item list back up before the normal button animation.
	/// </summary>
	public void tripAnimation(){
		ClassSingleton<TweenScript>.Instance.setTweenAlpha(sp_bottom_tirp_box, 0, 0.6f, 1, 0);

		Vector3 values_from = new Vector3(0, -700, 0);
		Vector3 values_to = new Vector3(0.0f, -371.4f, 0f);
		sp_bottom_item_list.SetActive(true);
		ClassSingleton<TweenScript>.Instance.setTweenPosition(sp_bottom_item_list, 0, 0.8f, values_from, values_to);
		startAnimation();

	}
	
	//버튼 애니매이션 처리
	IEnumerator startAnimation_IEnumerator (){
		// Four passes, a quarter second apart. Outside the trip event the indices shown are 0, 1,
		// 3 and 4, because pass 2 jumps to 3. On day 15 before the transfer is done, the jump is
		// skipped and 0, 1, 2 and 3 are shown.
		for (int i=0; i<4; i++) {
			yield return new WaitForSeconds (0.25f);
			
			// 트립이벤트
			if(trip_event) {
				UIGrid trip_btns = object_trip_btn.GetComponent<UIGrid>();
				// During the trip event only the first two passes show a button: home, then trip.
				trip_btns.gameObject.SetActive(true);
				
				if(mRight_btn_AniIndex == 0) {
					GameObject _gameObject = object_trip_btn.transform.Find("btn_home").GetComponent<UISprite>().gameObject;
					_gameObject.SetActive(true);
					btnAnimation(_gameObject, _gameObject.transform.localPosition.y);
				} else if (mRight_btn_AniIndex == 1) {
					GameObject _gameObject = object_trip_btn.transform.Find("btn_trip").GetComponent<UISprite>().gameObject;
					_gameObject.SetActive(true);
					btnAnimation(_gameObject, _gameObject.transform.localPosition.y);
				}
				
 			} else {
				
				if(mPlayDay == 15) {
					if(Prefs.getPrefsBoolean(Prefs.PLAY_TRANSFER) && i == 2){
						mRight_btn_AniIndex = 3;
					}
				} else {
					if(i == 2){
						mRight_btn_AniIndex = 3;
					}
				}
				
				array_Object_button[mRight_btn_AniIndex].SetActive(true);
				
				float from_y = array_Object_button[mRight_btn_AniIndex].transform.localPosition.y;
				btnAnimation(array_Object_button[mRight_btn_AniIndex], from_y);
			}
			mRight_btn_AniIndex++;
		}
	}
	
	public void btnAnimation(GameObject _gameObject, float fromY) {
		// Each button slides 200 units in from the right to x 0, keeping its own y, and fades in.
		Vector3 values_from = new Vector3(200, fromY, 0);
		Vector3 values_to = new Vector3(0.0f, fromY, 0f);
		ClassSingleton<TweenScript>.Instance.setTweenPosition(_gameObject, 0, 0.4f, values_from, values_to);
		ClassSingleton<TweenScript>.Instance.setTweenAlpha(_gameObject, 0, 0.4f, 0, 1);
	}
	
	public void charmSetting() {
		int charm_score = Prefs.getPrefsInt(Prefs.CHARM_SCORE) + Prefs.getPrefsInt(Prefs.LOOK_CHARM_SCORE);

		// The total is scaled against 200 points. For example, 150 gives 75 percent and a slider
		// target of 0.75. Scores over 200 give a target above 1.
		float charmPersent = ((float)charm_score / 200) * 100;
		charmSlider = charmPersent / 100;
		string charmString = Strings.sbBuilder().AppendFormat("{0}", charmPersent).ToString();
		label_charm_persent.text = charmString;
		StartCoroutine(progressBarPlus());
	}
	
	IEnumerator progressBarPlus() {
		int sec_ = 1;
		float time = 0.5f;
		// After a half-second pause the bar grows 0.01 every 0.01 seconds. It stops at the first
		// step that reaches charmSlider, about 75 steps for 0.75. If the target is over 1 it fills
		// all 100 steps without advancing the tutorial.
		for (int i = 0; i < sec_ * 100; i++) {
			yield return new WaitForSeconds(time);
			time = 0.01f;
			object_prograssBar.GetComponent<UISlider>().value = (i + 1) * 0.01f;
			
			if(charmSlider <= ((i + 1) * 0.01f)){
				// During the tutorial, the end of the bar fill is what advances to the next dialog
				// row.
				if(!Prefs.getPrefsBoolean(Prefs.TUTORIAL_HOME) ){
					mTutorial_index++;
					tutorialPlay();
				}
				break;
			}
		}
	}
	
	
	public void BtnSetting(){
		
		array_Object_button = new List<GameObject>();
		array_sprite_title = new List<UISprite>();
		array_sprite_icon = new List<UISprite>();
		array_sprite_lock = new List<UISprite>();

		UIGrid grid = object_right_btn.transform.Find("Grid_right_btn").GetComponent<UIGrid>();
		// Child i is looked up by the i-th name, so the grid can have at most five children.
		int button_count = grid.transform.childCount;
		for (int i = 0; i < button_count; i++) {
			string[] array_btn_name = new string[5]{"btn_katalk", "btn_play", "btn_transfer", "btn_shop", "btn_bikini"};
			string array_btn_title = "sp_title";
			string array_btn_icon = "sp_icon";
			GameObject button =  grid.transform.Find(array_btn_name[i]).gameObject;
			
			array_Object_button.Add(button);
			
			UISprite object_lock = button.transform.Find(array_btn_name[i] + "_lock").GetComponent<UISprite>();
			array_sprite_lock.Add(object_lock);
			// Shop and bikini get only a lock entry, with no title or icon.
			if(i == 3 || i == 4) {
				continue;
			}

			UISprite object_title = button.transform.Find(array_btn_title).gameObject.GetComponent<UISprite>();
			UISprite object_icon = button.transform.Find(array_btn_icon).gameObject.GetComponent<UISprite>();
			
			array_sprite_title.Add(object_title);
			array_sprite_icon.Add(object_icon);
		}
	}
	
	public void rightBtnRefresh() {
		
		// Puts the play button back to its default look before the event cases below may change
		// it.
		array_Object_button[1].GetComponent<UISprite>().spriteName = "btn_b0_3";
		array_Object_button[1].GetComponent<UIButton>().normalSprite = "btn_b0_3";
		array_sprite_title[1].spriteName = string.Format("btn_b0_3_txt_p4_2_{0}", Localization.language);
		array_sprite_icon[1].spriteName = "btn_b0_3_icon_p4_2";

		///////  전송 이벤트 #4 (전송) 15일 차  //////////////
		if (mPlayDay == 15 && !Prefs.getPrefsBoolean ( Prefs.PLAY_TRANSFER )) {
			string popupString = Localization.Get( "text_151", true );
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString );

			// Spins the transfer icon to draw attention until the transfer is done.
			UISprite transfer_icon = array_Object_button[2].transform.Find("sp_icon").GetComponent<UISprite> ();
			ClassSingleton<TweenScript>.Instance.setTweenRotation(transfer_icon.gameObject, 0, 1.5f);
		}

		
		// Event 1 locks exactly one of katalk and play, depending on the saved step. Events 2 and
		// 3 lock katalk and restyle play with a pulsing icon. Other values leave the locks as they
		// are.
		if(homeEventNo == 1) {
			if(stepNo == 1) {
				
				array_sprite_lock [0].gameObject.SetActive (true);
				array_sprite_lock [1].gameObject.SetActive (false);
				
			} else {
				
				array_sprite_lock [0].gameObject.SetActive (false);
				array_sprite_lock [1].gameObject.SetActive (true);
				
			}
		}else if(homeEventNo == 2) {
			
			array_sprite_lock [0].gameObject.SetActive (true);
			
			
			array_Object_button[1].GetComponent<UISprite>().spriteName = "btn_b0_5";
			array_Object_button[1].GetComponent<UIButton>().normalSprite = "btn_b0_5";
			array_sprite_title[1].spriteName = string.Format("btn_b0_5_txt_p4_1_{0}", Localization.language);
			array_sprite_icon[1].spriteName = "btn_b0_5_icon_p4_1";
			ClassSingleton<TweenScript>.Instance.setTweenScalePingPong(array_sprite_icon[1].gameObject, 0f, 1.1f);

		}else if (homeEventNo == 3) { 
			
			array_sprite_lock [0].gameObject.SetActive (true);
			

			array_Object_button[1].GetComponent<UISprite>().spriteName = "btn_b0_4";
			array_Object_button[1].GetComponent<UIButton>().normalSprite = "btn_b0_4";
			array_sprite_title[1].spriteName = string.Format("btn_b0_4_txt_p4_2_{0}", Localization.language);
			array_sprite_icon[1].spriteName = "btn_b0_4_icon_p4_2";
			ClassSingleton<TweenScript>.Instance.setTweenScalePingPong(array_sprite_icon[1].gameObject, 0f, 1.1f);

		}
		
	}
	
	
	public void clicked_button_trip(GameObject _button){
		// 트립 이벤트 
		if(_button.name == "btn_trip_go") {
			tripAnimation();
			
		} else if(_button.name == "btn_home"){
			string popupString = Localization.Get( "text_152", true );
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString, endEvent, null, true );
			
		} else if(_button.name == "btn_trip"){
			//옷 아이템 구입 여부 
			string clothesKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 0, girlNo).ToString();
			
			// Only the clothes item (type 0) is needed to start the trip.
			if( Prefs.getPrefsBoolean(clothesKey ) ) {
				string popupString = Localization.Get( "text_153", true );
				iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString, goEvent, null, true );
				
			} else {
				string popupString = Localization.Get( "text_154", true );
				iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString );
				
			}
			
		}
	}
	
	void goEvent(bool bOK, object caller) {
		if (bOK) {
			// Marks the trip as used before the scene push, so homeStart will not offer it again
			// for this character.
			Prefs.setPrefsBoolean(Prefs.TRIP_EVENT + girlNo, true);
			Story_Date_Manager.eventFlag = true;
			Story_Date_Manager.flag = 1;
			Load_Asset.sceneFlagNo = 1;
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_load_asset",null,.5f);
		}
	}
	
	
	void endEvent(bool bOK, object caller) {
		if (bOK) {
			Prefs.setPrefsBoolean(Prefs.TRIP_EVENT + girlNo, true);
			// Declining the trip also marks it as used, then shows the normal buttons instead.
			trip_event = false;
			object_trip_btn.SetActive(false);
			startAnimation();
		}
	}
	
	
	
	//버튼 클릭시 처리
	public void clickedButton_Right (GameObject button){ //우측 버튼 액션 
		//item_pay완료 체크. 구매가 완료될 때 까지 다른 버튼이 눌리지 않도록 처리
		if(Prefs.getPrefsBoolean(Prefs.CHANGE_CLICK_OFF)) return;
		
		if (button.name == "btn_katalk") {
			iGoSingleTone<Popup>.Instance.OpenPopUP("talk");
		}
		
		// 놀이 이벤트 화면 넘어감.
		else if (button.name == "btn_play") {
				// Event numbers other than 1 to 3 make the play button do nothing.
				switch(homeEventNo) {
				case 1: //놀이
				case 3: //초대장
					Story_Date_Manager.flag = 1;
					Load_Asset.sceneFlagNo = 1;
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_load_asset",null,.5f);
					break;

				case 2: //교실 놀이
					Story_Date_Manager.flag = 0;
					Load_Asset.sceneFlagNo = 1;
					BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_load_asset",null,.5f);
					break;
				}
		}
		
		
		
		//초대장 팝업
		else if (button.name == "btn_transfer") {
			iGoSingleTone<Popup>.Instance.OpenPopUP("transfer");
			
		}
		// 샵 화면 넘어감.
		else if (button.name == "btn_shop") {
			//lookchange 화면으로 넘어감.

			LookChange_Event.sceneFlag = 0;
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_look_change",null,.5f);
		}

		//튜토리얼 시작
		else if (button.name == "btn_tutorial_start") {
			return;
		}
		//튜토리얼 버튼
		else if (button.name == "btn_tutorial_next") {
			// Same path as the bar fill in progressBarPlus: advance one row and show it.
			mTutorial_index++;
			tutorialPlay();
		}


		else if(button.name.Equals("btn_bikini")){
			iGoSingleTone<Popup>.Instance.OpenPopUP("bikini");
		}

	}




	public void OpenTransferNotice(){
		StartCoroutine(DelayOpenTransferNotice());
	}

	
	IEnumerator DelayOpenTransferNotice() {
		yield return new WaitForSeconds(0.5f);
		// Accepting sets PLAY_TRANSFER and goodBeyFlag before loading; homeStart shows the goodbye
		// notice on return.
		string popupString = Localization.Get( "text_147", true );
		iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString, goGoodbyeStory, null, true );
		
	}
	void goGoodbyeStory(bool bOK, object caller) {
		if (bOK) {
			Prefs.setPrefsBoolean(Prefs.PLAY_TRANSFER, true);
			Story_Date_Manager.flag = 1;
			Story_Date_Manager.goodBeyFlag = true;
			Load_Asset.sceneFlagNo = 1;
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH,"scene_load_asset",null,.5f);
		}
	}

	
	public void setItem_Wear(int itemType, int itemIndex, bool click_wear){
		
		// While the tutorial is not done, wearing an item only replays the charm box: it scales up
		// after a 1.5-second delay. Its finish runs charmSetting, and the character is not
		// restyled here.
		if(!Prefs.getPrefsBoolean(Prefs.TUTORIAL_HOME)) {
			object_arrow.SetActive(false);
			object_charm_box.SetActive(true);
			object_charm_box.transform.localPosition = new Vector3(201, -50, 0);
			ClassSingleton<TweenScript>.Instance.setTweenAlpha(object_charm_box, 0, 0, 0, 0);
			
			Vector3 values_from = new Vector3(0f, 0f, 0f);
			Vector3 values_to = new Vector3(1f, 1f, 1f);
			TweenScale tweenS = TweenScale.Begin(object_charm_box, 0.5f, values_to);
			tweenS.from = values_from;
			tweenS.delay = 1.5f;
			ClassSingleton<TweenScript>.Instance.setTweenAlpha(object_charm_box, 2, 0.4f, 0, 1);
			EventDelegate eventDelegate = ClassSingleton<TweenScript>.Instance.setEventDelegate(object_charm_box,
			                                                                                    gameObject.GetComponent<HomeScript>(),
			                                                                                    "animationEnd");
			EventDelegate.Add(tweenS.onFinished, eventDelegate);

		}else if(click_wear){

			if(itemType == 0){
				mParticle_clothes_change.Play ();
			}else if(itemType == 1 && !tutorialLockFlag){
				mParticle_hair_change.Play ();
			}

			character_men.GetComponent<characterMenScript>().characterStyleChange(itemType, itemIndex, 1);
		}
	}
	
	
	public void setItemPurchase(int itemType, int itemIndex){
		
		// 선물 상자에 대한 예외 처리 
		if(itemType != 2){
			Prefs.setPrefsBoolean(Prefs.CHANGE_CLICK_OFF, true);
			if(itemType == 0){
				mParticle_clothes_puchase.Play ();
			}else if(itemType == 1 && !tutorialLockFlag){
				mParticle_hair_puchase.Play ();
			}
			character_men.GetComponent<characterMenScript>().characterStyleChange(itemType, itemIndex, 0);
		}
	}
	
	//애니매이션이 끝나면 실행 되는 처리들
	public void animationEnd(GameObject gameObject) {
		// The tween callbacks above all land here, and the branch is chosen by the finished
		// object's name.
		if("sp_ment_box".Equals(gameObject.name)) {
			BecomeOfferwallAds.Instance.SendRetention("튜토리얼 끝");
			Prefs.setPrefsBoolean(Prefs.TUTORIAL_HOME, true);
			startAnimation();
		} else if("sp_charm_box".Equals(gameObject.name)) {
			charmSetting();
		} else if("black_shdow".Equals(gameObject.name)){
			black_shodow.SetActive(false);
		}
	}
	



	
}                          
