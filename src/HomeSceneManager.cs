/// <summary>
/// Home screen state shared with its popups.
/// </summary>
public static class HomeSceneManager
{
	public static bool clickItem;
}
