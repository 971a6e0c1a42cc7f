/*
 * Shows a loading screen while the asset bundle picked by sceneFlagNo is fetched, then opens the
 * scene that needs it. Start builds the bundle url and version. A cached bundle goes straight to
 * assetVersionCheck with the black background; otherwise a notice popup calls assetDownLoad, which
 * shows the image background and progress bar. DownloadAB waits for the cache, downloads, and
 * hands the bundle and its asset names to Main. LodingBar then animates the bar and goNextScene
 * switches scenes. sceneFlagNo and prevSceneFlag are static, so the scene that opens this one sets
 * them beforehand.
 */
using UnityEngine;
using System.Collections;

public class Load_Asset : MonoBehaviour
{

	/// <summary>
	/// Read only when sceneFlagNo is 1: if true, goNextScene pops back to the existing scene_story
	/// instead of replacing it, and resets this to false.
	/// </summary>
	public static bool prevSceneFlag = false;
	/// <summary>
	/// 0 loads the photo bundle and opens scene_photo_album. 1 and 2 load the current girl's bundle
	/// and open scene_story or scene_talk. Any other value leaves url empty.
	/// </summary>
	public static int sceneFlagNo = 0;
	public Sprite[] bagkgrounds;
	public GameObject progressBarObj;
	UISlider progressBar;

	public UILabel title;
	public GameObject imgBg;
	public GameObject blackBg;
	public GameObject[] blackBgObj;

	public Sprite[] mObj1Img;
	public Sprite[] mObj2Img;

	void Start ()
	{
		imgBg.GetComponent<UI2DSprite> ().sprite2D = FindBg (1);

		for (int i = 0; i < blackBgObj.Length; i++)
		{
			// Only the first two entries get localized sprites here; entry 2 shows its language
			// through a child object in changeBg instead.
			if (i < 2)
			{
				blackBgObj [i].GetComponent<UI2DSprite> ().sprite2D = FindObjImg (i);
			}
		}

		BecomeAdPlugin.Instance.hideBanner ();
		BC21ADLib.HideADIcon();

		progressBar = progressBarObj.GetComponent<UISlider> ();

		string url = string.Empty;
		int version = 0;

		if (sceneFlagNo == 0)
		{
			url = ClassSingleton<AssetBundleDatas>.Instance.ASSET_DOWN_URL + ClassSingleton<AssetBundleDatas>.Instance.PHOTO_ASSET_BUNDLE_DATA [0] [0];
			version = int.Parse (ClassSingleton<AssetBundleDatas>.Instance.PHOTO_ASSET_BUNDLE_DATA [0] [1]);
		}
		else if (sceneFlagNo == 1 || sceneFlagNo == 2)
		{
			int girlNo = Prefs.getPrefsInt (Prefs.PLAY_CHARACTER_NUMBER);

			// A special date overrides the saved character number when choosing the girl bundle.
			if (Story_Date_Manager.specialDateFlag == true)
			{
				girlNo = Story_Date_Manager.specialDateGirlNo;
			}

			url = ClassSingleton<AssetBundleDatas>.Instance.ASSET_DOWN_URL + ClassSingleton<AssetBundleDatas>.Instance.GIRL_ASSET_BUNDLE_DATA [girlNo] [0];
			version = int.Parse (ClassSingleton<AssetBundleDatas>.Instance.GIRL_ASSET_BUNDLE_DATA [girlNo] [1]);
		}

		// A cached version skips the download prompt, and the true flag selects the black
		// background without a progress bar.
		if (Caching.IsVersionCached (url, version) == true)
		{
			assetVersionCheck (url, version, true);
		}
		else
		{
			imgBg.SetActive (true);
			// The popup callback only gets this Hashtable back, so url and version travel inside
			// it to assetDownLoad.
			Hashtable data = new Hashtable();
			data.Add("url", url);
			data.Add("version", version);
			string textDesc = Localization.Get("text_84");
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", textDesc, assetDownLoad, data);
		}
	}

	void Awake ()
	{
	}

	void versionCheck (string url, int version)
	{
	}

	void assetDownLoad (bool bOK, object caller)
	{
		Hashtable data = caller as Hashtable;

		string url = (string)data ["url"];
		int version = (int)data ["version"];

		assetVersionCheck (url, version, false);
	}

