// Stand-in for the maker's BecomeOfferwallAds offerwall and tracking kit (not served by any registry): records each call.
using System;
using System.Collections.Generic;

public class BecomeOfferwallAds {
	static BecomeOfferwallAds mInstance;

	public static BecomeOfferwallAds Instance {
		get { return mInstance ?? (mInstance = new BecomeOfferwallAds()); }
	}

	public static event Action<int> Event_OfferwallSuccess;

	public List<string> calls = new List<string>();

	// Forgets the instance (and its calls) and the event's handlers.
	public static void Reset() {
		mInstance = null;
		Event_OfferwallSuccess = null;
	}

	public void ShowOfferwall4() {
		calls.Add("ShowOfferwall4");
	}

	public void SendBuy(string userId, string productId, string productName, int cost) {
		calls.Add("SendBuy:" + userId + "," + productId + "," + productName + "," + cost);
	}

	public void SendRetention(string name) {
		calls.Add("SendRetention:" + name);
	}

	public void SendFirstTimeExperience(string text) {
		calls.Add("SendFirstTimeExperience:" + text);
	}

	// For tests only: only a test's own call may raise the event; nothing in the game calls this.
	public static void RaiseOfferwallSuccess(int point) {
		if (Event_OfferwallSuccess != null) {
			Event_OfferwallSuccess(point);
		}
	}
}
