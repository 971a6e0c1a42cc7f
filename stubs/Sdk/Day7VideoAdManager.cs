// Stand-in for the maker's Day7VideoAdManager reward video (not served by any registry): "plays" for a few simulated seconds, then reports the end.
using System;
using System.Collections;
using UnityEngine;

public class Day7VideoAdManager : MonoSingleton<Day7VideoAdManager> {
	public event Action Day7VideoAdFinished;

	public void ShowVideoAd() {
		StartCoroutine(PlayVideo());
	}

	IEnumerator PlayVideo() {
		yield return new WaitForSeconds(3f);
		if (Day7VideoAdFinished != null) {
			Day7VideoAdFinished();
		}
	}
}
