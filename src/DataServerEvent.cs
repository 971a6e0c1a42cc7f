/*
 * Parses one event from the event service: identifying strings, start and end times kept as
 * unparsed strings, and a list of reward entries, each filled by its own Parse.
 */
using UnityEngine;

public class DataServerEvent {
	public string evtId;
	public string evtName;
	public string evtStartTime;
	public string evtEndTime;
	public string appId;

	public Reward[] compList;

	public void Parse(JSONObject json) {
		evtId = json["evtId"].str;
		evtName = json["evtName"].str;
		evtStartTime = json["evtStartTime"].str;
		evtEndTime = json["evtEndTime"].str;
		appId = json["appId"].str;

		var compListJson = json["compList"].list;
		// compList is replaced, not appended to, so calling Parse again drops the earlier entries.
		compList = new Reward[compListJson.Count];

		for(int i=0; i < compListJson.Count; i++) {
			compList[i] = new Reward();
			compList[i].Parse(compListJson[i]);
		}
	}

	public class Reward {
		public int compIdx;
		public int compCnt;
		public string compDesc;

		public void Parse(JSONObject json) {
			// The float values are truncated by the cast.
			compIdx = (int)json["compIdx"].n;
			compCnt = (int)json["compCnt"].n;
			compDesc = json["compDesc"].str;
		}
	}
}
