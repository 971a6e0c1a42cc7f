// Stand-in for the maker's BecomeAdPlugin banner kit (not served by any registry): no banners here; the device answers are public fields.
using SA.Common.Pattern;
using UnityEngine;

public class BecomeAdPlugin : Singleton<BecomeAdPlugin> {
	public const string DOMAIN_7DAY = "7DAY";

	public bool useBecomeAd = true;
	public bool permissionGranted = true;
	public bool adFree;

	public bool ShowBanner { get; set; }

	public void initAd(string domain, SystemLanguage language) {
	}

	public void showBannerInGame(bool a, bool b) {
	}

	public void hideBanner() {
	}

	public bool isUseBecomeAd() {
		return useBecomeAd;
	}

	public void setAdFree() {
		adFree = true;
	}

	public bool checkPermission() {
		return permissionGranted;
	}
}
