/*
 * Plays one day's chat for the selected girl as stacked message bubbles. Awake loads the rows, and
 * Start either runs StartLoad from the top or first rebuilds the screen from saved choice keys.
 * StartLoad then walks the rows and posts bubbles through talkAddReflush until it reaches a
 * choice, a photo or a player line that waits for a click. OnClick and the popup callbacks resume
 * StartLoad after the player answers, adding points to mPoint and saving the choice position in
 * prefs. At the end, DelayOpenPopup either switches to the event talk or shows the end notice,
 * whose callback goRoom saves the score, advances the day and leaves the scene.
 */
using UnityEngine;

using System.Collections;
using System;
using System.Collections.Generic;

public class Talk_Event : EventManager {
    public GameObject nextTalkBtn;
    public GameObject talkBase;
    public GameObject myTalk;
    public GameObject gifticonTalk;
    public GameObject girlTalk;
    public GameObject girlTalkPhoto;
    public GameObject choiceGroup;
    public GameObject[] talkBtn;
    public GameObject talkEventChoiceGroup;
    public GameObject[] talkEventBtn;
    public Talk_Heart talkHeart;
    public GameObject heart;
    public GameObject blackBackGround;
    public UILabel goldTxt;

    public GameObject selfIllust;//일러스트
    public GameObject illustBtn;

    /// <summary>
    /// Static so Talk_Heart can read and flip it: true means the next self_illust tween end is the
    /// opening one.
    /// </summary>
    public static bool illust_ani = true;//일러스트 등장 유무

    /// <summary>
    /// One-based index into talkBtn of the choice the answer item highlights, taken from a row's
    /// top_point.
    /// </summary>
    private int changeBtnNo = 0;
    private bool talkEndFlag = false;
    private bool thursdayFlag = false;//일단 폐기
    /// <summary>
    /// Branch tag the player is on; rows with another non-zero tag are skipped, and tag 0 rows
    /// reset it to 0.
    /// </summary>
    private int tagNo;
    private int girlNo;
    private int dayNo;
    /// <summary>
    /// Index of the next row StartLoad will read.
    /// </summary>
    private int talkNo;
    /// <summary>
    /// Points gathered this session; they reach the charm scores only in goRoom.
    /// </summary>
    private int mPoint;
    /// <summary>
    /// Y of the last bubble placed; each new bubble goes addValue lower.
    /// </summary>
    private float talkBasePositionY;
    /// <summary>
    /// Extra panel shift for the taller photo and gift bubbles, applied once and then cleared.
    /// </summary>
    private float revisionY = 0;
    /// <summary>
    /// Set after a photo bubble so the next bubble takes back the extra shift added for it;
    /// gifticonFlag does the same for gift bubbles.
    /// </summary>
    private bool girlPhotoFlag = false;
    private bool gifticonFlag = false;

    /// <summary>
    /// Read by Awake, so its value decides whether the normal or the event rows are loaded first.
    /// </summary>
    public bool talkEventFlag = false;
    private bool talkEventEndFlag = false;

    List<TalkData> talkList;
    private TalkData talkData;

    private void Start() {
        BecomeAdPlugin.Instance.showBannerInGame(true, false);
        viewGoldUI();
        MonoSingleton<Main>.Instance.playBgm("bgm_kakao");
        checkChoiceKey();
    }

