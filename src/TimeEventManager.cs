/*
 * Fetches the events active for this user and app, passes each one to OnHasEvent, and then
 * confirms each one with the server. CheckEvent resets state and starts CheckEvent_Process. On
 * success, Reward_Process walks the events one per frame, and ConfirmEvent starts a confirmation
 * for each event, whose retry count lives in confirmTryDict keyed by its URL. The check and every
 * confirmation each retry up to retryTime extra times and raise OnConnectionFailed when they run
 * out.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class TimeEventManager : MonoSingleton<TimeEventManager> {
	public int retryTime = 3;
	public System.Action<DataServerEvent> OnHasEvent;
	public event UnityEngine.Events.UnityAction OnConnectionFailed;

	/// <summary>
	/// Pending confirmations: the key is the confirmation URL and the value is the retries so far.
	/// An entry is removed on success or when its retries run out.
	/// </summary>
	Dictionary<string, int> confirmTryDict = new Dictionary<string, int>(); 

	bool checkSuccess;
	int checkRetry;

	/// <summary>
	/// Without a user ID, it waits for CouponID to supply one and re-enters. An empty package name
	/// stops with only a log. StopAllCoroutines also ends any confirmations still pending from an
	/// earlier check.
	/// </summary>
	public void CheckEvent() {
		if(CouponID.Instance.packageName != string.Empty) {
			if(CouponID.Instance.UserID != null) {
				string url = string.Format("http://event.example/eventNew/evt/excuteGetEvt.ctv?userId={0}&appPackage={1}", CouponID.Instance.UserID, CouponID.Instance.packageName);

				MonoSingleton<TimeEventManager>.Instance.checkSuccess = false;
				MonoSingleton<TimeEventManager>.Instance.checkRetry = 0;

				StopAllCoroutines();
				StartCoroutine(MonoSingleton<TimeEventManager>.Instance.CheckEvent_Process(url));
			}
			else {
				CouponID.Instance.getUserID(CheckEvent);
			}
		}
		else {
			Debug.LogError("TimeEventManager CheckEvent error. Empty package name.");
		}
	}

	IEnumerator CheckEvent_Process(string url) {
		try {
			WWW www = new WWW(url);
			yield return www;
			if(www.error != null) {
				Debug.Log("TimeEventManager CheckEvent_Process www error:" + www.error);
				yield break;
			}
			if(www.text == null) {
				Debug.Log("TimeEventManager CheckEvent_Process null text");
				yield break;
			}

			string result = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(result);
			if(json == null) {
				Debug.Log("TimeEventManager CheckEvent_Process Failed Result:" + result);
				yield break;
			}

			// Any "310000" answer counts as success, even with no events; the events are passed on
			// only when the data list is non-empty. Other codes leave checkSuccess false and are
			// retried.
			switch(json["code"].str) {
				case "310000": {
					var datalist = json["data"].list;
					if(datalist != null && datalist.Count > 0) {
						var eventList = new List<DataServerEvent>();
						for(int i=0; i<datalist.Count; i++) {
							DataServerEvent dataServerEvent = new DataServerEvent();
							dataServerEvent.Parse(datalist[i]);
							eventList.Add(dataServerEvent);
						}

						StartCoroutine(Reward_Process(eventList));
					}
					MonoSingleton<TimeEventManager>.Instance.checkSuccess = true;
					break;
				}
				default: {
					Debug.LogError("TimeEventManager CheckEvent_Process. code result : " + json["code"].str);
					break;
				}
			}
		}
		finally {
			if(!checkSuccess) {
				if(checkRetry < retryTime) {
					checkRetry++;
					StartCoroutine(CheckEvent_Process(url));
				}
				else {
					Debug.LogError("TimeEventManager CheckEvent_Process. over retry");
					if(OnConnectionFailed != null) {
						OnConnectionFailed();
					}
				}
			}
		}
	}

	/// <summary>
	/// Clearing the dictionary drops counts left from an earlier run, so each confirmation here
	/// starts from zero. The wait lets the current frame finish before the first OnHasEvent.
	/// </summary>
	IEnumerator Reward_Process(List<DataServerEvent> eventList) {
		if(confirmTryDict != null) {
			confirmTryDict.Clear();
		}

		yield return new WaitForEndOfFrame();

		for(int i=0; i<eventList.Count; i++) {
			if(OnHasEvent != null) {
				// Listeners see each event before its confirmation request is sent.
				OnHasEvent.Invoke(eventList[i]);
			}
			string url = string.Format("http://event.example/eventNew/evt/excuteConfEvtOne.ctv?userId={0}&appPackage={1}&appId={2}&evtId={3}", CouponID.Instance.UserID, CouponID.Instance.packageName, eventList[i].appId, eventList[i].evtId);
			ConfirmEvent(url);
			yield return new WaitForEndOfFrame();
		}
	}

	void ConfirmEvent(string url) {
		// Dictionary.Add throws if this URL is already pending, so a given user, app and event
		// pair can be confirmed only once at a time.
		MonoSingleton<TimeEventManager>.Instance.confirmTryDict.Add(url, 0);
		StartCoroutine(MonoSingleton<TimeEventManager>.Instance.ConfirmEvent_Process(url));
	}

	IEnumerator ConfirmEvent_Process(string url) {
		try {
			WWW www = new WWW(url);
			yield return www;

			if(www.error != null) {
				Debug.Log("TimeEventManager ConfirmEvent_Process www error:" + www.error);
				yield break;
			}
			if(www.text == null) {
				Debug.Log("TimeEventManager ConfirmEvent_Process null text");
				yield break;
			}
			string result = Regex.Unescape(www.text);
			JSONObject json = new JSONObject(result);
			if(json == null) {
				Debug.Log("TimeEventManager ConfirmEvent_Process Failed Result:" + result);
				yield break;
			}

			switch(json["code"].str) {
				case "310000": {
					MonoSingleton<TimeEventManager>.Instance.confirmTryDict.Remove(url);
					break;
				}
				default: {
					Debug.LogError("TimeEventManager ConfirmEvent_Process. code result : " + json["code"].str);
					break;
				}
			}
		}
		finally {
			// A key still present means this attempt did not succeed. With retryTime 3, the count
			// goes 0, 1, 2, 3, so four attempts are made before the key is removed and
			// OnConnectionFailed fires.
			if(MonoSingleton<TimeEventManager>.Instance.confirmTryDict.ContainsKey(url)) {
				if(confirmTryDict[url] < retryTime) {
					confirmTryDict[url]++;
					StartCoroutine(MonoSingleton<TimeEventManager>.Instance.ConfirmEvent_Process(url));
				}
				else {
					MonoSingleton<TimeEventManager>.Instance.confirmTryDict.Remove(url);
					Debug.LogError("TimeEventManager ConfirmEvent_Process. over retry");

					if(OnConnectionFailed != null) {
						OnConnectionFailed();
					}
				}
			}
		}
	}
}
