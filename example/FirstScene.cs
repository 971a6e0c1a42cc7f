// The host's part of starting the game: the first scene's objects as the scene holds them, and
// scene_logo's content when the scene manager loads it. Scenes themselves are not written.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class FirstScene
{
	/// <summary>
	/// The active flag is set before parenting. An active child placed under an inactive parent
	/// therefore stays inactive in the hierarchy until that parent is switched on.
	/// </summary>
	public static GameObject Child (GameObject parent, string name, bool active = true)
	{
		var obj = new GameObject (name);
		obj.SetActive (active);
		// With a null parent, the object stays at the scene root.
		obj.transform.parent = parent == null ? null : parent.transform;
		return obj;
	}

	public static T Child<T> (GameObject parent, string name, bool active = true) where T : Component
	{
		// Returns the added component, and callers reach its object through .gameObject.
		return Child (parent, name, active).AddComponent<T> ();
	}

	// An object whose taps reach the receiver's EventManager.
	public static GameObject Receiver (GameObject parent, string name, GameObject receiver, bool active = true)
	{
		GameObject obj = Child (parent, name, active);
		// ClickEventReceiver looks up an EventManager on this receiver for every tap, so the
		// receiver must carry one.
		obj.AddComponent<ClickEventReceiver> ().Reciver = receiver;
		return obj;
	}

	// A popup with its text, OK and Cancel, whose taps reach the Popup root, or the popup's own script.
	public static GameObject AddPopup (Popup popup, string name, bool ownScript = false)
	{
		// Built inactive and named as callers will open it, because Popup.OpenPopUP finds the
		// child by name and activates it.
		GameObject obj = Child (popup.gameObject, name, false);
		Child<UILabel> (obj, "text");
		foreach (string button in new[] { "btn_ok", "btn_cancel" })
		{
			// When ownScript is true, taps go to the popup object itself, so that object needs its
			// own EventManager, as transfer gets TransferScript below.
			Receiver (obj, button, ownScript ? obj : popup.gameObject);
		}
		return obj;
	}

	public static Main Build ()
	{
		Child<TimeEventManager> (null, "TimeEventManager");
		Child<CouponManager> (null, "CouponManager");
		Child<Day7VideoAdManager> (null, "Day7VideoAdManager");
		Child<Day7FacebookAPI> (null, "Day7FacebookAPI");

		// Left active, because iGoSingleTone<Popup> looks the root up with FindObjectOfType, which
		// skips inactive objects.
		Popup popup = Child<Popup> (null, "Popup");
		foreach (string name in new[] { "notice", "talk", "bikini", "interimCheck" })
		{
			AddPopup (popup, name);
		}
		GameObject transfer = AddPopup (popup, "transfer", true);
		TitleView transferGold = Child<TitleView> (transfer, "title");
		transferGold.goldTxt = Child<UILabel> (transferGold.gameObject, "gold");
		transfer.AddComponent<TransferScript> ().titleView = transferGold;

		GameObject buyGold = AddPopup (popup, "buyGold");
		GameObject free = Child (buyGold, "free", false);
		buyGold.AddComponent<Buy_Gold_Event> ().freeGroup = free;
		foreach (string item in new[] { "item1", "item2", "item3" })
		{
			// The item buttons and free buttons go to buyGold's own script, while its OK and
			// Cancel still go to the Popup root.
			Receiver (Child (buyGold, item), "buy_btn", buyGold);
		}
		Receiver (free, "free1", buyGold);
		Receiver (free, "free2", buyGold);

		GameObject answer = AddPopup (popup, "answer");
		GameObject[] locks = new GameObject[5];
		// Slot i holds price_btn_i and an inactive lock i, and locks[i] pairs with slot i: for i =
		// 2 that is slot2, price_btn_2 and lock2.
		for (int i = 0; i < locks.Length; i++)
		{
			GameObject slot = Child (answer, "slot" + i);
			Receiver (slot, "price_btn_" + i, answer);
			locks [i] = Child (slot, "lock" + i, false);
		}
		answer.AddComponent<Popup_Shop_Answer> ().lockObject = locks;

		// Created inactive, so Main's Awake and OnEnable are held back until it is activated,
		// after every field below is set.
		GameObject mainObj = Child (null, "Main", false);
		Main main = mainObj.AddComponent<Main> ();
		main.popup = popup;
		main.gObjBlack = Child<UISprite> (mainObj, "black", false).gameObject;
		main.twitterShareImgs = new Sprite[2];
		for (int i = 0; i < 2; i++)
		{
			// Index 0 holds the TW image and index 1 the JP image.
			string name = i == 0 ? "twitter_TW" : "twitter_JP";
			main.twitterShareImgs [i] = new Sprite { name = name, texture = new Texture2D (1, 1) };
		}
		main.goldEventScript = Child<GoldEvent_Event> (mainObj, "gold_event");
		main.goldEventScript.eventBtns = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The button order is the GOLD_EVENT number: GoldEvent_Event finds the tapped button
			// with Array.IndexOf and finds each "complete" child by name.
			main.goldEventScript.eventBtns [i] = Receiver (main.goldEventScript.gameObject, "btn_event" + i, main.goldEventScript.gameObject);
			Child (main.goldEventScript.eventBtns [i], "complete", false);
		}
		// Runs on every scene load but builds only for scene_logo, making a fresh root each time.
		// The root bears the scene's name because BCSceneManager finds the current scene's root
		// with GameObject.Find(sceneName).
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "scene_logo")
			{
				GameObject root = Child (null, "scene_logo", false);
				Child<LogoScript> (root, "logo").logoObj = Child (root, "logoObj", false);
				// Activated last, so LogoScript wakes with logoObj already set.
				root.SetActive (true);
			}
		};
		mainObj.SetActive (true);
		return main;
	}
}
