/*
 * Starts a coupon check through the CouponManager singleton once the network is reachable and
 * CouponID has a user ID, then handles the result. OnReward grants each reward by its type, and
 * OnFailed logs the description and code. Both paths end with closePopup. Handlers are subscribed
 * in OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class RewardSample : MonoBehaviour {
	private void OnEnable() {
		MonoSingleton<CouponManager>.Instance.OnReward += getReward;
		MonoSingleton<CouponManager>.Instance.OnFailed += Onfailed;
	}

	private void OnDisable() {
		if(MonoSingleton<CouponManager>.Instance != null) {
			MonoSingleton<CouponManager>.Instance.OnReward -= getReward;
			MonoSingleton<CouponManager>.Instance.OnFailed -= Onfailed;
		}
	}

	public void checkCoupon(string code) {
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			// A null or empty user ID logs a failure message without calling CouponManager.
			if(CouponID.Instance.UserID != null && CouponID.Instance.UserID != string.Empty) {
				MonoSingleton<CouponManager>.Instance.CouponCheck(code);
			}
			else {
				Debug.Log("통신이 실패 하였습니다. 잠시 후 다시 시도해 주세요.");
			}
		}
		else {
			Debug.Log("네트워크 환경이 원활하지 않습니다.");
		}
	}

	/// <summary>
	/// Grants the rewards in array order, then closes the popup once, after all of them.
	/// </summary>
	void getReward(CouponServerData.Reward[] rewards) {
		for(int i=0; i<rewards.Length; i++) {
			getReward(rewards[i]);
		}
		closePopup();
	}

	#region 정산참고용
	void getReward(CouponServerData.Reward reward) {
		int compIdx = reward.compIdx;
		string itemID = string.Empty;
		int gold = 0;

		// For example, compIdx 0 with compCnt 500 grants 500 gold. compIdx 1 grants a fixed item
		// plus 2000 gold and ignores compCnt. Any other value grants nothing.
		switch(compIdx) {
			case 0:
			gold = reward.compCnt;
			getGold(gold);
			Debug.Log(string.Format("{0} 엽전을 획득했습니다.", gold));
			break;

			case 1:
			itemID = "100024"; //itemList.itemID
			gold = 2000;
			getItem(itemID);
			getGold(gold);
			Debug.Log(string.Format("축하합니다!\n보상이 지급되었습니다.\ngold : {0} item : {1}", gold, itemID));
			break;
		}
	}
	#endregion

	/// <summary>
	/// The message puts the description first, then the code in parentheses on the next line.
	/// </summary>
	void Onfailed(string code, string des) {
		string msg = string.Format("{0}\n({1})", des, code);
		Debug.Log(msg);
		closePopup();
	}

	#region 정산참고용
	void getGold(int gold) {
		Debug.Log("골드 지급 : "+gold);
	}

	void getItem(string itemID) {
		Debug.Log("아이템 지급 : " + itemID);
	}
	#endregion

	void closePopup() {
		Debug.Log("close");
	}
}
