/*
 * Redeems a coupon code with a remote service in three chained HTTP steps: a check, a use, then a
 * confirmation. CouponCheck starts the chain. Each accepted step starts the next one: the use step
 * runs only after the check answered "NUC" or "CTBU", and the confirmation runs only after the use
 * step answered "Y". Each step has its own success flag, last parsed response and retry counter,
 * all reset before its first attempt. Each step's finally block sends the same request again until
 * its counter reaches retryTime. OnReward fires when the use step succeeds, and OnFailed reports a
 * step that ran out of retries.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class CouponManager : MonoSingleton<CouponManager> {
	/// <summary>
	/// Retries allowed per step after the first attempt. With 3, a step runs at most four times:
	/// the counter goes 0, 1, 2, 3, and then the step gives up.
	/// </summary>
	public int retryTime = 3;

	/// <summary>
	/// Receives the reward list parsed from the check response, not from the use response.
	/// </summary>
	public System.Action<CouponServerData.Reward[]> OnReward;
	/// <summary>
	/// Gets the server's code and description from the failing step's last parsed response, or
	/// "ConnectionError" and a fixed message when no response of that step was ever parsed.
	/// </summary>
	public System.Action<string, string> OnFailed;

	#region CouponCheck
	bool CouponCheckSuccess;
	/// <summary>
	/// Last parsed check response. It is kept even when its code is rejected, so OnFailed can
	/// report that code once the retries end.
	/// </summary>
	JSONObject CouponCheckJson;
	int CouponCheckRetry;
	#endregion
	#region useCoupon
	bool useCouponSuccess;
	JSONObject useCouponJson;
	int useCouponRetry;
	#endregion
	#region confirmCoupon
	bool confirmCouponSuccess;
	JSONObject confirmCouponJson;
	int confirmCouponRetry;
	#endregion

	/// <summary>
	/// The code is URL-escaped once here, and that escaped form is carried through every later step
	/// and retry. Without a user ID, it asks CouponID to fetch one and re-enters with the raw code.
	/// An empty package name stops with only a log. StopAllCoroutines ends any earlier chain on
	/// this component before the new check starts.
	/// </summary>
	public void CouponCheck(string code) {
		string escapeCode = WWW.EscapeURL(code);
		if(CouponID.Instance.packageName != string.Empty) {
			if(CouponID.Instance.UserID != string.Empty) {
				MonoSingleton<CouponManager>.Instance.CouponCheckSuccess = false;
				MonoSingleton<CouponManager>.Instance.CouponCheckJson = null;
				MonoSingleton<CouponManager>.Instance.CouponCheckRetry = 0;

				StopAllCoroutines();
				StartCoroutine(CouponCheck_process(escapeCode));
			}
			else {
				CouponID.Instance.getUserID(() => { CouponCheck(code); });
			}
		}
		else {
			Debug.LogError("CouponManager CouponCheck error. Empty package name.");
		}
	}

	IEnumerator CouponCheck_process(string code) {
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

		string url = string.Format("http://coupon.example/coupon/couponUs/excuteChkCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}", userId, packageName, code);

		// Every early yield break below lands in finally with the success flag still false, so
		// network errors, null text and unparsed bodies all count as a failed attempt and are
		// retried.
		try {
			WWW www = new WWW(url);

			yield return www;
			if(www.error != null) {
				Debug.Log("www error:" + www.error);
				yield break;
			}
			if (www.text == null) {
				Debug.Log("null text");
				yield break;
			}

			string result = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(result);
			if(json == null) {
				Debug.Log("Failed Result:" + result);
				yield break;
			}

			CouponCheckJson = json;

			// Only "NUC" and "CTBU" are accepted, and both go on to the use step with rewards
			// parsed from this check response. Any other code leaves the flag false and is
			// retried.
			switch(json["code"].str) {
				case "NUC": {
					CouponCheckSuccess = true;
					useCoupon(code, new CouponServerData(json));
					break;
				}
				case "CTBU": {
					CouponCheckSuccess = true;
					useCoupon(code, new CouponServerData(json));
					break;
				}
			}
		}
		finally {
			// Runs after every attempt, whether it ended by yield break or normally. Each retry is
			// a fresh coroutine; the current one ends here.
			if(!CouponCheckSuccess) {
				if(CouponCheckRetry < retryTime) {
					MonoSingleton<CouponManager>.Instance.CouponCheckRetry++;
					StartCoroutine(CouponCheck_process(code));
				}
				else {
					Debug.LogError("CouponManager CouponCheck. over retry");
					if(OnFailed != null) {
						if(CouponCheckJson != null) {
							OnFailed.Invoke(CouponCheckJson["code"].str, CouponCheckJson["desc"].str);
						}
						else {
							OnFailed.Invoke("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the use-step state, then starts that step only if the check response carried a data
	/// list. Otherwise the chain stops with a log, and OnFailed is not called.
	/// </summary>
	void useCoupon(string code, CouponServerData rewardData) {
		MonoSingleton<CouponManager>.Instance.useCouponSuccess = false;
		MonoSingleton<CouponManager>.Instance.useCouponJson = null;
		MonoSingleton<CouponManager>.Instance.useCouponRetry = 0;

		if(rewardData.data != null) {
			StartCoroutine(useCoupon_process(code, rewardData));
		}
		else {
			Debug.LogError("CouponManager useCoupon. rewardData.data is null");
		}
	}

	IEnumerator useCoupon_process(string code, CouponServerData rewardData) {
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

		string url = string.Format("http://coupon.example/coupon/couponUs/excuteUseCoupon.ctv?userId={0}&packageNm={1}&couponNum={2}&certFlag=Y", userId, packageName, code);

		try {
			WWW www = new WWW(url);

			yield return www;
			if(www.error != null) {
				Debug.Log("www error:" + www.error);
				yield break;
			}
			if(www.text == null) {
				Debug.Log("null text");
				yield break;
			}

			string result = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(result);

			if(json == null) {
				Debug.Log("Failed Result:" + result);
				yield break;
			}

			useCouponJson = json;

			// "Y" is the only accepted code. Rewards go to OnReward before the confirmation
			// starts, and an empty reward array still counts as success and still confirms.
			switch(json["code"].str) {
				case "Y": {
					if(rewardData.data.Length > 0) {
						if(OnReward != null) {
							OnReward.Invoke(rewardData.data);
						}
					}
					else {
						Debug.LogError("CouponManager useCoupon_process. empty rewardData.data");
					}
					confirmCoupon(code);
					useCouponSuccess = true;
					break;
				}
			}
		}
		finally {
			// Same retry pattern as the check step, with useCouponRetry counting attempts.
			if(!useCouponSuccess) {
				if(useCouponRetry < retryTime) {
					useCouponRetry++;
					StartCoroutine(useCoupon_process(code, rewardData));
				}
				else {
					Debug.LogError("CouponManager useCoupon. over retry");
					if(OnFailed != null) {
						if(useCouponJson != null) {
							OnFailed.Invoke(useCouponJson["code"].str, useCouponJson["desc"].str);
						}
						else {
							OnFailed.Invoke("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the last step. No callback reports its success, only a log line, but OnFailed is
	/// still called if every attempt fails.
	/// </summary>
	void confirmCoupon(string code) {
		MonoSingleton<CouponManager>.Instance.confirmCouponSuccess = false;
		MonoSingleton<CouponManager>.Instance.confirmCouponJson = null;
		MonoSingleton<CouponManager>.Instance.confirmCouponRetry = 0;

		StartCoroutine(confirmCoupon_process(code));
	}

	IEnumerator confirmCoupon_process(string code) {
		string userId = CouponID.Instance.UserID;
		string packageName = CouponID.Instance.packageName;

		string url = string.Format("http://coupon.example/coupon/couponUs/excuteUseCouponConf.ctv?userId={0}&packageNm={1}&couponNum={2}", userId, packageName, code);

		try {
			WWW www = new WWW(url);

			yield return www;

			if(www.error != null) {
				Debug.Log("www error:" + www.error);
				yield break;
			}
			if(www.text == null) {
				Debug.Log("null text");
				yield break;
			}

			string result = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(result);
			if(json == null) {
				Debug.Log("Failed Result:" + result);
				yield break;
			}

			confirmCouponJson = json;

			switch(json["code"].str) {
				case "Y": {
					Debug.Log("CouponManager confirmCoupon. Y : 성공 하였습니다.");
					confirmCouponSuccess = true;
					break;
				}
			}
		}
		finally {
			if(!confirmCouponSuccess) {
				if(confirmCouponRetry < retryTime) {
					confirmCouponRetry++;
					StartCoroutine(confirmCoupon_process(code));
				}
				else {
					Debug.LogError("CouponManager confirmCoupon. over retry");
					if(OnFailed != null) {
						if(confirmCouponJson != null) {
							OnFailed.Invoke(confirmCouponJson["code"].str, confirmCouponJson["desc"].str);
						}
						else {
							OnFailed.Invoke("ConnectionError", "통신 중 오류가 발생했습니다.");
						}
					}
				}
			}
		}
	}
}
