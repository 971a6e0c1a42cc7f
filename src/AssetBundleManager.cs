/*
 * Downloads a bundle through Unity's cache in a coroutine and mirrors its progress on the slider
 * given to initManager. initManager must run first, because downloadAssetBundle writes to
 * progressBar on every frame. A finished bundle is stored under url plus version, and
 * getAssetBundle reads it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads asset bundles through the cache, moving the loading screen's slider.
/// </summary>
public static class AssetBundleManager
{
	static UISlider progressBar;
	static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle> ();

	public static void initManager (UISlider slider)
	{
		progressBar = slider;
	}

	public static IEnumerator downloadAssetBundle (string url, int version)
	{
		WWW www = WWW.LoadFromCacheOrDownload (url, version);
		while (!www.isDone)
		{
			progressBar.value = www.progress;
			yield return null;
		}
		progressBar.value = www.progress;

		if (www.error != null)
		{
			Debug.LogError ("downloadAssetBundle error:" + www.error);
			yield break;
		}
		// The key is the URL with the version appended: ".../girl_1.unity3d" with version 1 gives
		// ".../girl_1.unity3d1". On error, nothing is stored.
		bundles [url + version] = www.assetBundle;
	}

	public static AssetBundle getAssetBundle (string url, int version)
	{
		AssetBundle bundle;
		// A bundle that was never downloaded, or whose download failed, gives null.
		bundles.TryGetValue (url + version, out bundle);
		return bundle;
	}
}
