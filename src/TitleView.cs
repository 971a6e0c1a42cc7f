/*
 * Fills a screen header with the gold count, read straight from PlayerPrefs, and a title for the
 * given day from the day data list.
 */
using UnityEngine;

public class TitleView : MonoBehaviour
{
	public UILabel titleTxt;
	public UILabel goldTxt;

	public void viewGoldUI ()
	{
		int gold = PlayerPrefs.GetInt (Prefs.PREFS_GOLD);

		goldTxt.text = gold.ToString ();
	}

	public void viewGoldTitleUI (int dayNo)
	{
		viewGoldUI ();

		string dayText = string.Empty;

		System.Collections.Generic.List<DayData> data = ClassSingleton<DataInfo>.Instance.getDayDataList ();
		for (int i = 0; i < data.Count; i++)
		{
			if (data [i].day_no == dayNo)
			{
				dayText = data [i].day;
				break;
			}
		}

		// With no matching day_no the title shows empty parentheses.
		titleTxt.text = "Day " + dayNo + "(" + dayText + ")";
	}
}
