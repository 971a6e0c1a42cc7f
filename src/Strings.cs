using System.Text;

/// <summary>
/// Fixed game values: prices, ending thresholds and the days of the item check.
/// </summary>
public static class Strings
{
	// Combined charm needed for each girl's happy ending on day 36.
	public static readonly int[] HAPPY_ENDING_POINT = { 120, 130, 140, 150, 160 };

	// Days of the weekly item check (the Fridays of the day data).
	public static readonly int[] SATURDAY_LIST = { 5, 12, 19, 26, 33 };

	public const int GIFTICON_GOLD = 300;

	// [item type][girl]: 0 clothes, 1 hair, 2 answer hint.
	public static readonly int[][] MEN_ITME_GOLD = {
		new int[] { 500, 500, 600, 600, 700 },
		new int[] { 300, 300, 400, 400, 500 },
		new int[] { 200, 200, 200, 200, 200 }
	};

	public static StringBuilder sbBuilder ()
	{
		return new StringBuilder ();
	}
}
