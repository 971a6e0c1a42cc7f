/*
 * Wraps PlayerPrefs with the key names the game uses and typed access to them. Booleans are saved
 * as ints, and gold is kept as one running int under PREFS_GOLD. A key that was never written
 * reads as 0, false or an empty string, but reads as 1 for floats.
 */
using UnityEngine;

/// <summary>
/// Saved game state: the PlayerPrefs key names and typed access to them.
/// </summary>
public static class Prefs
{
	public const string PREFS_GOLD = "PREFS_GOLD";
	/// <summary>
	/// Used as a prefix with the button index appended, as in "GOLD_EVENT3" for button 3 of
	/// GoldEvent_Event.
	/// </summary>
	public const string GOLD_EVENT = "GOLD_EVENT";
	public const string UNITY_AD_COUNT = "UNITY_AD_COUNT";
	public const string UNITY_AD_TIME = "UNITY_AD_TIME";
	public const string PLAY_CHARACTER_NUMBER = "PLAY_CHARACTER_NUMBER";
	public const string PLAY_DAY = "PLAY_DAY";
	public const string PLAY_STEP = "PLAY_STEP";
	public const string PLAY_TRANSFER = "PLAY_TRANSFER";
	public const string CHARM_SCORE = "CHARM_SCORE";
	public const string INIT_CHARM_SCORE = "INIT_CHARM_SCORE";
	public const string LOOK_CHARM_SCORE = "LOOK_CHARM_SCORE";
	public const string REVIEW_KEY = "REVIEW_KEY";
	/// <summary>
	/// characterStyleChange deletes this key when it is called with mode 0, after an item is
	/// bought.
	/// </summary>
	public const string CHANGE_CLICK_OFF = "CHANGE_CLICK_OFF";
	public const string TRIP_EVENT = "TRIP_EVENT";
	/// <summary>
	/// Used as a prefix formatted as MEN_ITEM_type_girl, so "MEN_ITEM_0_2" marks girl 2's clothes
	/// as bought.
	/// </summary>
	public const string MEN_ITEM = "MEN_ITEM";
	public const string TUTORIAL_HOME = "TUTORIAL_HOME";
	public const string TRANSFER_OPEN = "TRANSFER_OPEN";
	public const string TALK_CHOICE_1_KEY = "TALK_CHOICE_1_KEY";
	public const string TALK_CHOICE_2_KEY = "TALK_CHOICE_2_KEY";
	public const string TALK_GIFT_KEY = "TALK_GIFT_KEY";
	public const string BGM_VOLUME_KEY = "BGM_VOLUME_KEY";
	public const string EFFECT_VOLUME_KEY = "EFFECT_VOLUME_KEY";

	public static int getPrefsInt (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	public static void setPrefsInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static bool getPrefsBoolean (string key)
	{
		// Only a stored 1 counts as true, so a missing key reads as 0 and gives false.
		return PlayerPrefs.GetInt (key) == 1;
	}

	public static void setPrefsBoolean (string key, bool value)
	{
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static string getPrefsString (string key)
	{
		return PlayerPrefs.GetString (key, string.Empty);
	}

	public static void setPrefsString (string key, string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	// A volume never saved reads as full.
	public static float getPrefsFloat (string key)
	{
		return PlayerPrefs.GetFloat (key, 1f);
	}

	public static void setPrefsFloat (string key, float value)
	{
		PlayerPrefs.SetFloat (key, value);
	}

	public static int getPrefsGold ()
	{
		return PlayerPrefs.GetInt (PREFS_GOLD);
	}

	// Takes a change in gold: a negative value spends it.
	public static void setPrefsGold (int change)
	{
		// Reads the balance, adds the change and writes the total back. For example, 1000 gold
		// with a change of -500 leaves 500. Item_Event compares the balance with the price before
		// spending.
		PlayerPrefs.SetInt (PREFS_GOLD, getPrefsGold () + change);
	}
}
