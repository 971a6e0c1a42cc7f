using UnityEngine;

/// <summary>
/// Data a new player starts the home tutorial with.
/// </summary>
public static class SettingData
{
	// Enough for the clothes the tutorial's arrow step has the player buy.
	public const int START_GOLD = 1000;

	public static void tutorial_DataSetting ()
	{
		if (!PlayerPrefs.HasKey (Prefs.PREFS_GOLD))
		{
			Prefs.setPrefsGold (START_GOLD);
		}
	}
}
