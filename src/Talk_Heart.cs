/*
 * Receives tween-end callbacks for the talk screen. It hides the heart after its tween and resets
 * that tween. On animationEnd it moves the black cover and the self illustration through two
 * stages each, switching the talk UI off or on and resuming Talk_Event.StartLoad when the last
 * stage finishes.
 */
using UnityEngine;


public class Talk_Heart : MonoBehaviour {
    public Talk_Event talkEvent;
    public GameObject heart;
    public GameObject talkBase;
    public GameObject talkBtnGroup;
    public GameObject illustTitleBtn;

    public bool BG_ani = true;

    public void resetTweenPosition() {
        heart.GetComponent<TweenPosition>().ResetToBeginning();
    }

    public void resetTweenAlpha() {
        heart.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    public void heartTweenEnd() {
        heart.SetActive(false);
    }

    public void animationEnd(GameObject _gameObject) {
        if ("black".Equals(_gameObject.name)) {
            Debug.LogError("BG_ani : " + BG_ani);
            // The first call fades the cover and clears BG_ani; the next call hides it and starts
            // the talk.
            if (BG_ani) {
                BG_ani = false;
                ClassSingleton<TweenScript>.Instance.setTweenAlpha(_gameObject, 0.1f, 1f, 1f, 0f);
            } else {
                _gameObject.SetActive(false);
                StartCoroutine(talkEvent.StartLoad());
            }
        } else if ("self_illust".Equals(_gameObject.name)) {
            // illust_ani is set true by fullSelfPhotoOpen and false here, so the opening pass
            // hides the talk UI and the closing pass restores it.
            if (Talk_Event.illust_ani) {
                Talk_Event.illust_ani = false;

                talkBase.SetActive(false);
                talkBtnGroup.SetActive(false);
                illustTitleBtn.SetActive(true);
            } else {
				BecomeAdPlugin.Instance.showBannerInGame(true,false);
                talkBase.SetActive(true);
                talkBtnGroup.SetActive(true);
                illustTitleBtn.SetActive(false);
                // Started on this component, so the coroutine runs on this object while using
                // Talk_Event's state.
                StartCoroutine(talkEvent.StartLoad());
            }
        }
    }
}
