/*
 * Holds the reward list that a coupon-check response carries, built either from an array or from
 * the response's "data" list, with each entry becoming a read-only Reward.
 */
using UnityEngine;

public class CouponServerData {
	public Reward[] data;

	public CouponServerData(Reward[] _data) {
		data = _data;
	}

	public CouponServerData(JSONObject json) {
		// When "data" is missing or not a list, data stays null, and useCoupon treats that as an
		// error and stops the chain.
		if(json["data"] == null || json["data"].list == null) {
			Debug.Log(" json [data].list is null");
			return;
		}
		var dataList = json["data"].list;
		data = new Reward[dataList.Count];

		for(int i=0; i<dataList.Count; i++) {
			data[i] = new Reward(dataList[i]);
		}
	}

	public class Reward {
		public Reward(int _compIdx, int _compCnt, string _compDesc) {
			compIdx = _compIdx;
			compCnt = _compCnt;
			compDesc = _compDesc;
		}

		public Reward(JSONObject json) {
			// Numeric fields arrive as floats and are truncated by the int cast, so 2.9 becomes 2.
			compIdx = (int)(json["compIdx"].n);
			compCnt = (int)(json["compCnt"].n);
			compDesc = json["compDesc"].str;
        }

		public int compIdx {
			get; 
			private set; 
		}

		public int compCnt {
			get; 
			private set;
		}

		public string compDesc {
			get;
			private set;
		}
	}

}
