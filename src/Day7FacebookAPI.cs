/*
 * Runs a like-for-reward flow through the device browser. OpenDay7FacebookAPI creates a fresh auth
 * key and opens an external page that carries it. When the app next resumes, OnApplicationPause
 * queries the server with the same key; a "310000" answer fires OnReward and then starts a
 * confirmation call. Each call retries up to retryTime extra times, and a confirmed "310000"
 * clears the key so later resumes do nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class Day7FacebookAPI : MonoBehaviour {
	static Day7FacebookAPI _instance;
	/// <summary>
	/// Looked up from the scene on first access and cached. It stays null if no such component
	/// exists.
	/// </summary>
	public static Day7FacebookAPI Instance {
		get {
			if(_instance == null) {
				_instance = (Day7FacebookAPI)FindObjectOfType(typeof(Day7FacebookAPI));
			}
			return _instance;
		}
	}

	private string API_URL = "http://ad.example/facebook/like";
	private string API_OPEN_URL = "likeDay7ClickView.ctv";
	private string API_GET_LIKE = "excuteGetLike.ctv";
	private string API_CONF_LIKE = "excuteConfLike.ctv";

	private string apiAuthKey = string.Empty;
	private int retryTime = 3;	

	/// <summary>
	/// Set when the external page opens and cleared on the first resume after that, so only one
	/// check runs per opening.
	/// </summary>
	private bool apiOpenUrlFlag = false;
	public Action OnReward;	

	bool getLikeEndFlag = false;
	int getRetryCount = 0;
		
	bool confLikeEndFlag = false;
	int confRetryCount = 0;

	void OnApplicationPause(bool pause) {
		if(pause == true) {
		}
		else {
			// Only the resume after an opening starts a check; a pause itself does nothing.
			if(apiOpenUrlFlag == true) {
				apiOpenUrlFlag = false;

			   // call api getLike
			   if(!string.Empty.Equals(apiAuthKey)) {
					StartCoroutine(FacebookGetLike());
				}
			}
		}	
	}

	/**
	* @brief : 페이스북 API 호출(Null)
	*/
	public void OpenDay7FacebookAPI() {
		// A new GUID for each opening ties the server's record to this request. Flags and counters
		// are reset so both calls get their full retry budget again.
		apiAuthKey = System.Guid.NewGuid().ToString();
		apiOpenUrlFlag = true;
		getLikeEndFlag = confLikeEndFlag = false;
		getRetryCount = confRetryCount = 0;
        Application.OpenURL(string.Format("{0}/{1}?authKey={2}&lang={3}", API_URL, API_OPEN_URL, apiAuthKey, PelraRaPlugin.Instance.language));
    }

	/**
	* @brief : 좋아요 체크(API Serve)
	*/
	IEnumerator FacebookGetLike() {

		string url = string.Format("{0}/{1}?authKey={2}", API_URL, API_GET_LIKE, apiAuthKey);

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

			// Only "310000" ends the retries. The other listed codes are only logged, and like any
			// unlisted code or network error they leave the end flag false, so finally tries
			// again.
			switch(json["code"].str) {
				case "310000": {
					// The reward fires before the confirmation, and a later failed confirmation
					// does not take it back.
					getLikeEndFlag = true;
					// Reward
					if(OnReward != null) {
						OnReward();
					}

					// call api confLike
					StartCoroutine(FacebookConfLike());

					break;
				}
				case "300000": {
					Debug.LogError("GetLike Fail : Search Fail!");
					break;
				}
				case "300200": {
					Debug.LogError("GetLike Fail : AuthKey Fail!");
					break;
				}
				case "300202": {
					Debug.LogError("GetLike Fail : Like Button Click Fail!");
					break;
				}
			}
		}
		finally {
			if(!getLikeEndFlag) {
				if(getRetryCount < retryTime) {
					getRetryCount++;
					StartCoroutine(FacebookGetLike());
				}
				else {
					Debug.LogError("over retry");
				}
			}
		}
	}

	/**
	* @brief : Confirm 좋아요(API Serve)
	*/
	IEnumerator FacebookConfLike() {
		string url = string.Format("{0}/{1}?authKey={2}", API_URL, API_CONF_LIKE, apiAuthKey);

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

			switch(json["code"].str) {
				case "310000": {
					confLikeEndFlag = true;
					// Emptying the key makes the resume handler skip further checks until the next
					// opening.
					apiAuthKey = string.Empty;
					break;
				}
				case "300000": {
					Debug.LogError("ConfLike Fail : Search Fail!");
					break;
				}
				case "300200": {
					Debug.LogError("ConfLike Fail : AuthKey Fail!");
					break;
				}
				case "300202": {
					Debug.LogError("ConfLike Fail : Like Button Click Fail!");
					break;
				}
			}
		}
		finally {
			// With retryTime 3, each call runs at most four times before logging "over retry". No
			// callback reports this failure.
			if(!confLikeEndFlag) {
				if(confRetryCount < retryTime) {
					confRetryCount++;
					StartCoroutine(FacebookConfLike());
				}
				else {
					Debug.LogError("over retry");
				}
			}
		}
	}
}
