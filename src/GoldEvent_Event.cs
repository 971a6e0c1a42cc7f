using UnityEngine;

/// <summary>
/// The free gold screen: one button a GOLD_EVENT reward (0 Facebook, 3 Twitter).
/// </summary>
public class GoldEvent_Event : EventManager
{
	// Set while a Twitter share is under way, so the button is not pressed twice.
	public static bool twitterShareFlag;

	public GameObject[] eventBtns; // by GOLD_EVENT number

	// Marks each button whose reward is taken.
	public void checkBtn ()
	{
		for (int i = 0; i < eventBtns.Length; i++)
		{
			eventBtns [i].transform.Find ("complete").gameObject.SetActive (Prefs.getPrefsBoolean (Prefs.GOLD_EVENT + i));
		}
	}

	// A taken reward's button, or any button while a share is under way, does nothing.
	public override void OnClick (GameObject gui)
	{
		int no = System.Array.IndexOf (eventBtns, gui);
		if (twitterShareFlag || Prefs.getPrefsBoolean (Prefs.GOLD_EVENT + no))
		{
			return;
		}
		if (no == 0)
		{
			Day7FacebookAPI.Instance.OpenDay7FacebookAPI ();
		}
		else if (no == 3)
		{
			twitterShareFlag = true;
			MonoSingleton<Main>.Instance.TwitterTextSend (Localization.Get ("text_94"));
		}
	}
}