	void assetVersionCheck (string url, int version, bool flag)
	{
		changeBg (flag);

		AssetBundleManager.initManager (progressBar);
		StartCoroutine (DownloadAB (url, version));
	}

	void setTitleText (int stepNo)
	{
		// Backgrounds are offset by one: title steps 0 to 2 show backgrounds 1 to 3, while Start
		// uses background 1.
		imgBg.GetComponent<UI2DSprite> ().sprite2D = FindBg (stepNo + 1);

		switch (stepNo)
		{
		case 0:
			title.text = Localization.Get ("text_85");
			break;
		case 1:
			title.text = Localization.Get ("text_86");
			break;
		case 2:
			title.text = Localization.Get ("text_87");
			break;
		default:
			break;
		}
	}

	Sprite FindBg (int stepNo)
	{
		for (int i = 0; i < bagkgrounds.Length; i++)
		{
			// For step 2 and language JP this looks for a sprite named resource_download2_JP; with
			// no match the method returns null.
			string findName = string.Format ("resource_download{0}_{1}", stepNo, Localization.language);
			if (findName.Equals (bagkgrounds [i].name))
			{
				return bagkgrounds [i];
			}
		}

		return null;
	}

	Sprite FindObjImg (int objNo)
	{
		switch (objNo)
		{
		case 0:
			for (int i = 0; i < mObj1Img.Length; i++)
			{
				string findName = string.Format ("bg_loading1_{0}", Localization.language);
				if (findName.Equals (mObj1Img [i].name))
				{
					return mObj1Img [i];
				}
			}
			break;
		case 1:
			for (int i = 0; i < mObj2Img.Length; i++)
			{
				string findName = string.Format ("bg_loading2_{0}", Localization.language);
				if (findName.Equals (mObj2Img [i].name))
				{
					return mObj2Img [i];
				}
			}
			break;
		default:
			break;
		}

		return null;
	}

	private	IEnumerator DownloadAB (string url, int version)
	{
		int titleNo = Main.random.Next (0, 3);
		setTitleText (titleNo);
		while (!Caching.ready)
		{
			yield return null;
		}

		// The download runs through AssetBundleManager, which assetVersionCheck set up with the
		// progress bar; the bundle is then fetched by the same url and version.
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle (url, version));

		AssetBundle bundle = AssetBundleManager.getAssetBundle (url, version);
		// Main keeps the bundle and its asset names so getBackgroundSprite, getPhotoSprite and
		// getAudioClip can load from it later.
		Main.Instance.mBundle = bundle;
		Main.Instance.mBundleNames = bundle.GetAllAssetNames ();

		StartCoroutine (LodingBar ());
	}

	void changeBg (bool flag)
	{
		if (flag == true)
		{
			imgBg.SetActive (false);
			blackBg.SetActive (true);
			progressBarObj.SetActive (false);

			// Next(0, 3) yields 0, 1 or 2; image 2 also needs its language child turned on.
			int objNo = Main.random.Next (0, 3);
			blackBgObj [objNo].SetActive (true);

			if (objNo == 2)
			{
				blackBgObj [objNo].transform.Find (Localization.language).gameObject.SetActive (true);
			}
		}
		else
		{
			imgBg.SetActive (true);
			blackBg.SetActive (false);
			progressBarObj.SetActive (true);
		}
	}

	IEnumerator LodingBar ()
	{
		title.text = Localization.Get ("text_88");
		
		// The bar gains 0.6 per second of frame time, so from 0 it reaches 1 in about 1.7 seconds,
		// and the scene changes at the step that would reach 1.
		float fillRate = 0.6f;
		progressBar.value = 0;
		while (true)
		{
			float bar = progressBar.value;
			bar += fillRate * Time.deltaTime;

			if (bar >= 1.0f)
			{
				goNextScene ();
				yield break;
			}

			progressBar.value = bar;
			yield return new WaitForSeconds (0.01f);
		}
	}

	void goNextScene ()
	{
		switch (sceneFlagNo)
		{
		case 0:
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, "scene_photo_album", null);

			break;
		case 1:
			if (prevSceneFlag == true)
			{
				prevSceneFlag = false;
				BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_POPFORNAME, "scene_story", null);
			}
			else
			{
				BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, "scene_story", null);
			}
			break;
		case 2:
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, "scene_talk", null);

			break;
		default:
			break;
		}
	}
}
