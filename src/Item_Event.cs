using UnityEngine;

/// <summary>
/// The home screen's item list: the man's clothes and hair for the current girl. A tap buys the
/// item when it is not bought yet, then wears it.
/// </summary>
public class Item_Event : EventManager
{
	public GameObject[] itemBtns; // by item type: 0 clothes, 1 hair

	int girlNo
	{
		get { return Prefs.getPrefsInt (Prefs.PLAY_CHARACTER_NUMBER); }
	}

	string itemKey (int itemType)
	{
		return Strings.sbBuilder ().AppendFormat ("{0}_{1}_{2}", Prefs.MEN_ITEM, itemType, girlNo).ToString ();
	}

	void OnEnable ()
	{
		bindBtnData ();
	}

	public void bindBtnData ()
	{
		for (int i = 0; i < itemBtns.Length; i++)
		{
			itemBtns [i].transform.Find ("price").GetComponent<UILabel> ().text = Strings.MEN_ITME_GOLD [i] [girlNo].ToString ();
			itemBtns [i].transform.Find ("bought").gameObject.SetActive (Prefs.getPrefsBoolean (itemKey (i)));
		}
	}

	public override void OnClick (GameObject gui)
	{
		int itemType = System.Array.IndexOf (itemBtns, gui);
		if (itemType < 0)
		{
			return;
		}
		HomeScript home = MonoSingleton<HomeScript>.Instance;

		if (!Prefs.getPrefsBoolean (itemKey (itemType)))
		{
			int price = Strings.MEN_ITME_GOLD [itemType] [girlNo];
			// Short of gold, nothing is charged and the offerwall prompt follows, as in the other shops.
			if (Prefs.getPrefsGold () < price)
			{
				string message = Localization.Get ("text_78");
				iGoSingleTone<Popup>.Instance.OpenPopUP ("notice", message, MonoSingleton<Main>.Instance.goldFailOpenOfferwall, null, false);
				return;
			}
			Prefs.setPrefsGold (-price);
			Prefs.setPrefsBoolean (itemKey (itemType), true);
			home.titleView.viewGoldUI ();
			home.setItemPurchase (itemType, girlNo);
			bindBtnData ();
		}
		home.setItem_Wear (itemType, girlNo, true);
	}
}
