/*
 * Sells the answer item one girl at a time. A button named price_btn_N buys slot N for
 * Strings.MEN_ITME_GOLD[2][N], deducts the gold and stores a flag keyed by Prefs.MEN_ITEM, 2 and
 * N, the same key Talk_Event checks on its answer button. checkItemBuy then swaps each bought
 * slot's first sibling for its lock object, both on enable and after a purchase.
 */
using UnityEngine;

using System;

public class Popup_Shop_Answer : EventManager {
    public GameObject[] lockObject;

    private Talk_Event talk_event;

    void OnEnable() {
        // Needs an active object named "scene_talk" so the talk screen's gold label can be
        // refreshed after a purchase.
        talk_event = GameObject.Find("scene_talk").GetComponent<Talk_Event>();
        checkItemBuy();
    }

    public override void OnClick(GameObject gui) {
        if (gui.name.IndexOf("price_btn") >= 0) {
            // "price_btn_3" splits into "price", "btn" and "3", giving slot 3.
            int no = int.Parse(gui.name.Split('_')[2]);
            buyAnswer(no);
        }
    }

    void buyAnswer(int girlNo) {
        int price = Strings.MEN_ITME_GOLD[2][girlNo];

        if (Prefs.getPrefsGold() < price) {
            string message = Localization.Get("text_78");
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, MonoSingleton<Main>.Instance.goldFailOpenOfferwall, null, false);
            return;
        }

        MonoSingleton<Main>.Instance.playEffect("e_buy_answer", false, 0f, 0f);

        Prefs.setPrefsGold(-price);
        talk_event.viewGoldUI();

        string buyKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 2, girlNo).ToString();
        Prefs.setPrefsBoolean(buyKey, true);
        checkItemBuy();
    }

    void goGoldShop(bool bOK, object caller) {
        iGoSingleTone<Popup>.Instance.ClosPopUP(false);
        iGoSingleTone<Popup>.Instance.OpenPopUP("buyGold", null, null, null, false);
    }

    void checkItemBuy() {
        for (int i = 0; i < lockObject.Length; i++) {
            string buyKey = Strings.sbBuilder().AppendFormat("{0}_{1}_{2}", Prefs.MEN_ITEM, 2, i).ToString();

            // Bought slots are switched over; slots never bought are left as they are, not reset.
            if (Prefs.getPrefsBoolean(buyKey)) {
                lockObject[i].transform.parent.GetChild(0).gameObject.SetActive(false);
                lockObject[i].SetActive(true);
            }
        }
    }
}
