/*
 * Drives the gold shop popup. On enable it shows or hides the free-reward group depending on the
 * ad plugin, and lifts a video-ad cap once it has expired. On click it routes each button by name:
 * the three buy buttons are told apart by their parent's name and mapped through buyCash to in-app
 * product ids. The free video button checks the stored watch count before offering an ad through a
 * confirm popup, and every click ends by setting HomeSceneManager.clickItem.
 */
using UnityEngine;

using System;
using SA.Common.Pattern;

public class Buy_Gold_Event : EventManager {
    public GameObject freeGroup;

    void OnEnable() {
        if (Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd()) {
            freeGroup.SetActive(true);
            
        } else {
            freeGroup.SetActive(false);
        }

        // Runs on every enable, so an expired cap is cleared before checkUnityAdCount is consulted
        // on the next click.
        removeUnityAdKey();
    }

    public override void OnClick(GameObject gui) {
        if (gui.name.Equals("buy_btn")) {
            string btnParentName = gui.transform.parent.name;

            if ("item1".Equals(btnParentName)) {//3300//gold_glo_3300
                buyCash(0);
            } else if ("item2".Equals(btnParentName)) {
                buyCash(1);
            } else if ("item3".Equals(btnParentName)) {
                buyCash(2);
            }
        } else if (gui.name.Equals("free1")) {//무료패키지 오퍼월
            BecomeOfferwallAds.Instance.ShowOfferwall4();
        } else if (gui.name.Equals("free2")) {//영상 무료충전
            // At ten or more stored views the player only gets the refusal notice; below that,
            // confirming the notice leads to goUnityAd.
            if (checkUnityAdCount()) {
                string message = Localization.Get("text_134");
                iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, goUnityAd, null, true);
            } else {
                string message = Localization.Get("text_135");
                iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, null, null, false);
            }
        }
        HomeSceneManager.clickItem = true;
    }

    void goUnityAd(bool bOK, object caller) {
        // bOK is false when the notice is dismissed, so no ad is shown then.
        if (bOK) {
            MonoSingleton<Day7VideoAdManager>.Instance.ShowVideoAd();
        }
    }

    void buyCash(int cashItem) {//0-gold_glo_3300,1-gold_glo_5500,2-gold_glo_8800
        string shopItemName = string.Empty;

        // Only 0, 1 and 2 map to a product id; any other value leaves the id empty.
        switch (cashItem) {
            case 0:
                shopItemName = "gold_glo_3300";
                break;
            case 1:
                shopItemName = "gold_glo_5500";
                break;
            case 2:
                shopItemName = "gold_glo_8800";
                break;
        }

        Singleton<BecomeInappManager>.Instance.InappPurchase(shopItemName);
    }

    bool checkUnityAdCount() {
        int cnt = Prefs.getPrefsInt(Prefs.UNITY_AD_COUNT);

        // Example: a stored count of 9 returns true and allows one more view, while 10 returns
        // false.
        if (cnt < 10) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// The count key is deleted only once the stored time is earlier than the server time, which
    /// lets a capped player watch videos again. The device clock stands in while no server time
    /// has been received.
    /// </summary>
    void removeUnityAdKey() {
        int cnt = Prefs.getPrefsInt(Prefs.UNITY_AD_COUNT);

        if (cnt >= 10) {
            string time = Prefs.getPrefsString(Prefs.UNITY_AD_TIME);
            DateTime serverDate = string.Empty.Equals(Main.serverTime) ? DateTime.Now : DateTime.Parse(Main.serverTime);
            DateTime storedDate = DateTime.Parse(time);
            // Negative when the stored time is before the server time; a stored time five minutes
            // earlier gives -300 seconds, which clears the count.
            TimeSpan interval = storedDate - serverDate;

            if (interval.TotalSeconds < 0) {
                PlayerPrefs.DeleteKey(Prefs.UNITY_AD_COUNT);
            }
        }
    }
}
