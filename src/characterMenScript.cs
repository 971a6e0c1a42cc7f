using UnityEngine;

/// <summary>
/// The man's look on the home screen: one sprite an item type (0 clothes, 1 hair), showing the
/// bought item or the base look.
/// </summary>
public class characterMenScript : MonoBehaviour
{
	public UISprite[] itemSprites;

	static readonly string[] ITEM_NAMES = { "clothes", "hair" };

	public void characterSetting ()
	{
		int girlNo = Prefs.getPrefsInt (Prefs.PLAY_CHARACTER_NUMBER);
		for (int i = 0; i < itemSprites.Length; i++)
		{
			string key = Strings.sbBuilder ().AppendFormat ("{0}_{1}_{2}", Prefs.MEN_ITEM, i, girlNo).ToString ();
			itemSprites [i].spriteName = Prefs.getPrefsBoolean (key) ? spriteName (i, girlNo) : spriteName (i, -1);
		}
	}

	// mode 0: just bought, which also ends the purchase lock; mode 1: worn.
	public void characterStyleChange (int itemType, int itemIndex, int mode)
	{
		itemSprites [itemType].spriteName = spriteName (itemType, itemIndex);
		if (mode == 0)
		{
			PlayerPrefs.DeleteKey (Prefs.CHANGE_CLICK_OFF);
		}
	}

	string spriteName (int itemType, int itemIndex)
	{
		return itemIndex < 0 ? "men_" + ITEM_NAMES [itemType] + "_base" : "men_" + ITEM_NAMES [itemType] + "_" + (itemIndex + 1);
	}
}