    private void checkChoiceKey() {//1: 0_0_0에서 첫번째 선택지가 존재하면 2: 둘다 없으면

        string choiceKey = string.Empty;
        int prevTagNo = -1; // no earlier choice to rebuild

        //2nd 선택지 존재
        if (!string.Empty.Equals(Prefs.getPrefsString(Prefs.TALK_CHOICE_2_KEY))) {
            // Each saved key has the form talkIndex_tag_points. With both keys set, the first
            // key's points are added here and its tag is kept so its rows are rebuilt too; e.g.
            // key 1 "5_2_4" and key 2 "12_7_2" give mPoint 6, talkNo 12, tagNo 7 and prevTagNo 2.
            choiceKey = Prefs.getPrefsString(Prefs.TALK_CHOICE_2_KEY);

            string prevChoice = Prefs.getPrefsString(Prefs.TALK_CHOICE_1_KEY);
            string[] prevChoiceSplit = prevChoice.Split('_');

            mPoint += int.Parse(prevChoiceSplit[2]);
            prevTagNo = int.Parse(prevChoiceSplit[1]);
        }//1st 선택지 존재
        else if (!string.Empty.Equals(Prefs.getPrefsString(Prefs.TALK_CHOICE_1_KEY))) {
            choiceKey = Prefs.getPrefsString(Prefs.TALK_CHOICE_1_KEY);
        }//초기화
        else {
            // Neither key is saved, so the talk plays from row 0.
            StartCoroutine(StartLoad());
            return;
        }

        if (!string.Empty.Equals(choiceKey)) {
            // The next-talk button stays hidden while the rebuilt bubbles are placed.
            nextTalkBtn.SetActive(false);

            string[] split = choiceKey.Split('_');
            int saveTalkNo = int.Parse(split[0]);
            int saveTagNo = int.Parse(split[1]);
            int savePoint = int.Parse(split[2]);

            // Playback resumes at the saved index, which is the first row carrying the chosen tag.
            talkNo = saveTalkNo;
            tagNo = saveTagNo;
            mPoint += savePoint;

            reLoadTalkList(saveTalkNo, saveTagNo, prevTagNo);
        }
    }

    /// <summary>
    /// Rebuilds the bubbles shown before the saved position: untagged type 1 rows and rows carrying
    /// either chosen tag. Once index saveTalkNo is reached, normal playback starts.
    /// </summary>
    private void reLoadTalkList(int saveTalkNo, int saveTagNo, int prevTagNo) {
        for (int i = 0; i < talkList.Count; i++) {
            // Reaching the saved index hands control to StartLoad, which carries on with live
            // playback.
            if (i >= saveTalkNo) {
                StartCoroutine(StartLoad());
                break;
            }

            // prevTagNo is -1 when only one choice was saved. Rows are placed at once, without the
            // delay StartLoad uses.
            if ((talkList[i].type == 1 && talkList[i].tag == 0) || (talkList[i].tag == saveTagNo) || (talkList[i].tag == prevTagNo)) {
                GameObject target;

                // A name of "0" marks the player's own line; any other name is the girl's and gets
                // her profile sprite.
                if (talkList[i].name.Equals("0")) {
                    myTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkList[i].message;
                    target = myTalk;
                } else {
                    girlTalk.transform.Find("profile").GetComponent<UISprite>().spriteName = talkList[i].character;
                    girlTalk.transform.Find("name").GetComponent<UILabel>().text = talkList[i].name;
                    girlTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkList[i].message;
                    target = girlTalk;
                }

                talkAddReflush(target);
            }
        }
    }

    public void viewGoldUI() {
        // Reads the gold key directly; Popup_Shop_Answer calls this after deducting gold.
        int myGold = PlayerPrefs.GetInt(Prefs.PREFS_GOLD);
        goldTxt.text = myGold.ToString();
    }

    void Awake() {
        girlNo = Prefs.getPrefsInt(Prefs.PLAY_CHARACTER_NUMBER);
        dayNo = Prefs.getPrefsInt(Prefs.PLAY_DAY);

        // Runs before Start, so talkList is ready for checkChoiceKey. The girl number is stored
        // zero-based and passed one-based.
        talkList = ClassSingleton<DataPaser>.Instance.getTalkData(girlNo + 1, dayNo, talkEventFlag);
    }

