/// <summary>
/// What the story scene is to play, set by the home and talk screens.
/// </summary>
public static class Story_Date_Manager
{
	public static int flag;
	public static bool endingFlag;
	public static bool goodBeyFlag;
	public static bool eventFlag;
	public static bool specialDateFlag;
	public static int specialDateGirlNo;
}
