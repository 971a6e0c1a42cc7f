// Stand-in for the maker's BecomeInappManager billing kit (not served by any registry): records requests and never reports a payment.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class BecomeInappManager : Singleton<BecomeInappManager> {
	public class Product {
		public string product_id;
		public int product_cost;
		public int product_give_cash;
		public int product_bonus;
	}

	public static event Action<Product> PurchaseSucceedEvent;

	public List<string> requested = new List<string>();

	public static void Reset() {
		PurchaseSucceedEvent = null;
	}

	public void Init() {
	}

	// No store here: the request is recorded and stays unpaid, so nothing is raised.
	public void InappPurchase(string productId) {
		requested.Add(productId);
	}

	// For tests only: only a test's own call may raise the event; nothing in the game calls this.
	public static void RaisePurchaseSucceed(Product p) {
		if (PurchaseSucceedEvent != null) {
			PurchaseSucceedEvent(p);
		}
	}
}
