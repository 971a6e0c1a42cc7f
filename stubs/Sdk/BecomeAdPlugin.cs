// Stand-in for the maker's BecomeAdPlugin banner kit (not served by any registry): records calls; the device answers are public fields.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class BecomeAdPlugin : Singleton<BecomeAdPlugin> {
	public const string DOMAIN_7DAY = "7DAY";

	public List<string> calls = new List<string>();
	public bool useBecomeAd = true;
	public bool permissionGranted = true;
	public bool adFree;

	bool mShowBanner = true;

	public bool ShowBanner {
		get { return mShowBanner; }
		set {
			mShowBanner = value;
			calls.Add("ShowBanner:" + value);
		}
	}

	public void initAd(string domain, SystemLanguage language) {
		calls.Add("initAd:" + domain);
	}

	public void showBannerInGame(bool a, bool b) {
		calls.Add("showBannerInGame");
	}

	public void hideBanner() {
		calls.Add("hideBanner");
	}

	public bool isUseBecomeAd() {
		return useBecomeAd;
	}

	public void setAdFree() {
		adFree = true;
		calls.Add("setAdFree");
	}

	public bool checkPermission() {
		calls.Add("checkPermission");
		return permissionGranted;
	}
}