    public override void OnClick(GameObject gui) {
        if (gui.name.Equals("btn_back")) {
            // The back key is ignored during the event talk and after the talk has ended.
            if (talkEventFlag || talkEndFlag) {
                return;
            }

            BCSceneManager.Instance.SetBackKeyAction();
        } else if (gui.name.Equals("btn_gold")) {
            iGoSingleTone<Popup>.Instance.OpenPopUP("buyGold", null, null, null, false);
        } else if (gui.name.Equals("answer")) {
            string buyKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 2, girlNo).ToString();

            // If the answer item for this girl is owned, the choice marked by changeBtnNo is
            // highlighted; otherwise the shop popup opens.
            if (Prefs.getPrefsBoolean(buyKey)) {
                changeBtnImg();
            } else {
                iGoSingleTone<Popup>.Instance.OpenPopUP("answer", null, null, null, false);
            }
        } else if (gui.name.Equals("btn1") || gui.name.Equals("btn2") || gui.name.Equals("btn3")) {
            // The tag, text and point labels were filled by StartLoad when the choices were shown.
            tagNo = int.Parse(gui.transform.Find("tag").GetComponent<UILabel>().text);

            string talkTxt = gui.transform.Find("txt").GetComponent<UILabel>().text;
            string pointTxt = gui.transform.Find("point").GetComponent<UILabel>().text;

            myTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkTxt;

            int sayPoint = int.Parse(pointTxt);

            // A choice worth points shows the heart: the 4-point image for 4, and the 2-point
            // image for any other positive value.
            if (sayPoint > 0) {
                string imgName = "bg_p4_2_2_2";

                if (sayPoint == 2) {
                    imgName = "bg_p4_2_2_2";
                } else if (sayPoint == 4) {
                    imgName = "bg_p4_2_2_4";
                }

                heart.transform.Find("point").GetComponent<UISprite>().spriteName = imgName;
                mPoint += sayPoint;
                heart.SetActive(true);
            }

            talkAddReflush(myTalk);

            // findTalkNo gives the first row with the chosen tag, and playback starts one row
            // after it; e.g. tag 7 first found at row 15 gives talkNo 16.
            talkNo = findTalkNo() + 1;
            StartCoroutine(StartLoad());

            string key = string.Empty;
            // The first choice of the day goes to key 1, and every later choice overwrites key 2,
            // so only the first and latest choices are kept.
            if (!string.Empty.Equals(Prefs.getPrefsString(Prefs.TALK_CHOICE_1_KEY))) {
                key = Prefs.TALK_CHOICE_2_KEY;
            } else {
                key = Prefs.TALK_CHOICE_1_KEY;
            }

            // talkNo - 1 is the row found by findTalkNo, so the saved string is e.g. "15_7_2".
            string msg = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", talkNo - 1, tagNo, sayPoint).ToString();

            Prefs.setPrefsString(key, msg);

        } else if (gui.name.Equals("next_talk")) {
            if (talkEndFlag) {
                return;
            }

            // myTalk already holds the player's line, which StartLoad set before stopping to show
            // this button.
            talkAddReflush(myTalk);
            StartCoroutine(StartLoad());
        } else if (gui.name.Equals("event_btn1")) {
            string message = Localization.Get("text_136");
            // The clicked button is passed as caller so the callback can read its tag and text.
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, noBuyGifticon, gui, true);
        } else if (gui.name.Equals("event_btn2")) {
            string message = Localization.Get("text_137");
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, buyGifticon, gui, true);
        } else if (gui.name.Equals("illust_end")) {//일러스트 보기 끝

            // Fades the illustration out. Its tween end goes to Talk_Heart.animationEnd, which,
            // with illust_ani already false, restores the talk UI and resumes StartLoad.
            illustBtn.SetActive(false);

            TweenAlpha ta = ClassSingleton<TweenScript>.Instance.setTweenAlpha(selfIllust, 0.1f, 1f * 1.5f, 1f, 0f);
            EventDelegate ed = ClassSingleton<TweenScript>.Instance.setEventDelegate(selfIllust, gameObject.GetComponent<Talk_Heart>(), "animationEnd");

            EventDelegate.Add(ta.onFinished, ed);
        } else if (gui.name.Equals("photo") || gui.name.Equals("save_btn")) {//일러스트 보기
            // Both were wired to this object on the photo bubble in StartLoad.
            fullSelfPhotoOpen();
        } else if (gui.name.Equals("illust_save")) {//일러스트 저장
            string photo_name = selfIllust.GetComponent<UI2DSprite>().sprite2D.name;

            // The sprite's name is used both to look up the full texture and as the saved file
            // name.
            ScreenshotManager.SaveImage(MonoSingleton<Main>.Instance.getPhotoSprite(photo_name).texture, photo_name);
            MonoSingleton<Main>.Instance.ShowToast(Localization.Get("text_113"));
        }
    }

    private void saveIllust() {
        PhotoData photoData = new PhotoData();

        // Marks this girl's photo as owned in group 1; the girl number is stored one-based here.
        photoData.groupNo = 1;
        photoData.girlNo = girlNo + 1;
        photoData.have = 1;

        ClassSingleton<DataPaser>.Instance.setPhotoData(photoData);
    }

    private void gifticonMessage(GameObject gui) {
        // Same flow as a choice button, but with no points and nothing written to the choice keys.
        tagNo = int.Parse(gui.transform.Find("tag").GetComponent<UILabel>().text);

        string talkTxt = gui.transform.Find("txt").GetComponent<UILabel>().text;

        myTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkTxt;

        talkAddReflush(myTalk);

        talkNo = findTalkNo() + 1;
        StartCoroutine(StartLoad());
    }

    private void buyGifticon(bool bOK, object caller) {
        if (bOK) {

            // The gift key marks that the gift was already paid for today, so a repeat confirm
            // skips the charge and only posts the message.
            if (!Prefs.getPrefsBoolean(Prefs.TALK_GIFT_KEY)) {
                int myGold = Prefs.getPrefsGold();

                if (myGold < Strings.GIFTICON_GOLD) {
                    string message = Localization.Get("text_78");
                    // With too little gold the method returns before posting the message, so the
                    // choice buttons stay up.
                    iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, MonoSingleton<Main>.Instance.goldFailOpenOfferwall, null, false);

                    return;
                }

                Prefs.setPrefsGold(-Strings.GIFTICON_GOLD);
                Prefs.setPrefsBoolean(Prefs.TALK_GIFT_KEY, true);
                viewGoldUI();

                saveIllust();

                string offerName = string.Empty;

                // Girls 0 to 4 each have a localized name; any other number sends an empty name.
                switch (girlNo) {
                    case 0:
                        offerName = Localization.Get("text_140");
                        break;
                    case 1:
                        offerName = Localization.Get("text_141");
                        break;
                    case 2:
                        offerName = Localization.Get("text_142");
                        break;
                    case 3:
                        offerName = Localization.Get("text_143");
                        break;
                    case 4:
                        offerName = Localization.Get("text_144");
                        break;
                }

                BecomeOfferwallAds.Instance.SendRetention(offerName);
            }

            GameObject gui = caller as GameObject;
            gifticonMessage(gui);
        }
    }

    private void noBuyGifticon(bool bOK, object caller) {
        if (bOK) {
            GameObject gui = caller as GameObject;
            gifticonMessage(gui);
        }
    }

    public IEnumerator StartLoad() {
        // Each pass reads one row. The loop only leaves through yield break, when input is needed
        // or the rows run out.
        while (true) {
            Debug.LogError(talkNo + " / " + talkList.Count);
            // Past the last row the talk is over; in event mode this also marks the event talk
            // done, so DelayOpenPopup ends the day instead of starting it again.
            if (talkNo > talkList.Count - 1) {
                talkEndFlag = true;

                if (talkEventFlag) {
                    talkEventEndFlag = true;
                }

                StartCoroutine(DelayOpenPopup());
                yield break;
            }

            // getTalkDataRow advances talkNo by one for any row in range and returns null for a
            // row on another branch, so the loop moves on to the next row.
            talkData = getTalkDataRow(talkNo);

            if (talkData != null) {
                // Type 2 is a choice. The event version fills two tag-only buttons, the normal one
                // fills three buttons with points and tags, and then playback waits for a click.
                if (talkData.type == 2) {
                    if (talkEventFlag) {
                        talkEventBtn[0].transform.Find("txt").GetComponent<UILabel>().text = talkData.select1_message;
                        talkEventBtn[0].transform.Find("tag").GetComponent<UILabel>().text = talkData.select1_tag.ToString();

                        talkEventBtn[1].transform.Find("txt").GetComponent<UILabel>().text = talkData.select2_message;
                        talkEventBtn[1].transform.Find("tag").GetComponent<UILabel>().text = talkData.select2_tag.ToString();

                        talkEventChoiceGroup.SetActive(true);
                        nextTalkBtn.SetActive(false);
                    } else {
                        resetChoiceUISprite();

                        talkBtn[0].transform.Find("txt").GetComponent<UILabel>().text = talkData.select1_message;
                        talkBtn[0].transform.Find("point").GetComponent<UILabel>().text = talkData.select1_point.ToString();
                        talkBtn[0].transform.Find("tag").GetComponent<UILabel>().text = talkData.select1_tag.ToString();

                        talkBtn[1].transform.Find("txt").GetComponent<UILabel>().text = talkData.select2_message;
                        talkBtn[1].transform.Find("point").GetComponent<UILabel>().text = talkData.select2_point.ToString();
                        talkBtn[1].transform.Find("tag").GetComponent<UILabel>().text = talkData.select2_tag.ToString();

                        talkBtn[2].transform.Find("txt").GetComponent<UILabel>().text = talkData.select3_message;
                        talkBtn[2].transform.Find("point").GetComponent<UILabel>().text = talkData.select3_point.ToString();
                        talkBtn[2].transform.Find("tag").GetComponent<UILabel>().text = talkData.select3_tag.ToString();

                        choiceGroup.SetActive(true);
                        nextTalkBtn.SetActive(false);

                        // Keeps the last positive top_point, used by changeBtnImg when the answer
                        // item is owned.
                        if(talkData.top_point > 0){
                            changeBtnNo = talkData.top_point;
                        }
                    }

                    yield break;
                } else if (talkData.type == 3) {//선물하기
                    talkEventChoiceGroup.SetActive(false);

                    // Player rows post the gift bubble after 1.5 seconds and carry on; girl rows
                    // post the photo bubble and wait for the photo or save button.
                    if (talkData.name.Equals("0")) {
                        gifticonTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkData.message;

                        yield return new WaitForSeconds(1.5f);

                        talkAddReflush(gifticonTalk);
                    } else {
                        girlTalkPhoto.transform.Find("profile").GetComponent<UISprite>().spriteName = talkData.character;
                        girlTalkPhoto.transform.Find("name").GetComponent<UILabel>().text = talkData.name;

                        string imageName = "bg_p16_4_self_" + (girlNo + 1);
                        girlTalkPhoto.transform.Find("photo").GetComponent<UISprite>().spriteName = imageName;
                        // Points the photo's click receivers at this object so their clicks reach
                        // OnClick as "photo" and "save_btn".
                        girlTalkPhoto.transform.Find("photo").GetComponent<ClickEventReceiver>().Reciver = gameObject;
						girlTalkPhoto.transform.Find("save_btn").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                        talkAddReflush(girlTalkPhoto);
                        nextTalkBtn.SetActive(false);

                        yield break;
                    }
                } else {
                    choiceGroup.SetActive(false);
                    talkEventChoiceGroup.SetActive(false);

                    // A player line is only staged in myTalk; the next-talk click posts it and
                    // resumes.
                    if (talkData.name.Equals("0")) {
                        myTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkData.message;
                        nextTalkBtn.SetActive(true);
                        yield break;
                    } else {
                        girlTalk.transform.Find("profile").GetComponent<UISprite>().spriteName = talkData.character;

                        girlTalk.transform.Find("name").GetComponent<UILabel>().text = talkData.name;
                        girlTalk.transform.Find("txt_bg").Find("txt").GetComponent<UILabel>().text = talkData.message;
                        nextTalkBtn.SetActive(false);

                        // The girl's line appears 1.5 seconds after the previous bubble, then the
                        // loop reads the next row.
                        yield return new WaitForSeconds(1.5f);

                        talkAddReflush(girlTalk);
                    }
                }
            }
        }
    }

    private IEnumerator DelayOpenPopup() {
        yield return new WaitForSeconds(2);

        // On day 24 the event talk is switched on.
        if (dayNo == 24) {
            talkEventFlag = true;

            int myPoint = Prefs.getPrefsInt(Prefs.CHARM_SCORE);

            if (myPoint >= 30) {
                talkEventFlag = true;
            }
        }

        // talkEventEndFlag is set once the event rows run out, so the second time through this
        // ends the day instead.
        if (talkEventFlag && !talkEventEndFlag) {
            yield return StartCoroutine(MonoSingleton<Main>.Instance.fadeIn(null, 0.5f));

            // Resets the talk state so the event rows play from row 0 on an empty panel.
            changeBtnNo = 0;
            talkEndFlag = false;
            thursdayFlag = false;
            tagNo = 0;
            talkNo = 0;
            talkList = null;
            talkData = null;
            talkBasePositionY = 0.0f;
            revisionY = 0.0f;
            talkBase.GetComponent<UIPanel>().transform.localPosition = new Vector3(0, -135f, 0);
            talkBase.GetComponent<UIPanel>().clipOffset = new Vector2(0, -11);

            talkList = ClassSingleton<DataPaser>.Instance.getTalkData(girlNo + 1, dayNo, talkEventFlag);

            nextTalkBtn.SetActive(false);
            // The list includes talkBase itself, which the name check keeps; every cloned bubble
            // below it is destroyed.
            Transform[] childrenObjects = talkBase.GetComponentsInChildren<Transform>();
            for (int i = 0; i < childrenObjects.Length; ++i) {
                if (!talkBase.name.Equals(childrenObjects[i].gameObject.name)) {
                    Destroy(childrenObjects[i].gameObject);
                }
            }

            yield return StartCoroutine(MonoSingleton<Main>.Instance.fadeOut(null, 0.5f));

            StartCoroutine(StartLoad());
        } else {
            string endMessage = Localization.Get("text_145");

            if (thursdayFlag) {
                endMessage = Localization.Get("text_146");
            }

            // Confirming the notice runs goRoom.
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", endMessage, goRoom, null, false);
        }
    }

    private int findTalkNo() {
        // Returns 0 when no row carries tagNo.
        int no = 0;

        for (int i = 0; i < talkList.Count; i++) {
            if (tagNo == talkList[i].tag) {
                no = i;
                break;
            }
        }

        return no;
    }

    private TalkData getTalkDataRow(int no) {
        TalkData td = null;

        // Only the row at index no is examined. A tag 0 row puts the player back on the shared
        // line; e.g. with tagNo 7, a row tagged 3 returns null, and a row tagged 0 is returned
        // with tagNo reset to 0.
        for (int i = 0; i < talkList.Count; i++) {
            if (i == no) {
                if (talkList[i].tag == 0) {
                    tagNo = 0;
                }

                talkNo++;

                if (tagNo == talkList[i].tag) {
                    td = talkList[i];
                    break;
                }
            }
        }

        return td;
    }

    private void resetChoiceUISprite() {
        // Clears any highlight left by changeBtnImg before new choices are shown.
        for (int i = 0; i < talkBtn.Length; i++) {
            talkBtn[i].GetComponent<UISprite>().spriteName = "btn_p7_2";
            talkBtn[i].GetComponent<UIButton>().normalSprite = "btn_p7_2";
        }
    }

    private void changeBtnImg() {
        // changeBtnNo is one-based, so 2 highlights talkBtn[1].
        talkBtn[changeBtnNo - 1].GetComponent<UISprite>().spriteName = "btn_p7_4";
        talkBtn[changeBtnNo - 1].GetComponent<UIButton>().normalSprite = "btn_p7_4";
    }

    /* 여캐 자신 일러스트 */
    public void fullSelfPhotoOpen() {
        // Set before the tween so that Talk_Heart treats this tween's end as the opening one and
        // hides the talk UI.
        illust_ani = true;
        BecomeAdPlugin.Instance.hideBanner();

        TweenAlpha ta = ClassSingleton<TweenScript>.Instance.setTweenAlpha(selfIllust, 0.1f, 1f * 1.5f, 0f, 1f);
        EventDelegate ed = ClassSingleton<TweenScript>.Instance.setEventDelegate(selfIllust, gameObject.GetComponent<Talk_Heart>(), "animationEnd");

        EventDelegate.Add(ta.onFinished, ed);

        selfIllust.SetActive(true);

        // e.g. girlNo 0 loads "illust_self_1".
        string objectName = Strings.sbBuilder().AppendFormat("illust_self_{0}", girlNo + 1).ToString();

        selfIllust.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<Main>.Instance.getPhotoSprite(objectName);
    }

    private void talkAddReflush(GameObject talk) {
        // Only bubble templates whose name contains "_girl" play the message sound.
        if (talk.name.Contains("_girl")) {
            MonoSingleton<Main>.Instance.playEffect("e_kakao", false, 0f, 0f);
        }

        // Default spacing; photo and gift bubbles are taller. A photo bubble gets 230 with
        // revisionY 100 and the next bubble 230 with -100, so the panel moves 330 then 130, 460 in
        // all, matching the 460 the two bubbles moved down. The gift pair likewise gives 280 and
        // 90 against 180 and 190.
        float addValue = 140f;

        if (girlPhotoFlag) {
            girlPhotoFlag = false;
            addValue = 230f;
            revisionY = -(addValue - 130);
        } else if (gifticonFlag) {
            gifticonFlag = false;
            addValue = 190f;
            revisionY = -(addValue - 90);
        } else {
            if ("talk_girl_photo".Equals(talk.name)) {
                girlPhotoFlag = true;
                addValue = 230f;
                revisionY = (addValue - 130);
            } else if ("talk_gifticon".Equals(talk.name)) {
                gifticonFlag = true;
                addValue = 180f;
                revisionY = 100f;
            }
        }

        talkBasePositionY -= addValue;

        // Clones the template, so the same template object is reused for every later bubble.
        GameObject record = GameObject.Instantiate(talk) as GameObject;

        record.transform.parent = talkBase.transform;
        record.transform.localPosition = new Vector3(0, talkBasePositionY, 0.0f);
        record.transform.localScale = new Vector3(1, 1, 1);

        Vector3 panelPosition = talkBase.GetComponent<UIPanel>().transform.localPosition;
        Vector2 clipOffset = talkBase.GetComponent<UIPanel>().clipOffset;

        // Raising the panel and lowering the clip offset by the same amount keeps the newest
        // bubble in view.
        talkBase.GetComponent<UIPanel>().transform.localPosition = new Vector3(0, (panelPosition.y + addValue + revisionY), 0);
        talkBase.GetComponent<UIPanel>().clipOffset = new Vector2(0, (clipOffset.y - addValue - revisionY));

        if (revisionY != 0) {
            revisionY = 0;
        }
    }

    private void goRoom(bool bOK, object caller) {
        // mPoint reaches the charm scores only here; until then the points live in the saved
        // choice keys, which checkChoiceKey adds back on a restart.
        int cScore = Prefs.getPrefsInt(Prefs.CHARM_SCORE);

        Prefs.setPrefsInt(Prefs.CHARM_SCORE, (cScore + mPoint));

        int iScore = Prefs.getPrefsInt(Prefs.INIT_CHARM_SCORE);

        Prefs.setPrefsInt(Prefs.INIT_CHARM_SCORE, (iScore + mPoint));
        Prefs.setPrefsInt(Prefs.PLAY_DAY, (dayNo + 1));
        Prefs.setPrefsInt(Prefs.PLAY_STEP, 1);

        // Clearing these keys makes the next day's talk start from row 0 with no gift paid.
        PlayerPrefs.DeleteKey(Prefs.TALK_CHOICE_1_KEY);
        PlayerPrefs.DeleteKey(Prefs.TALK_CHOICE_2_KEY);

        PlayerPrefs.DeleteKey(Prefs.TALK_GIFT_KEY);

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "scene_home");
    }
}
