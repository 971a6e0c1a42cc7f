using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The popup root: each popup is a child named as OpenPopUP names it. A tap on a popup's btn_ok,
/// btn_cancel or btn_close closes the top popup and calls its callback with the caller.
/// </summary>
public class Popup : EventManager
{
	public delegate void PopupCallback (bool bOK, object caller);

	class OpenPopup
	{
		public GameObject obj;
		public string text;
		public PopupCallback callback;
		public object caller;
		public bool twoButtons;
	}

	readonly List<OpenPopup> openPopups = new List<OpenPopup> ();

	public void OpenPopUP (string name, string text = null, PopupCallback callback = null, object caller = null, bool twoButtons = false)
	{
		OpenPopup popup = new OpenPopup { obj = transform.Find (name).gameObject, text = text, callback = callback, caller = caller, twoButtons = twoButtons };
		openPopups.Add (popup);
		show (popup);
	}

	void show (OpenPopup popup)
	{
		popup.obj.SetActive (true);
		Transform label = popup.obj.transform.Find ("text");
		if (label != null && popup.text != null)
		{
			label.GetComponent<UILabel> ().text = popup.text;
		}
		Transform cancel = popup.obj.transform.Find ("btn_cancel");
		if (cancel != null)
		{
			cancel.gameObject.SetActive (popup.twoButtons);
		}
	}

	public void ClosPopUP (bool bOK)
	{
		if (openPopups.Count == 0)
		{
			return;
		}
		OpenPopup popup = openPopups [openPopups.Count - 1];
		openPopups.RemoveAt (openPopups.Count - 1);

		// A popup opened over another of the same kind gives the screen back to the one below.
		OpenPopup below = openPopups.FindLast (p => p.obj == popup.obj);
		if (below != null)
		{
			show (below);
		}
		else
		{
			popup.obj.SetActive (false);
		}

		// The talk popup leads into the chat, through the loading screen.
		if (bOK && "talk".Equals (popup.obj.name))
		{
			Load_Asset.sceneFlagNo = 2;
			BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_PUSH, "scene_load_asset", null, .5f);
		}

		if (popup.callback != null)
		{
			popup.callback (bOK, popup.caller);
		}
	}

	public override void OnClick (GameObject gui)
	{
		ClosPopUP ("btn_ok".Equals (gui.name));
	}
}
